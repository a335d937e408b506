/*
 * Describes one graph axis: the quantity it shows, its scale and range, the measurements it
 * covers, and its drawing settings. A DataOperator built from the data type and scale turns each
 * Data point into a displayed value and a normalized position. Assigning Data recomputes the range
 * from that data and pushes it into the scale. Length must be set before getValueFromLocation is
 * used, because the margins are converted to fractions of it.
 */
using System;
using System.Drawing;
namespace GraphLib{
	public class Axis{

		public enum AxisType{Vertical1,Vertical2,Horizon};
		private Axis.AxisType axisType;
		private DataType dataType;
		protected MeasuredData[] measuredData;
		private string caption;
		private Scale scale;

		private double maxRange;
		private double minRange;

		private float length;

		AxisSetting setting;
		private DataOperator dataOperator;

		/// <summary>
		/// Leaves the range fields at 0 and every setting field at its default.
		/// </summary>
		public Axis(DataType dataType,Scale scale){
			dataOperator = new DataOperator(dataType,scale);
			this.axisType = Axis.AxisType.Horizon;
			this.dataType = dataType;
			measuredData = null;
			this.caption = "";
			this.scale = scale;

			setting = new AxisSetting();
		}

		public Axis(Axis.AxisType axisType,DataType dataType,MeasuredData[] measuredData,string caption,
					Scale scale,
					double maxRange,double minRange,
					AxisSetting setting
			){
			
			this.axisType = axisType;
			this.dataType = dataType;
			this.measuredData = measuredData;
			this.caption = caption;
			this.scale = scale;
			this.setting = setting;
			this.maxRange = maxRange;
			this.minRange = minRange;
			
			dataOperator = new DataOperator(dataType,scale);
		}
		/// <summary>
		/// Two axes are equal when their data type and scale are equal; orientation, range and
		/// settings are ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Axis && obj != null)
			{
				return dataType.Equals(((Axis)obj).dataType)
					&& scale.Equals(((Axis)obj).scale);
			}
			return false;
		}
		public override int GetHashCode()
		{
			return dataType.GetHashCode() + scale.GetHashCode();
		}
		public double scaleData(Data data){
			
			return dataOperator.normalize(data);
		}
		public double getDisplayedValue(Data data){
			return dataOperator.getValue(data);
		}

		public string formatValue(double value){
			return Utility.formatValueWithPrefix(this.ScaleFormat,value);
		}
		/// <summary>
		/// NaN from the operator means no enabled trace of an acceptable measurement contributed,
		/// so the scale's default is used instead.
		/// </summary>
		public double getDefaultMinRange(){
			double min = dataOperator.getMin(measuredData);

			if (double.IsNaN(min))
				min = scale.DefaultMin;
			return min;
		}
		public double getDefaultMaxRange(){
			double max = dataOperator.getMax(measuredData);
			if (double.IsNaN(max))
				max = scale.DefaultMax;
			return max;
		}
	
