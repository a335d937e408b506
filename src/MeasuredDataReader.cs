/*
 * Reads binary measurement files whose numbers are stored big-endian, on top of BinaryReader,
 * which always decodes little-endian. Each Read method lets the base class read the right number
 * of bytes, turns the value back into bytes, reverses them and decodes again. This way the stream
 * advances exactly as it would in BinaryReader, while the result matches big-endian order.
 * MeasuredDataHeader and MeasuredDataParameter are read-only holders for a file's header and
 * measurement conditions, filled wholly through their constructors.
 */
using System;
using System.IO;

namespace GraphLib
{
    public class MeasuredDataReader : BinaryReader
    {
        public MeasuredDataReader(Stream input) : base(input)
        {
        }

        /// <summary>
        /// ストリームから64ビット数値を読み取り、ストリームの位置を64ビット進めます。
        /// </summary>
        /// <returns>ストリームから読み込まれた64ビットの数値。</returns>
        public override double ReadDouble()
        {
            // Consumes 8 bytes; the value is re-encoded and byte-swapped so the 8 stream bytes are
            // read most significant first.
            double d = base.ReadDouble();
            byte[] bytes = BitConverter.GetBytes(d);
            byte[] littleEndian = convertToLittleEndian(bytes);
            return BitConverter.ToDouble(littleEndian, 0);
        }

        /// <summary>
        /// ストリームから32ビット数値を読み取り、ストリームの位置を32ビット進めます。
        /// </summary>
        /// <returns>
        /// ストリームから読み込まれた32ビットの数値。
        /// </returns>
        public float ReadFloat()
        {
            // Consumes 4 bytes like ReadSingle; after the swap the result is the single-precision
            // value stored big-endian.
            float f = base.ReadSingle();
            byte[] bytes = BitConverter.GetBytes(f);
            byte[] littleEndian = convertToLittleEndian(bytes);
            return BitConverter.ToSingle(littleEndian, 0);
        }

        /// <summary>
        /// ストリームから32ビット数値を読み取り、ストリームの位置を32ビット進めます。
        /// </summary>
        /// <returns>
        /// ストリームから読み込まれた32ビットの数値。
        /// </returns>
        public int ReadLong()
        {
            // Worked example: stream bytes 00 00 00 01 decode little-endian to 16777216; GetBytes
            // and the reversal give 01 00 00 00 to ToInt32, which returns 1.
            int i = base.ReadInt32();
            byte[] bytes = BitConverter.GetBytes(i);
            byte[] littleEndian = convertToLittleEndian(bytes);
            return BitConverter.ToInt32(littleEndian, 0);
        }

        /// <summary>
        /// ストリームから16ビット数値を読み取り、ストリームの位置を16ビット進めます。
        /// </summary>
        /// <returns>
        /// ストリームから読み込まれた16ビットの数値。
        /// </returns>
        public short ReadShort()
        {
            // Consumes 2 bytes; stream bytes 00 01 give 1 and FF FE give -2.
            short s = base.ReadInt16();
            byte[] bytes = BitConverter.GetBytes(s);
            byte[] littleEndian = convertToLittleEndian(bytes);
            return BitConverter.ToInt16(littleEndian, 0);
        }

        /// <summary>
        /// Reads length big-endian shorts in sequence, consuming 2 × length bytes, so 100 values
        /// take 200 bytes. A length of 0 returns an empty array without touching the stream, and a
        /// negative length fails when the array is allocated.
        /// </summary>
        public short[] ReadShorts(int length)
        {
            short[] shorts = new short[length];

            for (int i = 0; i < length; i++)
            {
                shorts[i] = this.ReadShort();
            }

            return shorts;
        }

        /// <summary>
        /// ビッグ・エンディアン（Java）のバイト列をリトル・エンディアン（.NET）のバイト列に変換します。
        /// </summary>
        /// <param name="bigEndian">ビッグ・エンディアン（Java）のバイト列</param>
        /// <returns>リトル・エンディアン（.NET）のバイト列</returns>
        private byte[] convertToLittleEndian(byte[] bigEndian)
        {
            // Works on a copy so the caller's array is left as it was. Reversing the whole array
            // swaps byte order for any width, whether 2, 4 or 8 bytes.
            byte[] littleEndian = new byte[bigEndian.Length];
            Array.Copy(bigEndian, 0, littleEndian, 0, bigEndian.Length);
            Array.Reverse(littleEndian, 0, littleEndian.Length);

            return littleEndian;
        }

        /// <summary>
        /// リトル・エンディアン（.NET）のバイト列をビッグ・エンディアン（Java）のバイト列に変換します。
        /// </summary>
        /// <param name="littleEndian">リトル・エンディアン（.NET）のバイト列</param>
        /// <returns>ビッグ・エンディアン（Java）のバイト列</returns>
        private byte[] convertToBigEndian(byte[] littleEndian)
        {
            // Reversal is its own inverse, so converting in either direction is the same
            // operation.
            return convertToLittleEndian(littleEndian);
        }
    }

