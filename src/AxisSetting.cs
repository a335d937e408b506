/*
 * Holds an axis's drawing and range options as a value type, so Axis keeps its own copy, and later
 * edits to the caller's struct do not reach it.
 */
using System.Drawing;
namespace GraphLib{
	public struct AxisSetting{
		
		public bool useDefaultCaption;
		
		public int plotWidth;
		public Color plotColor;
		
		public int gridWidth;
		public Color gridColor;
		public bool gridVisible;
		/// <summary>
		/// When set, the Axis Data setter replaces that end of the range with the extreme of the
		/// data.
		/// </summary>
		public bool useDataMaxForRange;
		public bool useDataMinForRange;
		/// <summary>
		/// Measured in the same units as Axis.Length, which divides them.
		/// </summary>
		public float marginHigh;
		public float marginLow;
		public FontSetting captionFont;

		public FontSetting scaleFont;

		public string format;

		public AxisSetting(
				bool useDefaultCaption,
				int plotWidth,Color plotColor,
				int gridWidth,Color gridColor,
				bool gridVisible,
				bool useDataMaxForRange,
				bool useDataMinForRange,
				float marginHigh,float marginLow,
				FontSetting captionFont,
				FontSetting scaleFont,
				string format
			){
			this.useDefaultCaption = useDefaultCaption;
			
			this.plotWidth = plotWidth;
			this.plotColor = plotColor;
			
			this.gridWidth = gridWidth;
			this.gridColor = gridColor;
			this.gridVisible = gridVisible;
			this.captionFont = captionFont;

			this.scaleFont = scaleFont;
			this.marginLow = marginLow;
			this.marginHigh = marginHigh;
			this.useDataMaxForRange = useDataMaxForRange;
			this.useDataMinForRange = useDataMinForRange;
			this.format = format;
		}
	}
}
