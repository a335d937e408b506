using System.Drawing;
using GraphLib;
using Xunit;

namespace GraphLib.Tests
{
    public class CursorTests
    {
        [Fact]
        public void DraggedDataCursorFollowsThePointerOnShortData()
        {
            MeasuredData data = new DefaultMeasuredDataFactory().fromFile(TestData.SamplePath("lowpass-operated.dat"));
            using (GraphSettingForm settings = new GraphSettingForm(new MeasuredData[] { data }, null, new AxisSetFGP()))
            using (GraphForm graph = new GraphForm(settings.Data, settings.GraphSetting, settings.AxisSet, CursorMode.Data))
            {
                graph.getBitmap().Dispose();
                DataCursor cursor = new DataCursor(graph.ActiveData, settings.GraphSetting.TitleFont);
                DataCursorDragger dragger = new DataCursorDragger();
                dragger.dragStart(cursor, 0, 0);

                dragger.moveTo(graph.ActiveData.TransformedPoints(0, 0)[20]);
                Assert.Equal(20, cursor.Index);
                dragger.moveTo(graph.ActiveData.TransformedPoints(0, 0)[3]);
                Assert.Equal(3, cursor.Index);
            }
        }
    }
}