    // ファイルのヘッダ情報。
    public class MeasuredDataHeader
    {
        private int offset; // オフセット
        private int checksum; // チェックサム
        private string productName; // 製品名
        private string formatVersion; // フォーマットバージョン ※何種類も出ないことを前提として、変数として持っておきます
        private string fileType; // ファイルタイプ [時間 or 周波数]

        public int Offset
        {
            get { return offset; }
        }

        public int Checksum
        {
            get { return checksum; }
        }

        public string ProductName
        {
            get { return productName; }
        }

        public string FormatVersion
        {
            get { return formatVersion; }
        }

        public string FileType
        {
            get { return fileType; }
        }

        /// <summary>
        /// Every header field is set only here and the class has no setters, so a header cannot
        /// change once built.
        /// </summary>
        public MeasuredDataHeader(int offset, int checksum, string productName, string formatVersion, string fileType)
        {
            this.offset = offset;
            this.checksum = checksum;
            this.productName = productName;
            this.formatVersion = formatVersion;
            this.fileType = fileType;
        }
    }

    // 測定条件。
    public class MeasuredDataParameter
    {
        private DateTime dataTime; // データの作成日時
        private string dataTitle; // データのタイトル
        private double oscAmplitude; // 発振器の振幅 [Vpeak]
        private double oscDcBias; // 発振器のDCバイアス [V]
        private short oscWave; // 発振器の波形 0:SIN 1:SQR 2:TRI
        private double sweepMaxFrequency; // 掃引の最大周波数 [Hz]
        private double sweepMinFrequency; // 掃引の最小周波数 [Hz]
        private string sweep; // 掃引の分解能（値と単位）
        private string integration; // 積分時間（値と単位）
        private string delay; // 遅延時間（値と単位）
        private short harmonicOrder; // 高調波解析の次数
        private short measurementMode; // 測定モード 0:CH1&CH2 1:CH1&OSC 2:OSC&CH2
        private int autoIntegration; // 自動積分 0:OFF 1:ON
        private int slowSweep; // スロースイープ 0:OFF 1:ON
        private int amplitudeCompression; // 振幅圧縮 0:OFF 1:ON

        /// <summary>
        /// Creation time is exposed through a method rather than a property; like every other
        /// field, it is set only by the constructor.
        /// </summary>
        public DateTime getDataTime()
        {
            return dataTime;
        }

        public string DataTitle
        {
            get { return dataTitle; }
        }

        public double OscAmplitude
        {
            get { return oscAmplitude; }
        }

        public double OscDcBias
        {
            get { return oscDcBias; }
        }

        public short OscWave
        {
            get { return oscWave; }
        }

        public double SweepMaxFrequency
        {
            get { return sweepMaxFrequency; }
        }

        public double SweepMinFrequency
        {
            get { return sweepMinFrequency; }
        }

        public string Sweep
        {
            get { return sweep; }
        }

        public string Integration
        {
            get { return integration; }
        }

        public string Delay
        {
            get { return delay; }
        }

        public short HarmonicOrder
        {
            get { return harmonicOrder; }
        }

        public short MeasurementMode
        {
            get { return measurementMode; }
        }

        public int AutoIntegration
        {
            get { return autoIntegration; }
        }

        public int SlowSweep
        {
            get { return slowSweep; }
        }

        public int AmplitudeCompression
        {
            get { return amplitudeCompression; }
        }

        /// <summary>
        /// Takes every condition in field order and stores the wave, mode and on/off codes exactly
        /// as given, with no range checks.
        /// </summary>
        public MeasuredDataParameter(DateTime dataTime, string dataTitle, double oscAmplitude, double oscDcBias, short oscWave,
            double sweepMaxFrequency, double sweepMinFrequency, string sweep, string integration, string delay,
            short harmonicOrder, short measurementMode, int autoIntegration, int slowSweep, int amplitudeCompression)
        {
            this.dataTime = dataTime;
            this.dataTitle = dataTitle;
            this.oscAmplitude = oscAmplitude;
            this.oscDcBias = oscDcBias;
            this.oscWave = oscWave;
            this.sweepMaxFrequency = sweepMaxFrequency;
            this.sweepMinFrequency = sweepMinFrequency;
            this.sweep = sweep;
            this.integration = integration;
            this.delay = delay;
            this.harmonicOrder = harmonicOrder;
            this.measurementMode = measurementMode;
            this.autoIntegration = autoIntegration;
            this.slowSweep = slowSweep;
            this.amplitudeCompression = amplitudeCompression;
        }
    }
}
