/*
 * Shows a borderless, topmost alert saying the given input was wrong, closed by a picture-box
 * confirm button. The constructor sets the background from a resource, then wires each PictureBox
 * child to swap images on mouse press and release. Load and FormClosing hand off to AnimaForm
 * helpers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AnswerCtl
{
    public partial class FrmKeyAlert : Form
    {
        public FrmKeyAlert(string titleInfo)
        {
            InitializeComponent();
            // The designer sets Tag to "Tip.png", so the resource key is "Tip".
            this.BackgroundImage = (Image)ResourcePic.ResourceManager.GetObject(this.Tag.ToString().Replace(".png", ""));

            InitBtnEvent(this.Controls);
            
            lblTitle.Text = string.Format("您输入的[{0}]信息不正确，请重新输入！", titleInfo);
        }

        private void PBtn_alertConfirm_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region PictureBoxButton相关函数组

        private void InitBtnEvent(Control.ControlCollection ctls)
        {

            foreach (Control ctl in ctls)
            {
                // The exact type match skips PictureBox subclasses, and nested controls are not
                // visited.
                if (ctl.GetType() == typeof(PictureBox))
                {
                    SetButtonImg((PictureBox)ctl, 1);
                    ctl.MouseDown += new MouseEventHandler(PButton_MouseDown);
                    ctl.MouseUp += new MouseEventHandler(PButton_MouseUp);
                }
            }
        }

        void PButton_MouseDown(object sender, MouseEventArgs e)
        {
            SetButtonImg((PictureBox)sender, 2);            
        }

        void PButton_MouseUp(object sender, MouseEventArgs e)
        {
            SetButtonImg((PictureBox)sender, 1); 
        }

        public void SetButtonImg(PictureBox ctl, int index)
        {
            // With Tag "alertConfirm", state 1 loads "alertConfirm1" and state 2 loads
            // "alertConfirm2".
            ctl.Image = (Image)ResourcePic.ResourceManager.GetObject(ctl.Tag.ToString() + index.ToString());

            // States below 3 enable the control, 3 disables it, and higher values only swap the
            // image.
            if (index < 3 && !ctl.Enabled)
                ctl.Enabled = true;
            else if (index == 3 && ctl.Enabled)
                ctl.Enabled = false;
        }

        #endregion

        private void FrmKeyAlert_FormClosing(object sender, FormClosingEventArgs e)
        {
            AnimaForm.AnimateWindow(this.Handle, 400, 851968);
        }

        private void FrmKeyAlert_Load(object sender, EventArgs e)
        {
            AnimaForm.PlaySound(4);
        }
    }
}
