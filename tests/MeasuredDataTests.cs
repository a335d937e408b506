/*
 * Checks how a raw trace derives gain and phase from its channel columns. Also checks that a
 * content collection counts the points of its longest trace.
 */
using System;
using GraphLib;
using Xunit;

namespace GraphLib.Tests
{
    public class MeasuredDataTests
    {
        [Fact]
        public void RawTraceYieldsTheChannelRatioThroughItsAnalysisMode()
        {
            // The gain is channel 1 over channel 2: 2 / 0.5 = 4 and 0.5 / 0.25 = 2. The phase of
            // -60 is channel 1's column as written, since the file has no channel 2 phase.
            MeasuredData raw = TestData.Raw(new double[] { 10, 100 }, new double[] { 2, 0.5 }, new double[] { -10, -60 }, new double[] { 0.5, 0.25 });
            MeasuredDataContent trace = raw.Contents[0];

            Assert.True(trace.IsRawData);
            Assert.Equal("Ch1/Ch2", trace.Analysis.ToString());
            Assert.Equal(100, trace[1].Frequency);
            Assert.Equal(4, trace[0].Gain, 12);
            Assert.Equal(2, trace[1].Gain, 12);
            Assert.Equal(-60, trace[1].Phase);
        }

        [Fact]
        public void DataCountIsThatOfTheLongestTrace()
        {
            MeasuredDataContentCollection contents = new MeasuredDataContentCollection();
            // An empty collection counts 0. Traces of 2, 3 and 1 points count 3, the longest, not
            // the sum of 6.
            Assert.Equal(0, contents.GetDataCount());
            contents.Add(TestData.Operated(new double[] { 10, 20 }, new double[] { 1, 1 }, new double[] { 0, 0 }).Contents[0]);
            contents.Add(TestData.Operated(new double[] { 10, 20, 30 }, new double[] { 1, 1, 1 }, new double[] { 0, 0, 0 }).Contents[0]);
            contents.Add(TestData.Operated(new double[] { 10 }, new double[] { 1 }, new double[] { 0 }).Contents[0]);
            Assert.Equal(3, contents.GetDataCount());
        }
    }
}
