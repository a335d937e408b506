namespace GraphLib
{
    // 進捗状況を表すデリゲート
    public delegate void ProgressEventHandler(System.Object sender, ProgressEventArgs e);

    /// <summary>
    /// 「コマンド実行中に、進捗免状に関する処理を行うことが出来る」コマンド実行管理インタフェース
    /// </summary>
    public interface ProgressiveCommandExecuter
    {
        /// <summary>
        /// 「コマンド実行中に、進捗免状に関する処理を行うことが出来る」コマンドを実行し、その結果を返します。
        /// </summary>
        /// <typeparam name="T">戻り値の型</typeparam>
        /// <param name="command">コマンド</param>
        /// <returns>コマンドの実行結果</returns>
        T executeProgrssiveCommand<T>(ProgressiveCommand<T> command);
    }
}
