using System;

namespace GraphLib
{
    /// <summary>
    /// 測定データの最小単位を定義するインタフェースです。
    /// </summary>
    public interface Data : IComparable<Data>
    {
        /// <summary>
        /// 周波数を取得します。
        /// </summary>
        double Frequency
        {
            get;
        }

        /// <summary>
        /// ゲインを取得します。
        /// </summary>
        double Gain
        {
            get;
        }

        /// <summary>
        /// 位相を取得します。
        /// </summary>
        double Phase
        {
            get;
        }
    }
}
