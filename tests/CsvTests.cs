/*
 * Builds a graph from the sample file with a frequency, gain-in-dB and phase axis set. It writes
 * the active data as CSV to memory, then checks the header and each value line against the source
 * points.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using GraphLib;
using Xunit;

namespace GraphLib.Tests
{
    public class CsvTests
    {
        [Fact]
        public void SavedCsvHasTheGraphTypesHeaderAndTheDisplayedValues()
        {
            MeasuredData data = new DefaultMeasuredDataFactory().fromFile(TestData.SamplePath("lowpass-operated.dat"));
            string csv;
            using (GraphSettingForm settings = new GraphSettingForm(new MeasuredData[] { data }, null, new AxisSetFGdBP()))
            using (GraphForm graph = new GraphForm(settings.Data, settings.GraphSetting, settings.AxisSet, CursorMode.None))
            {
                MemoryStream stream = new MemoryStream();
                graph.ActiveData.writeToStream(stream, graph.ActiveData.AxisSet);
                csv = Encoding.UTF8.GetString(stream.ToArray());
            }

            // After Trim, a split on Environment.NewLine must give one header line plus one line
            // per point, with no empty line at the end.
            string[] lines = csv.Trim().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal("F,GdB,P", lines[0]);
            Assert.Equal(data.Contents[0].Count + 1, lines.Length);
            for (int i = 0; i < data.Contents[0].Count; i++)
            {
                Data point = data.Contents[0][i];
                string[] values = lines[i + 1].Split(',');
                Assert.Equal(3, values.Length);
                // Frequency and phase are compared exactly, so their text must parse back to the
                // same double. The gain column is 20·log10 of the gain, so a gain of 0.1 gives
                // -20, checked to 9 places.
                Assert.Equal(point.Frequency, double.Parse(values[0], CultureInfo.InvariantCulture));
                Assert.Equal(20 * Math.Log10(point.Gain), double.Parse(values[1], CultureInfo.InvariantCulture), 9);
                Assert.Equal(point.Phase, double.Parse(values[2], CultureInfo.InvariantCulture));
            }
        }
    }
}
