/*
 * Holds the first four fields of a "::"-separated resource name as strings, and Parse builds an
 * instance from such a name.
 */
using System;

namespace GraphLib
{
    /// <summary>
    /// UsbTmcDevice のリソース名を解析するインスタンス
    /// </summary>
    public class UsbTmcDevice
    {
        private string port;
        /// <summary>
        /// ポート番号です。
        /// </summary>
        public string Port
        {
            get { return port; }
            set { port = value; }
        }
        private string vender;
        /// <summary>
        /// ベンダーIDです。
        /// </summary>
        public string Vender
        {
            get { return vender; }
            set { vender = value; }
        }
        private string product;
        /// <summary>
        /// プロダクトIDです。
        /// </summary>
        public string Product
        {
            get { return product; }
            set { product = value; }
        }
        private string serial;
        /// <summary>
        /// シリアルです。
        /// </summary>
        public string Serial
        {
            get { return serial; }
            set { serial = value; }
        }

        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        public UsbTmcDevice()
            : this("", "", "", "")
        {
        }

        /// <summary>
        /// ４つのパラメータで初期化する場合のコンストラクタです。
        /// </summary>
        /// <param name="port"></param>
        /// <param name="vender"></param>
        /// <param name="product"></param>
        /// <param name="serial"></param>
        public UsbTmcDevice(string port, string vender, string product, string serial)
        {
            // The default constructor passes four empty strings through here.
            this.port = port;
            this.vender = vender;
            this.product = product;
            this.serial = serial;
        }

        /// <summary>
        /// 文字列から、ベンダーID、プロダクトIDに分割して返します。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static UsbTmcDevice Parse(string str)
        {
            try
            {
                // Fields are taken by position: "USB0::0x1111::0x2222::S1::INSTR" gives port
                // "USB0", vender "0x1111", product "0x2222" and serial "S1", and any later parts
                // are dropped. Fewer than four parts or a null string throws inside the try and
                // falls through to the all-empty instance, so Parse returns an object in both
                // cases.
                string[] s = System.Text.RegularExpressions.Regex.Split(str, "::");
                return new UsbTmcDevice(s[0], s[1], s[2], s[3]);
            }
            catch (Exception)
            {
            }
            return new UsbTmcDevice();
        }
    }
}
