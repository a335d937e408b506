/*
 * Converts Data points to scaled values for one data type and scale, and finds the extremes across
 * measurements for axis ranges.
 */
using System.Collections.Generic;

namespace GraphLib{
	public class DataOperator{
		private DataType dataType;
		private Scale scale;

		public DataOperator(DataType dataType,Scale scale){
			this.dataType = dataType;
			this.scale = scale;
		}

		/// <summary>
		/// The data type extracts the raw quantity, and the scale converts it into the displayed
		/// value.
		/// </summary>
		public double getValue(Data data)
		{
			return scale.getValue(dataType.getValue(data));
		}

		private double getInnerValue(Data data)
		{
			return scale.getInnerValue(dataType.getValue(data));
		}

		/// <summary>
		/// An empty collection returns double.MinValue. NaN values never compare greater, so they
		/// are skipped.
		/// </summary>
		public double getMax(System.Collections.IEnumerable collection)
		{
			double max = double.MinValue;
			foreach (Data data in collection)
			{
				double value = getValue(data);
				if (value > max)
					max = value;
			}
			return max;
		}
		public double getMin(System.Collections.IEnumerable collection)
		{
			double min = double.MaxValue;
			foreach (Data data in collection)
			{
				double value = getValue(data);
				if (value < min)
					min = value;
			}
			return min;
		}
		public double normalize(Data data){
			return scale.normalize(getValue(data));
		}
		/// <summary>
		/// A single point whose scale inner value is NaN rejects the whole measurement, across all
		/// of its traces.
		/// </summary>
		public bool isAcceptable(MeasuredData measuredData){
			for (int i = 0; i < measuredData.Contents.Count; i++)
			{
				foreach (Data data in measuredData.Contents[i])
				{
					double value = getInnerValue(data);
					if (double.IsNaN(value))
						return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Skips unacceptable measurements and disabled traces, so TraceSettings needs an entry for
		/// each trace. When nothing was counted, it returns NaN instead of the sentinel, and Axis
		/// turns that into the scale default.
		/// </summary>
		public double getMin(MeasuredData[] measuredData){
			double min = double.MaxValue;
			foreach (MeasuredData data in measuredData)
			{
				if (isAcceptable(data))
				{
					for (int i = 0; i < data.Contents.Count; i++)
					{
						if (data.TraceSettings[i].Enable)
						{
							double innerMin = getMin(data.Contents[i]);
							if (innerMin < min)
								min = innerMin;
						}
					}
				}
			}

			if (min == double.MaxValue)
				min = double.NaN;
			return min;
		}
		/// <summary>
		/// Mirrors getMin, with double.MinValue as the sentinel.
		/// </summary>
		public double getMax(MeasuredData[] measuredData)
		{
			double max = double.MinValue;
			foreach (MeasuredData data in measuredData)
			{
				if (isAcceptable(data))
				{
					for (int i = 0; i < data.Contents.Count; i++)
					{
						if (data.TraceSettings[i].Enable)
						{
							double innerMax = getMax(data.Contents[i]);
							if (innerMax > max)
								max = innerMax;
						}
					}
				}
			}

			if (max == double.MinValue)
				max = double.NaN;
			return max;
		}
	}
}
