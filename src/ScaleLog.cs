/*
 * Logarithmic axis: range ends are held as log10 values, and ticks sit at 1, 2, 5 and 7 times each
 * power of ten.
 */
using System;
using System.Collections.Generic;

namespace GraphLib
{
	public class ScaleLog : Scale
	{
		public override double getValue(double value)
		{
			return value;
		}

        public override double getInnerValue(double value)
        {
            return Math.Log10(value);
        }

        public override double inverseInnerValue(double value)
        {
            return Math.Pow(10, value);
        }

        public override void setRange(double max, double min)
        {
            // Non-positive ends are clamped to double.Epsilon so that log10 stays finite.
            if (min <= 0)
            {
                min = double.Epsilon;
            }
            if (max <= 0)
            {
                max = double.Epsilon;
            }

            base.setRange(max, min);
        }

        public override void onRangeChanged(double max, double min)
        {
            double range = max - min;
            // max and min arrive as log10 values. Range 1 to 100 gives 2 and 0, so 3 decades
            // starting at 1, producing 1, 2, 5, 7, 10, up to 700, plus a closing 1000, which is 13
            // points.
            int digits = (int)range + 1;
            min = Math.Pow(10, Utility.truncate(min));

            List<double> list = new List<double>();

            for (int i = 0; i < digits; i++)
            {
                double value = min * Math.Pow(10, i);
                list.Add(value);
                list.Add(value * 2);
                list.Add(value * 5);
                list.Add(value * 7);
                if (i == digits - 1)
                {
                    list.Add(value * 10);
                }
            }

            // While there are more than 20 points, every odd index is removed, which roughly
            // halves the list and keeps the first point; 25 points become 13.
            while (list.Count > 20)
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (i % 2 != 0)
                    {
                        list.RemoveAt(i);
                    }
                }
            }

            this.points = list.ToArray();
        }

		/// <summary>
		/// The default range spans one decade, from 1 to 10.
		/// </summary>
		public override double DefaultMin
		{
			get { return 1; }
		}

		public override double DefaultMax
		{
			get { return 10; }
		}
	}
}
