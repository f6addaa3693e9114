/*
 * Draws a 40-unit ring with a light grey full circle behind it and a blue arc on top. Setting
 * Percentage clamps the value and rebuilds the arc's geometry, so the arc always matches the last
 * value set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Selmetra.Calibration.Metcal.Controls
{
    /// <summary>A ring that fills clockwise from the top with Percentage (0 to 100), used by CircularStepBox.</summary>
    public class CircularProgressBar : UserControl
    {
        private const double Size = 40;
        private const double Thickness = 4;
        private readonly Path _arc = new Path { Stroke = Brushes.SteelBlue, StrokeThickness = Thickness };
        private double _percentage;

        public CircularProgressBar()
        {
            var grid = new Grid { Width = Size, Height = Size };
            grid.Children.Add(new Ellipse { Stroke = Brushes.LightGray, StrokeThickness = Thickness });
            grid.Children.Add(_arc);
            Content = grid;
        }

        public double Percentage
        {
            get { return _percentage; }
            set
            {
                // Values outside 0 to 100 are pulled to the nearest bound: 150 draws a full ring,
                // and -5 draws none.
                _percentage = Math.Max(0, Math.Min(100, value));
                _arc.Data = ArcGeometry(_percentage);
            }
        }

        private static Geometry ArcGeometry(double percentage)
        {
            if (percentage <= 0)
            {
                return Geometry.Empty;
            }
            // The radius is 18, so the arc runs along the middle of the 4-unit stroke and its
            // outer edge meets the 40-unit box (18 + 2 = 20).
            double radius = (Size - Thickness) / 2;
            var center = new Point(Size / 2, Size / 2);
            // At 100 a whole ellipse is returned, because an arc whose end point equals its start
            // point draws nothing.
            if (percentage >= 100)
            {
                return new EllipseGeometry(center, radius, radius);
            }
            // Angles are measured clockwise from the top. At 25 the angle is π/2, so the end is
            // (20 + 18, 20) = (38, 20), on the right.
            double angle = percentage / 100 * 2 * Math.PI;
            var start = new Point(center.X, center.Y - radius);
            var end = new Point(center.X + radius * Math.Sin(angle), center.Y - radius * Math.Cos(angle));
            var figure = new PathFigure { StartPoint = start };
            // The large-arc flag is set above 50, so the arc takes the long way round instead of
            // the shorter sweep.
            figure.Segments.Add(new ArcSegment(end, new Size(radius, radius), 0, percentage > 50, SweepDirection.Clockwise, true));
            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }
    }
}
