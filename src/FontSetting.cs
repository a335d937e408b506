/*
 * Mutable pair of a font and a colour passed together to text drawing, as DataCursor does for its
 * frequency label.
 */
using System.Drawing;

namespace GraphLib
{
    public class FontSetting
    {
        private Font font;
        private Color color;
    
        public FontSetting(Font font, Color color)
        {
            this.font = font;            
            this.color = color;
        }

        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
    }
}
