/*
 * Base for axis scales that map data values to positions and generate tick points. Range ends are
 * kept in an inner space given by getInnerValue. normalize maps a value to 0..1 within that range,
 * and normalizeInverse maps it back. setRange stores the range and calls onRangeChanged, where
 * subclasses fill the points that GetEnumerator walks.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace GraphLib
{
	public abstract class Scale : IEnumerable
	{
		protected double[] points;
    	private double max;
    	private double min;
    	protected bool useAutoStep;
    	protected double step;

    	public abstract double getValue(double value);
    	public abstract double getInnerValue(double value);
    	public abstract double inverseInnerValue(double value);
    	public abstract void onRangeChanged(double max, double min);

    	public Scale()
        	: base()
    	{
			this.max = 1.0;
			this.min = 0.0;
			this.useAutoStep = true;
			this.step = 1.0;
    	}

    	/// <summary>
    	/// Example: a log scale with range 1 to 100 has inner ends 0 and 2, so normalize(10) = (1 −
    	/// 0) / 2 = 0.5, and normalizeInverse(0.5) = 10^(0.5 × 2 + 0) = 10.
    	/// </summary>
    	public double normalize(double value)
    	{
        	return (getInnerValue(value) - min) / (max - min);
    	}

    	public double normalizeInverse(double value)
    	{
        	return inverseInnerValue(value * (max - min) + min);
    	}

    	/// <summary>
    	/// Rejects reversed ends and any end whose inner value is NaN, such as a negative bound on
    	/// a log scale; zero there gives −Infinity, not NaN, and passes.
    	/// </summary>
    	public bool isAcceptableRange(double max, double min)
    	{
        	if (max < min)
        	{
            	return false;
        	}
				double d1 = this.getInnerValue(max);
				double d2 = this.getInnerValue(min);

				return !double.IsNaN(d1) && !double.IsNaN(d2);
		}

		public virtual void setRange(double max, double min)
		{
			// A zero-width range is widened by 1% of its size on each side, so 5 and 5 become 5.05
			// and 4.95, while two zeros become 1 and −1.
			if (max == min)
			{
				if (max != 0)
				{
					double abs =  Math.Abs(max * 0.01);
					max += abs;
					min -= abs;
				}
				else
				{
					max = 1.0;
					min = -1.0;
				}
			}

			this.max = this.getInnerValue(max);
			this.min = this.getInnerValue(min);

			this.onRangeChanged(this.max, this.min);
		}

		public double Step
		{
			get { return this.step; }
			set { this.step = value; }
		}

		public bool UseAutoStep
		{
			get { return this.useAutoStep; }
			set { this.useAutoStep = value; }
		}

		public virtual string Unit
		{
			get { return ""; }
		}

		public IEnumerator GetEnumerator()
		{
			return points.GetEnumerator();
		}

		/// <summary>
		/// Equality and hash both use the ToString text, so they stay consistent with each other.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			return this.ToString().Equals(obj.ToString());
		}
		public override int GetHashCode()
		{
			return this.ToString().GetHashCode();
		}

		public virtual double DefaultMin
		{
			get { return 0.0; }
		}

		public virtual double DefaultMax
		{
			get { return 1.0; }
		}

        public virtual double calcDefaultStep(double max, double min)
        {
            return double.NaN;
        }
	}


}
