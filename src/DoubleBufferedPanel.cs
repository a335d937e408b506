using System.Windows.Forms;

namespace DoubleBufferedPanel
{
    /// <summary>
    /// A Panel painted through an off-screen buffer, so a graph redrawn on every mouse move does
    /// not flicker.
    /// </summary>
    public class DoubleBufferedPanel : Panel
    {
        public DoubleBufferedPanel()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }
    }
}
