using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Ivi.Visa.Interop;

namespace GraphLib {
  /// <summary>
  /// VISA ドライバを使用してデバイスと通信する
  /// </summary>
  public class VisaDevice : DeviceInterface, IDisposable {
    private IMessage message;
    private string resourceName;

    /// <summary>
    /// リソース名
    /// </summary>
    public string ResourceName { get { return resourceName; } }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="message">Ivi.Visa.Interop.IMessage</param>
    /// <param name="resourceName">リソース名</param>
    private VisaDevice(IMessage message, string resourceName) {
      this.message = message;
      this.resourceName = resourceName;
    }

    /// <summary>
    /// デバイスから文字データを取得
    /// </summary>
    /// <param name="str">送信する文字列</param>
    /// <returns>受信データ</returns>
    public string ReadString(string str) {
      // Sends the query, then reads in 64-byte chunks while LastStatus is nonzero, i.e. until a
      // read reports completion with status 0.
      message.WriteString(str);
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      try {
        do {
          sb.Append(message.ReadString(64));
        } while (message.LastStatus != 0);
      } catch (Exception) { }
      return sb.ToString();
    }

    /// <summary>
    /// デバイスからバイナリデータを取得
    /// </summary>
    /// <param name="str">送信する文字列</param>
    /// <returns>受信データを保持したSteram</returns>
    public MemoryStream ReadBinary(string str) {
      message.WriteString(str);
      MemoryStream ms = new MemoryStream();
      System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
      try {
        do {
          bw.Write(message.Read(64));
        } while (message.LastStatus != 0);
      } catch (Exception ex) {
        // A time-out or I/O error cuts the data short, so it fails the read.
        throw new IOException("Failed to read from device.", ex);
      }
      // Rewound so the caller can read from the start. The BinaryWriter is left open because
      // disposing it would close the stream.
      ms.Position = 0;
      return ms;
    }

    /// <summary>
    /// デバイスに文字列を送信
    /// 応答が帰ってこないはずのコマンドを送るときなどに
    /// </summary>
    /// <param name="str">送信する文字列</param>
    public void SendString(string str) {
      message.WriteString(str);
    }

    /// <summary>
    /// 応答締め切り時間の設定
    /// </summary>
    /// <param name="milliseconds">応答締め切り時間（ミリ秒）</param>
    public void SetTimeout(int milliseconds) {
      // The VISA timeout value is in milliseconds.
      message.SetAttribute( AttributeConstants.VI_ATTR_TMO_VALUE , milliseconds);
    }

    /// <summary>
    /// デバイスを閉じる
    /// </summary>
    public void Close() {
      message.Close();
    }

    /// <summary>
    /// デバイスをクリアする
    /// </summary>
    public void Clear() {
      message.Clear();
    }

    /// <summary>
    /// デバイスを閉じる
    /// Dispose()
    /// </summary>
    public void Dispose() {
      Close();
    }

    /// <summary>
    /// Visa デバイスを開く
    /// </summary>
    /// <param name="resourceName">リソース名</param>
    /// <returns>Visa デバイス</returns>
    public static VisaDevice Open(string resourceName) {
      // Opens without a lock and with a zero open timeout. The 30000 ms I/O timeout is applied
      // afterwards, and the device is cleared before first use.
      IResourceManager rm = new ResourceManagerClass();
      IMessage message = (IMessage)rm.Open(resourceName, AccessMode.NO_LOCK, 0, "");
      try {
        message.SetAttribute(AttributeConstants.VI_ATTR_TMO_VALUE, 30000); //応答締め切り　30秒デフォルト
        message.Clear();
      } catch (Exception) {
        // The session is closed again when the device cannot be set up.
        message.Close();
        throw;
      }
      return new VisaDevice(message, resourceName);
    }

    /// <summary>
    /// メッセージベースGPIBデバイスを検索する
    /// </summary>
    /// <param name="search">検索文字列（例："USB?*INSTR"）</param>
    /// <returns>発見したデバイス</returns>
    public static List<string> Enum(string search) {
      try {
        IResourceManager rm = new ResourceManagerClass();
        String[] resources = rm.FindRsrc(search);
        List<string> res = new List<string>();
        foreach (string s in resources) {  res.Add(s); }
        return res;
      } catch (Exception) { return new List<string>(); }
    }
  }
}
