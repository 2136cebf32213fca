// Stand-in for the Blend SDK's Arc shape (Microsoft.Expression.Drawing, not on NuGet): only what
// the Updater's XAML and code use. It draws the ring segment from StartAngle to EndAngle.
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]

namespace Microsoft.Expression.Shapes
{
    /// <summary>
    /// Only Pixel is defined here; the Blend library's UnitType also offers Percent.
    /// </summary>
    public enum UnitType { Pixel }

    /// <summary>
    /// A ring segment: angles in degrees, clockwise from the top; ArcThickness in pixels.
    /// </summary>
    public class Arc : Shape
    {
        public static readonly DependencyProperty StartAngleProperty = Register("StartAngle", 0d);
        public static readonly DependencyProperty EndAngleProperty = Register("EndAngle", 90d);
        public static readonly DependencyProperty ArcThicknessProperty = Register("ArcThickness", 0d);
        /// <summary>
        /// DefiningGeometry never reads ArcThicknessUnit, so ArcThickness is always taken in
        /// pixels, whereas the Blend Arc also honours Percent.
        /// </summary>
        public static readonly DependencyProperty ArcThicknessUnitProperty = Register("ArcThicknessUnit", UnitType.Pixel);

        private static DependencyProperty Register(string name, object value)
        {
            return DependencyProperty.Register(name, value.GetType(), typeof(Arc),
                new FrameworkPropertyMetadata(value, FrameworkPropertyMetadataOptions.AffectsRender));
        }

        public double StartAngle { get { return (double)GetValue(StartAngleProperty); } set { SetValue(StartAngleProperty, value); } }
        public double EndAngle { get { return (double)GetValue(EndAngleProperty); } set { SetValue(EndAngleProperty, value); } }
        public double ArcThickness { get { return (double)GetValue(ArcThicknessProperty); } set { SetValue(ArcThicknessProperty, value); } }
        public UnitType ArcThicknessUnit { get { return (UnitType)GetValue(ArcThicknessUnitProperty); } set { SetValue(ArcThicknessUnitProperty, value); } }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double outer = Math.Min(RenderSize.Width, RenderSize.Height) / 2;
                double inner = Math.Max(outer - ArcThickness, 0);
                double from = Math.Min(StartAngle, EndAngle);
                // A whole circle cannot be one ArcTo, so a full turn stops just short of it.
                double sweep = Math.Min(Math.Abs(EndAngle - StartAngle), 359.99);
                if (outer <= 0 || sweep <= 0)
                    return Geometry.Empty;
                Point center = new Point(RenderSize.Width / 2, RenderSize.Height / 2);
                Func<double, double, Point> at = (radius, angle) => new Point(
                    center.X + radius * Math.Sin(angle * Math.PI / 180), center.Y - radius * Math.Cos(angle * Math.PI / 180));
                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    ctx.BeginFigure(at(outer, from), true, true);
                    ctx.ArcTo(at(outer, from + sweep), new Size(outer, outer), 0, sweep > 180, SweepDirection.Clockwise, true, false);
                    ctx.LineTo(at(inner, from + sweep), true, false);
                    ctx.ArcTo(at(inner, from), new Size(inner, inner), 0, sweep > 180, SweepDirection.Counterclockwise, true, false);
                }
                geometry.Freeze();
                return geometry;
            }
        }
    }
}
