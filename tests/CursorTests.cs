/*
 * Drives the data cursor on a real GraphForm in two ways. One test drags the cursor to points on
 * screen. The other sends key-down messages that switch the active data and move its cursor, then
 * reads the result from the status strip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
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
                // The graph is drawn once and the bitmap thrown away at once. Only the drawing is
                // needed before screen positions and cursors are used.
                graph.getBitmap().Dispose();
                DataCursor cursor = new DataCursor(graph.ActiveData, settings.GraphSetting.TitleFont);
                DataCursorDragger dragger = new DataCursorDragger();
                dragger.dragStart(cursor, 0, 0);

                // TransformedPoints(0, 0)[20] is where point 20 lies on screen. Moving the pointer
                // there must set the index to 20, and moving back to point 3 must give 3, so the
                // drag follows in both directions.
                dragger.moveTo(graph.ActiveData.TransformedPoints(0, 0)[20]);
                Assert.Equal(20, cursor.Index);
                dragger.moveTo(graph.ActiveData.TransformedPoints(0, 0)[3]);
                Assert.Equal(3, cursor.Index);
            }
        }

        [Fact]
        public void KeysMoveTheCursorOfTheActiveDataAndPassWithoutOne()
        {
            MeasuredData first = TestData.Operated(new double[] { 10, 20, 30 }, new double[] { 1, 2, 3 }, new double[] { 0, -10, -20 });
            MeasuredData second = TestData.Operated(new double[] { 100, 200, 300 }, new double[] { 4, 5, 6 }, new double[] { -30, -40, -50 });
            using (GraphSettingForm settings = new GraphSettingForm(new MeasuredData[] { first, second }, null, new AxisSetFGP()))
            using (GraphForm graph = new GraphForm(settings.Data, settings.GraphSetting, settings.AxisSet, CursorMode.Data))
            {
                graph.getBitmap().Dispose();
                // 0x100 is the Windows key-down message. Tab is expected to move the active data
                // from the first set to the second. Right then moves the cursor to the second
                // point, with frequency 200 and gain 5.
                Message tab = Message.Create(graph.Handle, 0x100, (IntPtr)(int)Keys.Tab, (IntPtr)1);
                Message right = Message.Create(graph.Handle, 0x100, (IntPtr)(int)Keys.Right, (IntPtr)1);
                Assert.True(graph.PreProcessMessage(ref tab));
                Assert.Same(second, graph.ActiveData.MeasuredData);
                Assert.True(graph.PreProcessMessage(ref right));
                StatusStrip status = (StatusStrip)graph.Controls.Find("statusStrip", true)[0];
                Assert.Equal("200Hz", status.Items[0].Text);
                Assert.Equal("5", status.Items[1].Text);

                // With no active data, a Right key must pass without throwing.
                graph.ActiveData = null;
                Assert.Null(Record.Exception(() => graph.PreProcessMessage(ref right)));
            }
        }
    }
}
