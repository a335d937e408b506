using System;

namespace GraphLib
{
    /// <summary>
    /// プログレスイベントのイベントクラスです。
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        /// <summary>
        /// 状態（0～1）
        /// </summary>
        public readonly float degree;

        /// <summary>
        /// 状態文字列
        /// </summary>
        public readonly string status;
    
        /// <summary>
        /// パラメータ付きのコンストラクタです。
        /// </summary>
        /// <param name="status"></param>
        /// <param name="degree"></param>
        public ProgressEventArgs(string status, float degree)
        {
            // The value is stored as given; the 0 to 1 range is not checked here.
            this.degree = degree;
            this.status = status;
        }
    }
}
