/*
 * Linear axis whose inner values equal the data values; it picks a step and lays out evenly spaced
 * ticks across the range.
 */
using System;

namespace GraphLib
{
	public class ScaleLinear : Scale
	{
		public override double getValue(double value)
		{
			return value;
		}

        public override double getInnerValue(double value)
        {
            return value;
        }

        public override double inverseInnerValue(double value)
        {
            return value;
        }

        public override void onRangeChanged(double max, double min)
        {
            // A manual step is kept only when auto step is off and the step is positive.
            if (useAutoStep || step <= 0)
            {
                step = this.calcDefaultStep(max, min);
            }

			double localMax = Utility.truncate(max / step) * step;
			double localMin = Utility.truncate(min / step) * step;
			double range = localMax - localMin;

           	// Ticks start at localMin and are one step apart; a range of 0 to 10 with step 1 gives
           	// count 10 and 11 points.
           	int count = (int)(range / step);

            this.points = new double[count + 1];
            for (int i = 0; i < count + 1; i++)
            {
                this.points[i] = localMin + step * i;
            }
        }

        public override double calcDefaultStep(double max, double min)
        {
            double range = max - min;
            double minStep = Math.Pow(10, Utility.truncate(Math.Log10(range)));
            // With truncate dropping the fraction, range 19 gives minStep 10 and step 1; count 19
            // exceeds 15, so step becomes 2. Range 20 gives step 2 and count 10.
            double step = (int)(range / minStep) * minStep / 10;
            int count = (int)(range / step);

            if (count > 15 )
            {
                step *= 2;
            }

            return step;
        }
	}
}
