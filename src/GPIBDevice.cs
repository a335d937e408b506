using System;
using System.IO;
using NationalInstruments.NI4882;

namespace GraphLib
{
    /// <summary>
    /// GPIB（General Purpose Interface Bus）デバイスを表します。
    /// </summary>
    public class GPIBDevice : DeviceInterface, IDisposable
    {
        private LangInt langInt;
        private GpibConstants gpibConstants;
        private int device;
        private int boardIndex;
        private int primaryAddressOfDevice;
        private int secondaryAddressOfDevice;
        private int enableEndMessage;
        private int disableEosMode;

        public LangInt LangInt
        {
            get { return langInt; }
        }
        public GpibConstants GpibContants
        {
            get { return gpibConstants; }
        }
        public int Device
        {
            get { return device; }
        }
        public int BoardIndex
        {
            get { return boardIndex; }
        }
        public int PrimaeryAddressOfDevice
        {
            get { return primaryAddressOfDevice; }
        }
        public int SecondaryAddressOfDevice
        {
            get { return secondaryAddressOfDevice; }
        }
        public int EnableEndMessage
        {
            get { return enableEndMessage; }
        }
        public int DisableEosMode
        {
            get { return disableEosMode; }
        }

        /// <summary>
        /// GPIBDeviceのインスタンスを初期化します。
        /// </summary>
        /// <param name="langInt">NationalInstruments.NI4882.LangIntのインスタンス</param>
        /// <param name="device">device</param>
        /// <param name="boardIndex">GPIBボードのインデックス</param>
        /// <param name="primaryAddressOfDevice">デバイスのGPIBアドレス</param>
        /// <param name="secondaryAddressOfDevice">デバイスのGPIB セカンダリアドレス</param>
        /// <param name="enableEndMessage">EOIモード。行末文字を送る場合は1</param>
        /// <param name="disableEosMode">EOSモード。バスの行末文字送信を禁止する場合は0</param>
        private GPIBDevice(LangInt langInt, int device, int boardIndex, int primaryAddressOfDevice,
            int secondaryAddressOfDevice, int enableEndMessage, int disableEosMode)
        {
            this.langInt = langInt;
            this.gpibConstants = new GpibConstants();
            this.device = device;
            this.boardIndex = boardIndex;
            this.primaryAddressOfDevice = primaryAddressOfDevice;
            this.secondaryAddressOfDevice = secondaryAddressOfDevice;
            this.enableEndMessage = enableEndMessage;
            this.disableEosMode = disableEosMode;
        }

        /// <summary>
        /// デバイスから文字列を読み取ります。
        /// </summary>
        /// <param name="str">デバイスに送る文字列</param>
        /// <returns>デバイスから読み取った文字列</returns>
        public string ReadString(string str)
        {
            // The reply is read as bytes and decoded as ASCII, with CRLF turned into LF.
            MemoryStream stream = this.ReadBinary(str);
            byte[] buf = stream.ToArray();
            string str2 = System.Text.Encoding.ASCII.GetString(buf);
            return str2.Replace("\r\n", "\n");
        }

        /// <summary>
        /// デバイスからバイナリを読み取ります。
        /// </summary>
        /// <param name="str">デバイスに送る文字列</param>
        /// <returns>デバイスから読み取ったバイナリ</returns>
        public MemoryStream ReadBinary(string str)
        {
            this.SendString(str);
            MemoryStream stream = new MemoryStream();
            // Data is read in 1024 byte blocks, and only the count reported in ibcntl is written
            // from each block, until END, or ERR when a read times out with no reply.
            byte[] buf = new byte[1024];
            int sta;
            do
            {
                System.Threading.Thread.Sleep(10);
                sta = this.langInt.ibrd(device, buf, buf.Length);
                stream.Write(buf, 0, langInt.ibcntl);
            } while ((sta & 8192) == 0 && (sta & gpibConstants.ERR) == 0);
            // The position is reset so callers read from the start of the stream.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// デバイスに文字列を送信します。
        /// </summary>
        /// <param name="str">デバイスに送る文字列</param>
        public void SendString(string str)
        {
            this.langInt.ibwrt(this.device, str);
            // The status is checked after a 100 ms pause, and a set ERR bit throws.
            System.Threading.Thread.Sleep(100);
            if ((this.langInt.ibsta & this.gpibConstants.ERR) != 0)
            {
                throw new Exception("Unable to write to device");
            }
        }

        /// <summary>
        /// デバイスを閉じます。
        /// </summary>
        public void Close()
        {
            if (langInt != null)
            {
                // The device and the board are both taken offline before the LangInt is disposed.
                langInt.ibonl(device, 0);
                langInt.ibonl(boardIndex, 0);
                langInt.Dispose();
            }
        }

        /// <summary>
        /// デバイスをクリアします。
        /// </summary>
        public void Clear()
        {
            this.langInt.ibclr(device);
        }

        /// <summary>
        /// デバイスを閉じてリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }

        /// <summary>
        /// デバイスを開きます。
        /// </summary>
        /// <param name="boardIndex">GPIBボードのインデックス</param>
        /// <param name="primaryAddressOfDevice">デバイスのGPIBアドレス</param>
        /// <param name="secondaryAddressOfDevice">デバイスのGPIB セカンダリアドレス</param>
        /// <param name="enableEndMessage">EOIモード。行末文字を送る場合は1</param>
        /// <param name="disableEosMode">EOSモード。バスの行末文字送信を禁止する場合は0</param>
        /// <returns></returns>
        public static GPIBDevice Open(int boardIndex, int primaryAddressOfDevice, int secondaryAddressOfDevice,
            int enableEndMessage, int disableEosMode)
        {
            LangInt li = new LangInt();
            GpibConstants constant = new GpibConstants();
            // The device is opened with a 10 s timeout and cleared straight away; a failure at
            // either step releases what was opened and throws.
            int deviceRef = li.ibdev(boardIndex, primaryAddressOfDevice, secondaryAddressOfDevice,
                constant.T10s, enableEndMessage, disableEosMode);
            if ((li.ibsta & constant.ERR) != 0)
            {
                li.Dispose();
                throw new Exception("Unable to open board.");
            }
            li.ibclr(deviceRef);
            if ((li.ibsta & constant.ERR) != 0)
            {
                li.ibonl(deviceRef, 0);
                li.Dispose();
                throw new Exception("Unable to clear device.");
            }
            return new GPIBDevice(li, deviceRef, boardIndex, primaryAddressOfDevice, secondaryAddressOfDevice,
                enableEndMessage, disableEosMode);
        }

        /// <summary>
        /// デバイスを開きます。
        /// </summary>
        /// <param name="address">デバイスのGPIBアドレス</param>
        /// <returns></returns>
        public static GPIBDevice Open(int address)
        {
            // Board 0, no secondary address, EOI on and EOS off.
            return Open(0, address, 0, 1, 0);
        }

        /// <summary>
        /// 指定したアドレスのデバイス名を取得します。
        /// </summary>
        /// <param name="address">アドレス</param>
        /// <returns>デバイス名</returns>
        public static string GetDeviceName(int address)
        {
            string name;
            try
            {
                // The device opened here is closed before this method returns.
                using (GPIBDevice dev = GPIBDevice.Open(address))
                {
                    // The name is the second comma-separated field of the *IDN? reply; any
                    // failure, including a reply with no comma, gives an empty string.
                    string str = dev.ReadString("*IDN?");
                    string[] strs = str.Split(',');
                    name = strs[1];
                }
            }
            catch (System.Exception)
            {
                name = "";
            }
            return name;
        }
    }
}
