using System.Drawing;
using System.Windows.Forms;

namespace GraphLib
{
    /// <summary>
    /// カーソルの機能を定義します。
    /// </summary>
    public interface Cursor
    {
        /// <summary>
        /// 指定したGrpahicsオブジェクトにカーソルを描画します。
        /// </summary>
        /// <param name="g">描画先のGrpahicsオブジェクト</param>
        /// <param name="rect">描画先のGrpahicsオブジェクトの描画範囲</param>
        void draw(Graphics g, RectangleF rect);

        /// <summary>
        /// Cursor position, with one value for each vertical axis.
        /// </summary>
        float X { get; }
        float Y1 { get;}
        float Y2 { get;}
    }

    /// <summary>
    /// Cursor表示モードを示す値を指定します。
    /// </summary>
    public enum CursorMode
    {
        /// <summary>
        /// None turns off the cursor display.
        /// </summary>
        None = 0,
        Hair = 1,
        Data = 2
    }
}
