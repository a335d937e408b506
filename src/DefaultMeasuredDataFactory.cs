/*
 * Turns the analyser's binary measurement data files into MeasuredData, whether the bytes come
 * from a file on disk or from the device. fromFile and ReadDeviceDataCommand both end in read,
 * which parses a big-endian header and parameter block, seeks to the point data and builds a
 * single raw or operated trace. A device read runs as a progressive command through the Executer,
 * which must be set before fromDevice is called. The factory keeps a colour counter across reads,
 * so each MeasuredData it returns gets the next pair of default trace colours.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace GraphLib
{
    /// <summary>
    /// Makes MeasuredData from the analyser's measurement data files, or from the same bytes read
    /// from the analyser itself. Each new MeasuredData takes the next two colours of
    /// TraceSetting.DefaultColorTable, so data opened one after another differ.
    /// </summary>
    public class DefaultMeasuredDataFactory : MeasuredDataFactory
    {
        /// <summary>
        /// Data type codes in the header; read rejects any other value.
        /// </summary>
        private const short RAW = 0;
        private const short OPERATED = 1;

        private ProgressiveCommandExecuter executer;
        /// <summary>
        /// Grows by two on every read and is never reset; it is taken modulo the colour table
        /// length.
        /// </summary>
        private int colorIndex = 0;

        public ProgressiveCommandExecuter Executer
        {
            set { executer = value; }
        }

        public MeasuredData fromFile(string filename)
        {
            // The using block closes the file even when read throws.
            using (FileStream stream = File.OpenRead(filename))
            {
                MeasuredData data = read(stream);
                // Set after parsing, because read knows nothing of where its bytes came from.
                data.Filename = filename;
                return data;
            }
        }

        /// <summary>
        /// The data keep an empty Filename, so the graph names them "(device)".
        /// </summary>
        public MeasuredData fromDevice(DeviceInterface device, DeviceSetting deviceInfo, int dataNo)
        {
            // The command calls back into read on this factory, so a device read also advances the
            // colour counter.
            return executer.executeProgrssiveCommand<MeasuredData>(new ReadDeviceDataCommand(this, device, dataNo));
        }

        /// <summary>
        /// Reads one measurement data file: a big-endian header, the set parameters and one trace
        /// of raw or operated points at the offset the header gives.
        /// </summary>
        public MeasuredData read(Stream stream)
        {
            MeasuredDataReader reader = new MeasuredDataReader(stream);
            // Byte position of the point data, used by the Seek below, so the stream must support
            // seeking.
            int offset = reader.ReadLong();
            // Stored in the header exactly as read.
            int checksum = reader.ReadLong();
            string productName = readChars(reader, 16);
            string formatVersion = readChars(reader, 8);
            string fileType = readChars(reader, 8);
            // Checked before the rest is parsed, so a file of another kind fails early with
            // FormatException.
            if (fileType != "DATA")
            {
                throw new FormatException("This file is not a measurement data file.");
            }
            MeasuredDataHeader header = new MeasuredDataHeader(offset, checksum, productName, formatVersion, fileType);
            // This and the other discarded reads keep the reader aligned with the fixed layout;
            // dropping one would shift every later value.
            reader.ReadLong();
            short dataType = reader.ReadShort();
            if (dataType != RAW && dataType != OPERATED)
            {
                throw new FormatException("The data type of this file is not supported.");
            }
            // Number of points; it is read here but used only after the seek.
            short count = reader.ReadShort();
            reader.ReadShort();
            short[] time = reader.ReadShorts(5);
            // Year, month, day, hour and minute, with seconds set to 0; out-of-range values make
            // the DateTime constructor throw ArgumentOutOfRangeException.
            DateTime dataTime = new DateTime(time[0], time[1], time[2], time[3], time[4], 0);
            string dataTitle = readChars(reader, 64);
            double oscAmplitude = reader.ReadDouble();
            double oscDcBias = reader.ReadDouble();
            short oscWave = reader.ReadShort();
            reader.ReadShort();
            double sweepMaxFrequency = reader.ReadDouble();
            double sweepMinFrequency = reader.ReadDouble();
            short sweepType = reader.ReadShort();
            reader.ReadShort();
            // Indexed by sweepType: type 3 stores a double in Hz, types 0 to 2 store a short
            // count, e.g. type 1 with 50 gives "50 steps/decade". A type outside 0 to 3 throws
            // IndexOutOfRangeException.
            string[] sweepUnits = { "steps/sweep", "steps/decade", "steps/sweep", "Hz" };
            string sweep = readSetting(reader, sweepType == 3, sweepUnits[sweepType]);
            string integration = readTime(reader);
            string delay = readTime(reader);
            short harmonicOrder = reader.ReadShort();
            short measurementMode = reader.ReadShort();
            int autoIntegration = reader.ReadLong();
            int slowSweep = reader.ReadLong();
            int amplitudeCompression = reader.ReadLong();
            MeasuredDataParameter parameter = new MeasuredDataParameter(dataTime, dataTitle, oscAmplitude, oscDcBias, oscWave,
                sweepMaxFrequency, sweepMinFrequency, sweep, integration, delay,
                harmonicOrder, measurementMode, autoIntegration, slowSweep, amplitudeCompression);

            // Jumps to the point data; any bytes between the parameters and the offset are
            // skipped.
            stream.Seek(offset, SeekOrigin.Begin);
            MeasuredDataContentCollection contents = new MeasuredDataContentCollection();
            if (dataType == RAW)
            {
                // Four doubles per point in the RawData constructor's order: frequency, CH1
                // voltage, CH1 phase, CH2 voltage. C# evaluates arguments left to right, so the
                // reads keep that order.
                MeasuredDataContent.RawData[] points = new MeasuredDataContent.RawData[count];
                for (int i = 0; i < count; i++)
                {
                    points[i] = new MeasuredDataContent.RawData(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
                }
                // Raw traces start in the AnalysisCh1ByCh2 mode; the mode can be changed later
                // through Analysis.
                contents.Add(new MeasuredDataContent(points, new AnalysisCh1ByCh2()));
            }
            else
            {
                MeasuredDataContent.OperatedData[] points = new MeasuredDataContent.OperatedData[count];
                for (int i = 0; i < count; i++)
                {
                    // Three doubles per point: frequency, gain, phase.
                    points[i] = new MeasuredDataContent.OperatedData(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
                }
                contents.Add(new MeasuredDataContent(points));
            }

            TraceSettingCollection traceSettings = new TraceSettingCollection();
            Color[] colors = TraceSetting.DefaultColorTable;
            // Example: with colorIndex 0 the trace gets colours 0 and 1, and the next read gets 2
            // and 3; the modulo wraps past the table's end.
            traceSettings.Add(new TraceSetting(true, colors[colorIndex % colors.Length], 1, colors[(colorIndex + 1) % colors.Length], 1));
            colorIndex += 2;
            return new MeasuredData(header, parameter, contents, traceSettings);
        }

        /// <summary>
        /// One ASCII byte a character, padded with spaces or NULs.
        /// </summary>
        private static string readChars(MeasuredDataReader reader, int length)
        {
            byte[] bytes = reader.ReadBytes(length);
            if (bytes.Length < length)
            {
                // A short read means the stream ended inside a fixed-width field.
                throw new EndOfStreamException();
            }
            // Spaces and NULs are removed at both ends, so "DATA" padded to eight bytes matches
            // the check in read.
            return Encoding.ASCII.GetString(bytes).Trim(' ', '\0');
        }

        /// <summary>
        /// A setting of type 0 is counted in cycles, of type 1 in seconds.
        /// </summary>
        private static string readTime(MeasuredDataReader reader)
        {
            // The type is followed by a padding short, then the eight-byte value.
            short type = reader.ReadShort();
            reader.ReadShort();
            // Only type 1 is read as seconds; every other type, not just 0, is read as a cycle
            // count.
            return type == 1 ? readSetting(reader, true, "s") : readSetting(reader, false, "cycles");
        }

        /// <summary>
        /// Eight bytes: a double, or a short followed by three unused shorts.
        /// </summary>
        private static string readSetting(MeasuredDataReader reader, bool isDouble, string unit)
        {
            string value;
            if (isDouble)
            {
                // Formatted with the current culture's number format.
                value = reader.ReadDouble().ToString();
            }
            else
            {
                value = reader.ReadShort().ToString();
                // Consumes the remaining six bytes so each setting takes exactly eight.
                reader.ReadShorts(3);
            }
            return value + " " + unit;
        }
    }

    /// <summary>
    /// Reads the analyser's data number dataNo ("DATA? n"), whose reply is the bytes of a
    /// measurement data file.
    /// </summary>
    public class ReadDeviceDataCommand : ProgressiveCommand<MeasuredData>
    {
        private DefaultMeasuredDataFactory factory;
        private DeviceInterface device;
        private int dataNo;

        public ReadDeviceDataCommand(DefaultMeasuredDataFactory factory, DeviceInterface device, int dataNo)
        {
            this.factory = factory;
            this.device = device;
            this.dataNo = dataNo;
        }

        public override MeasuredData execute()
        {
            notify("Reading data from the device...", 0f);
            // The reply holds a whole data file and is parsed by the same read as a file on disk.
            MemoryStream stream = device.ReadBinary("DATA? " + dataNo);
            // Progress is reported at 0, at one half after the transfer, and at 1 when parsing is
            // done.
            notify("Reading data from the device...", 0.5f);
            MeasuredData data = factory.read(stream);
            notify("Data read.", 1f);
            return data;
        }
    }
}
