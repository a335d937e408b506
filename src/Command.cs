using System.Collections;

namespace GraphLib
{
    /// <summary>
    /// コマンドインタフェースです。
    /// </summary>
    public interface Command
    {
        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <returns>コマンドを実行した結果が格納されたIDictionary</returns>
        Hashtable execute();
    }

    /// <summary>
    /// 結果が戻り値で返されるコマンドインタフェースです。
    /// </summary>
    /// <typeparam name="T">戻り値の型</typeparam>
    public interface Command<T>
    {
        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <returns>コマンドを実行した結果</returns>
        T execute();
    }
}
