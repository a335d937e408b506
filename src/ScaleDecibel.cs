/*
 * Decibel axis whose range and ticks behave like a linear scale, while getValue turns an amplitude
 * into 20·log10 of its magnitude.
 */
using System;

namespace GraphLib
{
	public class ScaleDecibel : ScaleLinear
	{
        public override double getValue(double value)
        {
            // 10 gives 20 and 0.1 gives −20; a negative input has the sign of its result flipped,
            // and 0 gives −Infinity.
            double calc = 20 * Math.Log10(Math.Abs(value));
            if (value < 0)
            {
                return calc * -1;
            }
            else
            {
                return calc;
            }
        }

        public override double getInnerValue(double value)
        {
            return value;
        }

        public override double inverseInnerValue(double value)
        {
            return value;
        }

        public override void setRange(double max, double min)
        {
            // A −Infinity lower end is replaced by the finite dB value of double.Epsilon, about
            // −6466, so the step arithmetic gets finite numbers.
            if (double.IsNegativeInfinity(min))
            {
                min = 20 * Math.Log10(double.Epsilon);
            }

            base.setRange(max, min);
        }

		public override string Unit
		{
			get { return "dB"; }
		}
	}
}
