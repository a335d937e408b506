using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace GraphLib
{
    /// <summary>
    /// Helpers for unit conversion, number formatting and small dialogs shared by the graph code.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// SI prefixes for the powers of ten from -12 to 9 in steps of three.
        /// </summary>
        private static readonly string[] prefixes = { "p", "n", "µ", "m", "", "k", "M", "G" };

        /// <summary>
        /// A printer page has about four times as many dots per millimetre as a screen.
        /// </summary>
        private const float printWidthScale = 4.0f;

        public static float pixelToMillimeter(Graphics g, float pixel)
        {
            return pixel * 25.4f / g.DpiX;
        }

        public static float millimeterToPixel(Graphics g, float millimeter)
        {
            return millimeter * g.DpiX / 25.4f;
        }

        public static int millimeterToPixel(Graphics g, int millimeter)
        {
            return (int)Math.Round(millimeter * g.DpiX / 25.4);
        }

        /// <summary>
        /// Rounds down, so 0.37 gives 0 and -0.43 gives -1.
        /// </summary>
        public static double truncate(double value)
        {
            return Math.Floor(value);
        }

        /// <summary>
        /// Scales the value by the SI prefix of its power of ten, e.g. ("0.#####", 1500) gives
        /// "1.5k" and ("0.###", 0.002) gives "2m".
        /// </summary>
        public static string formatValueWithPrefix(string format, double value)
        {
            int exponent = 0;
            if (value != 0 && !double.IsNaN(value) && !double.IsInfinity(value))
            {
                exponent = (int)Math.Floor(Math.Log10(Math.Abs(value)) / 3);
                exponent = Math.Max(-4, Math.Min(3, exponent));
            }
            double scaled = value / Math.Pow(1000, exponent);
            return scaled.ToString(format, CultureInfo.InvariantCulture) + prefixes[exponent + 4];
        }

        public static string toStringForCSV(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static double limit(double value, double max, double min)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        public static float distance(PointF a, PointF b)
        {
            float dx = a.X - b.X;
            float dy = a.Y - b.Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        public static void swap<T>(ref T a, ref T b)
        {
            T tmp = a;
            a = b;
            b = tmp;
        }

        public static int parseInt(string s, int fallback)
        {
            int value;
            return int.TryParse(s, out value) ? value : fallback;
        }

        /// <summary>
        /// Returns a new array with the item appended; the given array is left as it is.
        /// </summary>
        public static T[] concatArray<T>(T[] array, T item)
        {
            T[] ret = new T[array.Length + 1];
            array.CopyTo(ret, 0);
            ret[array.Length] = item;
            return ret;
        }

        /// <summary>
        /// Returns the colour picked, or the given colour when the dialog is cancelled.
        /// </summary>
        public static Color ColorSelectDialog(Color color)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = color;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.Color : color;
            }
        }

        public static void showErrorMessage(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Line width in pixels: as given on screen, scaled up for a printer.
        /// </summary>
        public static float getWidth(int width, bool isPrint)
        {
            return isPrint ? width * printWidthScale : width;
        }
    }
}
