using System;
using System.IO;

namespace GraphLib
{
    /// <summary>
    /// Reads big-endian files by reading each value little-endian and then reversing its bytes,
    /// which assumes the platform is little-endian.
    /// </summary>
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
            // The base reader has already taken 8 bytes in little-endian order; reversing them
            // gives the big-endian value.
            double d = base.ReadDouble();
            byte[] bytes = BitConverter.GetBytes(d);
            byte[] littleEndian = convertToLittleEndian(bytes);
            double d2 = BitConverter.ToDouble(littleEndian, 0);

            return d2;
        }

        /// <summary>
        /// ストリームから32ビット数値を読み取り、ストリームの位置を32ビット進めます。
        /// </summary>
        /// <returns>
        /// ストリームから読み込まれた32ビットの数値。
        /// </returns>
        public float ReadFloat()
        {
            float f = base.ReadSingle();
            byte[] bytes = BitConverter.GetBytes(f);
            byte[] littleEndian = convertToLittleEndian(bytes);
            float f2 = BitConverter.ToSingle(littleEndian, 0);

            return f2;
        }

        /// <summary>
        /// ストリームから32ビット数値を読み取り、ストリームの位置を32ビット進めます。
        /// </summary>
        /// <returns>
        /// ストリームから読み込まれた32ビットの数値。
        /// </returns>
        public int ReadLong()
        {
            int i = base.ReadInt32();
            byte[] bytes = BitConverter.GetBytes(i);
            byte[] littleEndian = convertToLittleEndian(bytes);
            int i2 = BitConverter.ToInt32(littleEndian, 0);

            return i2;
        }

        /// <summary>
        /// ストリームから16ビット数値を読み取り、ストリームの位置を16ビット進めます。
        /// </summary>
        /// <returns>
        /// ストリームから読み込まれた16ビットの数値。
        /// </returns>
        public short ReadShort()
        {
            short s = base.ReadInt16();
            byte[] bytes = BitConverter.GetBytes(s);
            byte[] littleEndian = convertToLittleEndian(bytes);
            short s2 = BitConverter.ToInt16(littleEndian, 0);

            return s2;
        }

        /// <summary>
        /// Reads length values, 2 bytes each; if the stream ends early, the base reader throws.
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
            byte[] leatleEndian = new byte[bigEndian.Length];
            Array.Copy(bigEndian, 0, leatleEndian, 0, bigEndian.Length);
            Array.Reverse(leatleEndian, 0, leatleEndian.Length);

            return leatleEndian;
        }

        /// <summary>
        /// リトル・エンディアン（.NET）のバイト列をビッグ・エンディアン（Java）のバイト列に変換します。
        /// </summary>
        /// <param name="littleEndian">リトル・エンディアン（.NET）のバイト列</param>
        /// <returns>ビッグ・エンディアン（Java）のバイト列</returns>
        private byte[] convertToBigEndian(byte[] littleEndian)
        {
            // Reversing bytes is its own inverse, so the same routine serves in both directions.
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

        public MeasuredDataHeader(int offset, int checksum, string productName, string formatVersion, string fileType)
        {
            this.offset = offset;
            this.checksum = checksum;
            this.productName = productName;
            this.formatVersion = formatVersion;
            this.fileType = fileType;
        }
    }
}