		public bool isAcceptable(MeasuredData measuredData){
			return dataOperator.isAcceptable(measuredData);
		}
		/// <summary>
		/// Takes a position as a fraction of Length and returns the data value there. Example:
		/// Length 200, MarginLow 20 and MarginHigh 10 give low 0.1 and high 0.05, so location 0.5
		/// maps to (0.5-0.1)/0.85 ≈ 0.47 on a horizontal axis, and to ≈ 0.53 on a vertical axis,
		/// which is flipped.
		/// </summary>
		public double getValueFromLocation(float location){
			
			float low = this.MarginLow / length;
			float high = this.MarginHigh / length;

			double normalized = (location - low) / (1.0f - low - high);
			normalized = axisType == AxisType.Horizon ? normalized : 1.0 - normalized;

			return scale.normalizeInverse(normalized);
		}
		public string getUnit(MeasuredData measuredData,bool isUnitGain){
			// Only the first trace's analysis mode picks the unit suffix.
			return this.Scale.Unit + (isUnitGain ? getUnitGain(measuredData.Contents[0].Analysis,this.DataType) : getUnitImpedance(measuredData.Contents[0].Analysis,this.DataType));
		}
		public static string getUnit(bool isUnitGain,AnalysisMode analysis,DataType dataType,Scale scale){
			return scale.Unit + (isUnitGain ? getUnitGain(analysis,dataType) : getUnitImpedance(analysis,dataType));

		}
		/// <summary>
		/// For gain data the suffix is V for a single channel and empty for a ratio. Other data
		/// types use their own Unit, and an unknown mode label gives no suffix.
		/// </summary>
		private static string getUnitGain(AnalysisMode analysisMode, DataType dataType){
			string unit = "";
			if (dataType is DataTypeGain){
				if (analysisMode == null){
					unit = "";
				}else{
					switch (analysisMode.ToString()){
						case "Ch1":
							unit = "V";
							break;
						case "Ch2":
							unit = "V";
							break;
						case "Ch1/Ch2":
							unit = "";
							break;
						case "Ch2/Ch1":
							unit = "";
							break;
						default:
							break;
					}
				}
			}else
				unit = dataType.Unit;
			return unit;
		}
		/// <summary>
		/// This is the same lookup read as impedance: Ch1 gives V, Ch2 gives A, Ch1/Ch2 gives Ω,
		/// Ch2/Ch1 gives S, and no mode gives Ω.
		/// </summary>
		private static string getUnitImpedance(AnalysisMode analysisMode,DataType dataType){
			string unit = "";
			if (dataType is DataTypeGain){
				if (analysisMode == null){
					unit = "Ω";
				}else{
					switch (analysisMode.ToString()){
						case "Ch1":
							unit = "V";
							break;
						case "Ch2":
							unit = "A";
							break;
						case "Ch1/Ch2":
							unit = "Ω";
							break;
						case "Ch2/Ch1":
							unit = "S";
							break;
						default:
							break;
					}
				}
			}else
				unit = dataType.Unit;
			return unit;

		}
		public AxisType Type{
			get{return axisType;}
		}
		public DataType DataType{
			get{return dataType;}
		}
		
		public MeasuredData[] Data{
			get{return this.measuredData;}

			// The data is stored first so that the default range helpers read the new
			// measurements.
			set{
				this.measuredData = value;
				if (setting.useDataMaxForRange){
					this.maxRange = this.getDefaultMaxRange();
				}
				if (setting.useDataMinForRange){
					this.minRange = this.getDefaultMinRange();
				}

				// Example: data giving max 1 and min 5 becomes max 5 and min 1. Equal ends swap to
				// no effect and are left to isAcceptableRange.
				if (maxRange <= minRange)
					Utility.swap<double>(ref maxRange,ref minRange);

				// A range the scale rejects is replaced by the scale's defaults, which are also
				// written back to the fields.
				if (scale.isAcceptableRange(maxRange,minRange))
					scale.setRange(maxRange,minRange);
				else{
					maxRange = scale.DefaultMax;
					minRange = scale.DefaultMin;
					scale.setRange(maxRange,minRange);
				}
			}//set
		}//data
		public string Caption{
			get{
				if (setting.useDefaultCaption)
					return dataType.ToString();
				else
					return caption;
			}
		}
		public bool UseDefaultCaption{
			get{return setting.useDefaultCaption;}
		}
		public int PlotWidth{
			get{return  setting.plotWidth;}
		}
		public Color PlotColor{
			get{return setting.plotColor;}
		}
		public int GridWidth{
			get{return setting.gridWidth;}
		}
		public Color GridColor{
			get{return setting.gridColor;}
		}
		public double MaxRange{
			get{return this.maxRange;}
		}
		public bool UseDataMaxForRange{
			get{return setting.useDataMaxForRange;}
		}

		public double MinRange{
			get{return minRange;}
		}
		public bool UseDataMinForRange{
			get{return setting.useDataMinForRange;}
		}

		/// <summary>
		/// Measured in the same units as the margins. Besides Data, this is the only member that
		/// can be set after construction.
		/// </summary>
		public float Length{
			get{return length;}
			set{length = value;}
		}

		public float MarginHigh{
			get{return setting.marginHigh;}
		}
		public float MarginLow{
			get{return setting.marginLow;}
		}

		public FontSetting CaptionFont{
			get{return setting.captionFont;}
		}
		
		public Scale Scale{
			get{return scale;}
		}
		public FontSetting ScaleFont{
			get{return setting.scaleFont;}
		}

		public string ScaleFormat{
			get{return setting.format;}
		}

		public bool GridVisible{
			get{return setting.gridVisible;}
		}
	}
}
