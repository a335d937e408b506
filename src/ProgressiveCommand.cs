using System;

namespace GraphLib {
  /// <summary>
  /// コマンド
  /// (進捗状態の取得が可能)
  /// </summary>
  public abstract class ProgressiveCommand<T> : Command<T> {
    
    private ProgressEventHandler progress = null; //!< 進捗状態を通知するイベントハンドラ

    /// <summary>
    /// 進捗状態を通知するイベント
    /// </summary>
    public event ProgressEventHandler Progress {
      // Lock-free subscribe. It retries Combine plus CompareExchange until no other thread swapped
      // the delegate in between.
      add {
        ProgressEventHandler current = progress;
        ProgressEventHandler handler;
        do {
          handler = current;
          ProgressEventHandler newEventHandler = (ProgressEventHandler)Delegate.Combine(handler, value);
          current = System.Threading.Interlocked.CompareExchange(ref progress, newEventHandler, handler);
        } while (current != handler);
      }
      // Same retry loop as add, using Delegate.Remove. Removing a handler that is not subscribed
      // leaves the list unchanged.
      remove {
        ProgressEventHandler current = progress;
        ProgressEventHandler handler;
        do {
          handler = current;
          ProgressEventHandler newEventHandler = (ProgressEventHandler)Delegate.Remove(handler, value);
          current = System.Threading.Interlocked.CompareExchange(ref progress, newEventHandler, handler);
        } while (current != handler);
      }
    }

    /// <summary>
    /// 進捗状態を通知する
    /// </summary>
    /// <param name="status">ステータスメッセージ</param>
    /// <param name="degree">完了ステップの割合</param>
    protected void notify(string status, float degree) {
      // Pumps the Windows Forms message queue on every notification so the UI stays responsive
      // during a long execute() on the UI thread. This also lets UI events re-enter during the
      // command.
      System.Windows.Forms.Application.DoEvents();
      // The field is read once, so a handler removed on another thread cannot leave it null
      // between the check and the call.
      ProgressEventHandler handler = progress;
      if (handler != null) { handler(this, new ProgressEventArgs(status, degree)); }
    }

    public abstract T execute();
  }
}
