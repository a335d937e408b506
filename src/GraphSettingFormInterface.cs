using System.Windows.Forms;

namespace GraphLib
{
    /// <summary>
    /// グラフ設定フォームインタフェースです。
    /// </summary>
    public interface GraphSettingFormInterface
    {
        /// <summary>
        /// 軸を取得します。
        /// </summary>
        AxisSet AxisSet
        {
            get;
        }

        /// <summary>
        /// 測定データを取得します。
        /// </summary>
        MeasuredData[] Data
        {
            get;
        }

        /// <summary>
        /// グラフ設定を取得します。
        /// </summary>
        GraphSetting GraphSetting
        {
            get;
        }

        /// <summary>
        /// フォームを表示します
        /// </summary>
        /// <returns>フォームの開き方を表すDialogResult値の1つ</returns>
        DialogResult ShowDialog();
    }
}
