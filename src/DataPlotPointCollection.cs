/*
 * Plain list of jagged PointF arrays that adds nothing to List.
 */
using System.Collections.Generic;
using System.Drawing;

namespace GraphLib
{
    public class DataPlotPointCollection : List<PointF[][]>
    {
        public DataPlotPointCollection()
        {
        }
    }

}
