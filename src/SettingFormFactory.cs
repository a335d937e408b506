using System.Windows.Forms;

namespace GraphLib
{
    /// <summary>
    /// 各種フォームを作成するファクトリです。
    /// </summary>
    public interface SettingFormFactory
    {
        /// <summary>
        /// グラフ設定フォームを作成します。
        /// </summary>
        /// <param name="data">データ</param>
        /// <returns>メモリ上に生成されたグラフ設定フォーム</returns>
        GraphSettingFormInterface createGraphSettingForm(MeasuredData data);

        /// <summary>
        /// グラフ設定フォームを作成します。
        /// </summary>
        /// <param name="data">データ</param>
        /// <returns>メモリ上に生成されたグラフ設定フォーム</returns>
        GraphSettingFormInterface createGraphSettingForm(MeasuredData[] data, GraphSetting setting, AxisSet axisSet);

        /// <summary>
        /// コネクション設定フォームを作成します。
        /// </summary>
        /// <param name="deviceFactory">DeviceFactoryの参照</param>
        /// <returns></returns>
        Form createConnectionSettingForm(DeviceFactory deviceFactory);
    }
}
