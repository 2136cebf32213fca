/*
 * Drives the FrmKeyAlert form through its protected event methods to check its message, its images
 * and the timed fade that ends in disposal. Input is simulated by invoking the On* methods through
 * reflection rather than by sending real mouse messages.
 */
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AnswerCtl;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LORVETRO.Tests
{
    public class AnswerCtlTests
    {
        private static void Raise(Control control, string method, object args)
        {
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new[] { args });
        }

        /// <summary>
        /// One pixel is enough to tell the normal shade (DD) from the pressed one (AA).
        /// </summary>
        private static Color Shade(Image image)
        {
            return ((Bitmap)image).GetPixel(0, 0);
        }

        [Fact]
        public void AlertShowsTitleAndPressedButtonAndFadesOnClick()
        {
            FrmKeyAlert form = new FrmKeyAlert("密码");
            Label title = form.Controls.OfType<Label>().Single();
            PictureBox button = form.Controls.OfType<PictureBox>().Single();
            Assert.Equal("您输入的[密码]信息不正确，请重新输入！", title.Text);
            Assert.Equal(new Size(561, 432), form.BackgroundImage.Size);

            form.Show();
            Assert.Equal(Color.FromArgb(0xDD, 0xDD, 0xDD), Shade(button.Image));
            MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            Raise(button, "OnMouseDown", press);
            Assert.Equal(Color.FromArgb(0xAA, 0xAA, 0xAA), Shade(button.Image));
            Raise(button, "OnMouseUp", press);
            Assert.Equal(Color.FromArgb(0xDD, 0xDD, 0xDD), Shade(button.Image));

            Stopwatch watch = Stopwatch.StartNew();
            Raise(button, "OnClick", System.EventArgs.Empty);
            // The click blocks for at least 400 ms while the form fades, and the form is already
            // disposed when the call returns.
            Assert.True(watch.ElapsedMilliseconds >= 400);
            Assert.True(form.IsDisposed);
        }
    }
}
