/*
 * Bundles a graph's appearance: a title, a colour, a size, fonts for its text items, the unit
 * naming mode, and a ShowSetting that says which header items to print. Every GraphSetting field
 * is set only in the constructor and exposed read-only, while the nested ShowSetting is a mutable
 * class.
 */
using System.Drawing;

namespace GraphLib{
	public class GraphSetting{
		/// <summary>
		/// Each flag starts true, so a new ShowSetting shows every item until one is cleared.
		/// </summary>
		public class ShowSetting
		{
			bool fileName = true;
			public bool FileName
			{
				get { return fileName; }
				set { fileName = value; }
			}
			bool dataTitle = true;
			public bool DataTitle
			{
				get { return dataTitle; }
				set { dataTitle = value; }
			}
			bool date = true;
			public bool Date
			{
				get { return date; }
				set { date = value; }
			}
			bool productName = true;
			public bool ProductName
			{
				get { return productName; }
				set { productName = value; }
			}
			/// <summary>
			/// The flags below follow the same pattern: a private field defaulting to true behind a
			/// read-write property.
			/// </summary>
			bool oscAmplitude = true;
			public bool OscAmplitude
			{
				get { return oscAmplitude; }
				set { oscAmplitude = value; }
			}

			bool oscDcBias = true;
			public bool OscDcBias
			{
				get { return oscDcBias; }
				set { oscDcBias = value; }
			}
			bool oscWave = true;
			public bool OscWave
			{
				get { return oscWave; }
				set { oscWave = value; }
			}
			bool sweepMaxFrequency = true;
			public bool SweepMaxFrequency
			{
				get { return sweepMaxFrequency; }
				set { sweepMaxFrequency = value; }
			}
			bool sweepMinFrequency = true;
			public bool SweepMinFrequency
			{
				get { return sweepMinFrequency; }
				set { sweepMinFrequency = value; }
			}

			bool sweepResolution = true;
			public bool SweepResolution
			{
				get { return sweepResolution; }
				set { sweepResolution = value; }
			}
			bool integrationPeriod = true;
			public bool IntegrationPeriod
			{
				get { return integrationPeriod; }
				set { integrationPeriod = value; }
			}

			bool delayTime = true;
			public bool DelayTime
			{
				get { return delayTime; }
				set { delayTime = value; }
			}

			bool harmonicOrder = true;
			public bool HarmonicOrder
			{
				get { return harmonicOrder; }
				set { harmonicOrder = value; }
			}
			bool measureMode = true;
			public bool MeasureMode
			{
				get { return measureMode; }
				set { measureMode = value; }
			}
			bool autoIntegration = true;
			public bool AutoIntegration
			{
				get { return autoIntegration; }
				set { autoIntegration = value; }
			}

			bool amplitudeCompression = true;
			public bool AmplitudeCompression
			{
				get { return amplitudeCompression; }
				set { amplitudeCompression = value; }
			}
			bool slowSweep = true;
			public bool SlowSweep
			{
				get { return slowSweep; }
				set { slowSweep = value; }
			}
		}

		string title;
		public string Title
		{
			get { return title; }
		}
		Color color;
		public Color Color
		{
			get { return color; }
		}

		int width;
		public int Width
		{
			get { return width; }
		}
		int height;
		public int Height
		{
			get { return height; }
		}

		FontSetting fileNameFont;
		public FontSetting FileNameFont
		{
			get { return fileNameFont; }
		}
		FontSetting dataTitleFont;
		public FontSetting DataTitleFont
		{
			get { return dataTitleFont; }
		}
		FontSetting dateFont;
		public FontSetting DateFont
		{
			get { return dateFont; }
		}
		FontSetting titleFont;
		public FontSetting TitleFont
		{
			get { return titleFont; }
		}
		FontSetting otherFont;
		public FontSetting OtherFont
		{
			get { return otherFont; }
		}
		/// <summary>
		/// Has no property; getShowSetting is its only accessor.
		/// </summary>
		ShowSetting showSetting;
		/// <summary>
		/// When passed as the isUnitGain argument of Axis.getUnit, true picks gain-style unit names
		/// and false picks impedance-style names (V, A, Ω, S).
		/// </summary>
		bool isUnitGain;

		public bool IsUnitGain{
			get { return isUnitGain; }
		}


		/// <summary>
		/// Stores each argument without checks; showSetting is kept as a reference, not a copy.
		/// </summary>
		public GraphSetting(string title,Color color,int width,int height,
			FontSetting fileNameFont,FontSetting dataTitleFont,FontSetting dateFont,
			FontSetting titleFont,FontSetting otherFont,ShowSetting showSetting,
			bool isUnitGain
			)
		{
			this.title = title;
			this.color = color;
			this.width = width;
			this.height = height;
			this.fileNameFont = fileNameFont;
			this.dataTitleFont = dataTitleFont;
			this.dateFont = dateFont;
			this.titleFont = titleFont;
			this.otherFont = otherFont;
			this.showSetting = showSetting;
			this.isUnitGain = isUnitGain;
		}

		/// <summary>
		/// Returns the shared instance, so setting a flag on the result changes what this
		/// GraphSetting reports.
		/// </summary>
		public ShowSetting getShowSetting(){
			return showSetting;
		}
	}
}
