/*
 * Marks one sample index on every trace whose data cursor is switched on. It draws a dot on each
 * series and a frequency label, and steps that index forward or back with wrap-around. draw
 * records the plot area it was given, and GetLocation, X, Y1 and Y2 give the cursor's point as
 * fractions of that area, so they follow the latest draw. The sample count is read once, when the
 * cursor is built.
 */
using System;
using System.Drawing;

namespace GraphLib
{
    public class DataCursor : Cursor
    {
        private DataPlot dataPlot;
        /// <summary>
        /// Sample position shared by all traces and both series; it starts at 0 and is changed only
        /// by next and prev.
        /// </summary>
        private int index;
        /// <summary>
        /// Fixed at construction, and 0 when no plot is given; later changes to the plot's data do
        /// not update it.
        /// </summary>
        private int count;
        /// <summary>
        /// Plot area from the latest draw that had a plot, used to turn pixel points into
        /// fractions.
        /// </summary>
        private RectangleF rect;
        private FontSetting fontSetting;

        public int Index
        {
            get { return index; }
            
        }

        public DataCursor(DataPlot dataPlot, FontSetting fontSetting)
        {
            this.dataPlot = dataPlot;
            this.fontSetting = fontSetting;
            if (dataPlot != null)
            {
                count = dataPlot.MeasuredData.Contents.GetDataCount();
            }
            else
            {
                count = 0;
            }
            index = 0;
        }

        public void draw(Graphics g, RectangleF rect)
        {
            if (dataPlot != null)
            {
                this.rect = rect;
                // Every trace in the data is visited, but only traces whose settings turn the data
                // cursor on are marked.
                for (int i = 0; i < dataPlot.MeasuredData.Contents.Count; i++)
                {
                    if (dataPlot.MeasuredData.TraceSettings[i].ShowDataCursor)
                    {
                        // Series 0 and 1 are tried for each shown trace; a series whose
                        // transformed points are null is skipped.
                        for (int ser = 0; ser < 2; ser++)
                        {
                            PointF[] points = dataPlot.TransformedPoints(i, ser);
                            if (points != null)
                            {
                                PointF p = points[index];
                                // A 6-pixel black dot centred on the point: the box starts 3
                                // pixels left of and above it.
                                g.FillEllipse(Brushes.Black, p.X - 3, p.Y - 3, 6, 6);
                                // Only series 0 gets the label, so a trace shows one frequency
                                // text even when both series are marked; it sits 10 pixels right
                                // of and below the dot.
                                if (ser == 0)
                                {
                                    using (Brush brush = new SolidBrush(fontSetting.Color))
                                    {
                                        String s = Utility.formatValueWithPrefix("0.#####", dataPlot.MeasuredData.Contents[i][index].Frequency) + "Hz";
                                        g.DrawString(s, fontSetting.Font, brush, p.X + 10, p.Y + 10);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passing the end restarts at 0 rather than wrapping by the remainder: with count 100,
        /// index 98 and delta 5 give 0, not 3.
        /// </summary>
        public void next(int delta)
        {
            index += delta;
            if (index >= count)
            {
                index = 0;
            }
        }

        /// <summary>
        /// Going below 0 jumps to the last sample: with count 100, index 2 and delta 5 give 99.
        /// </summary>
        public void prev(int delta)
        {
            index -= delta;
            if (index < 0)
            {
                index = count - 1;
            }
        }

        /// <summary>
        /// Coordinates are truncated to whole pixels through Point before widening back to PointF.
        /// </summary>
        public PointF getCurrentPoint(int ch,int series)
        {
            return new Point((int)this.dataPlot.TransformedPoints(ch, series)[this.index].X, (int)this.dataPlot.TransformedPoints(ch, series)[this.index].Y);
        }

        /// <summary>
        /// Looks ahead without moving the cursor, using the same wrap rule as next.
        /// </summary>
        public PointF getNextPoint(int ch,int series,int delta)
        {
            int i = index + delta;
            if (i >= count)
            {
                i = 0;
            }
            return new Point((int)this.dataPlot.TransformedPoints(ch, series)[i].X,(int)this.dataPlot.TransformedPoints(ch,series)[i].Y);
        }

        /// <summary>
        /// Looks back without moving the cursor, using the same wrap rule as prev.
        /// </summary>
        public PointF getPrevPoint(int ch, int series, int delta)
        {
            int i = index - delta;
            if (i < 0)
            {
                i = count - 1;
            }
                      
            return new Point((int) this.dataPlot.TransformedPoints(ch,series)[i].X, (int) this.dataPlot.TransformedPoints(ch,series)[i].Y);
        }
        
        /// <summary>
        /// Returns the point as a fraction of the stored plot area: x 160 in an area starting at 10
        /// with width 300 gives 0.5. For a series other than 0, Y is NaN when the axis set has no
        /// second vertical axis.
        /// </summary>
        public PointF GetLocation(int ch, int ser)
        {
            PointF[] points = dataPlot.TransformedPoints(ch, ser);
            float X = (points[index].X - rect.X) / rect.Width;
            float Y;
            if (ser == 0)
            {
                Y = (points[index].Y - rect.Y) / rect.Height;
            }
            else if (dataPlot.AxisSet.Vertical2 != null)
            {
                Y = (points[index].Y - rect.Y) / rect.Height;
            }
            else
            {
                Y = float.NaN;
            }
            return new PointF(X, Y);
        }

        /// <summary>
        /// Fraction across the stored area for trace 0, series 0.
        /// </summary>
        public float X
        {
            get { return (this.dataPlot.TransformedPoints(0, 0)[index].X - rect.X) / rect.Width; }
            
        }

        public float Y1
        {
            get { return (this.dataPlot.TransformedPoints(0, 0)[index].Y - rect.Y) / rect.Height; }
            
        }

        public float Y2
        {
            get 
            {
                // NaN when there is no second vertical axis; otherwise the fraction for trace 0,
                // series 1.
                return this.dataPlot.AxisSet.Vertical2 != null ?(this.dataPlot.TransformedPoints(0, 1)[index].Y - rect.Y) / rect.Height : float.NaN;
            }
        }

        public DataPlot DataPlot
        {
            get { return dataPlot; }
        }

        public int Count
        {
            get { return count; }
        }
    }

}
