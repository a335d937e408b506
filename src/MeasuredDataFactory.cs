namespace GraphLib
{
    /// <summary>
    /// 測定データインスタンスを作成する役割を持ちます。
    /// </summary>
    public interface MeasuredDataFactory
    {
        /// <summary>
        /// ProgressiveComandExecuterを取得または設定します。
        /// </summary>
        ProgressiveCommandExecuter Executer
        {
            // Set-only, so the factory can report progress while it builds data.
            set;
        }

        /// <summary>
        /// ファイルから測定データのインスタンスを生成します。
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <returns>ファイルの測定データ</returns>
        MeasuredData fromFile(string filename);

        /// <summary>
        /// 装置から測定データのインスタンスを生成します。
        /// </summary>
        /// <param name="device">装置</param>
        /// <param name="deviceInfo">装置の情報</param>
        /// <param name="dataNo">装置の何番の測定データか</param>
        /// <returns>装置の測定データ</returns>
        MeasuredData fromDevice(DeviceInterface device, DeviceSetting deviceInfo, int dataNo);
    }
}
