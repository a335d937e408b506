/*
 * A disposable device that takes string commands, answers with text or binary data, and can be
 * cleared or closed.
 */
using System.IO;

namespace GraphLib
{
    /// <summary>
    /// デバイスインタフェースです。
    /// </summary>
    public interface DeviceInterface : System.IDisposable
    {
        string ReadString(string str);
        MemoryStream ReadBinary(string str);
        void SendString(string str);
        void Close();
        void Clear();
    }
}
