/*
 * Draws a crosshair across the plot area at a position held as fractions of that area. It stays
 * hidden while either coordinate is NaN, as both are when it is built.
 */
using System.Drawing;

namespace GraphLib
{
    public class HairLineCursor : Cursor
    {
        private PointF point;

        public HairLineCursor()
        {
            point = new PointF(float.NaN,float.NaN);
        }

        public void draw(Graphics g, RectangleF rect)
        {
            if (!float.IsNaN(point.X) && !float.IsNaN(point.Y))
            {
                // Fractions map onto the area: with rect X 10, width 200 and point.X 0.25, the
                // vertical line falls at x 60.
                PointF p = new PointF(rect.X + rect.Width * point.X, rect.Y + rect.Height * point.Y);
                using (Pen pen = new Pen(Color.Black, Utility.pixelToMillimeter(g, 1)))
                {
                    g.DrawLine(pen, p.X, rect.Top, p.X, rect.Bottom);
                    g.DrawLine(pen, rect.Left, p.Y, rect.Right, p.Y);
                }
            }
        }



        public PointF Position
        {
            get { return point; }
            set { point = value; }
        }

        public float X
        {
            get { return point.X; }

        }

        public float Y1
        {
            get { return point.Y; }

        }

        /// <summary>
        /// Returns the same Y as Y1, since this cursor keeps a single vertical position.
        /// </summary>
        public float Y2
        {
            get { return point.Y; }

        }

    }
}
