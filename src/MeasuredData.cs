/*
 * Bundles one measurement: its file header, measurement conditions, data contents, an optional
 * axis display setting and per-trace settings. All of these are fixed at construction except the
 * file name and trace settings, which stay writable.
 */
namespace GraphLib
{
    /// <summary>
    /// 測定データ全体
    /// </summary>
    public class MeasuredData
    {
        private MeasuredDataHeader header;
        private MeasuredDataParameter parameter;
        private MeasuredDataContentCollection contents;
        private AxisSet displaySetting;
        private TraceSettingCollection traceSettings;


        public string Filename { get { return filename; } set { filename = value; } }

        public MeasuredDataHeader Header { get { return header; } }
        public MeasuredDataParameter Parameter { get { return parameter; } }
        public MeasuredDataContentCollection Contents { get { return contents; } }
        public AxisSet DisplaySetting { get { return displaySetting; } }
        public TraceSettingCollection TraceSettings { get { return traceSettings ; } set { traceSettings=value; } }
        private string filename = "";
        /// <summary>
        /// DisplaySetting is left null by this constructor.
        /// </summary>
        public  MeasuredData( MeasuredDataHeader header, MeasuredDataParameter parameter, MeasuredDataContentCollection contents, TraceSettingCollection traceSettings) {
            this.header = header;
            this.parameter = parameter;
            this.contents = contents;
            this.displaySetting = null;
            this.traceSettings = traceSettings;
        }

        /// <summary>
        /// Used when there is no file header or conditions: Header and Parameter stay null, and
        /// only this path sets DisplaySetting.
        /// </summary>
        public MeasuredData(MeasuredDataContentCollection contents, AxisSet displaySetting,TraceSettingCollection traceSettings)
            : this(null, null, contents, traceSettings)
        {
            this.displaySetting = displaySetting;
        }    
    }
}
