/*
 * Checks the axes that the graph settings dialog builds, taken through TestData.AxisSetOf: tick
 * values of linear and log scales, value text with SI prefixes, and the units chosen for each
 * axis. Every data set comes from TestData, which writes a big-endian file and reads it back
 * through DefaultMeasuredDataFactory. So these tests also rest on that file reader.
 */
using System;
using System.Collections.Generic;
using GraphLib;
using Xunit;

namespace GraphLib.Tests
{
    public class AxisTests
    {
        /// <summary>
        /// Enumerates the scale and keeps its values in the order yielded, so the tests can count
        /// ticks and index them.
        /// </summary>
        private static List<double> Ticks(Scale scale)
        {
            List<double> ticks = new List<double>();
            foreach (double tick in scale) { ticks.Add(tick); }
            return ticks;
        }

        [Fact]
        public void LinearAxisOnNarrowDataGivesFiniteTicksSnappedToItsStep()
        {
            // The gains run from 0.5 to 0.87, a span of only 0.37. The test expects a step of 0.03
            // and a first tick of 0.48, which lies just below the smallest gain.
            MeasuredData data = TestData.Operated(new double[] { 10, 100, 1000 }, new double[] { 0.5, 0.7, 0.87 }, new double[] { 0, -10, -20 });
            Axis gain = TestData.AxisSetOf(new AxisSetFGP(), data).Vertical1;

            double step = gain.Scale.Step;
            Assert.Equal(0.03, step, 10);
            List<double> ticks = Ticks(gain.Scale);
            Assert.InRange(ticks.Count, 2, 20);
            Assert.Equal(0.48, ticks[0], 9);
            // Each tick must be finite and a whole multiple of the step. For a multiple,
            // IEEERemainder returns about zero, checked here to 9 places.
            foreach (double tick in ticks)
            {
                Assert.False(double.IsNaN(tick) || double.IsInfinity(tick));
                Assert.Equal(0, Math.IEEERemainder(tick, step), 9);
            }
        }

        [Fact]
        public void LogTicksAreOneTwoFiveSevenTimesEachDecadeThinnedPastTwenty()
        {
            ScaleLog scale = new ScaleLog();
            // The expected ticks are 1, 2, 5 and 7 times each power of ten from 10 up to 10000.
            // That gives thirteen values, which run one decade past 1000.
            scale.setRange(1000, 10);
            double[] expected = { 10, 20, 50, 70, 100, 200, 500, 700, 1000, 2000, 5000, 7000, 10000 };
            List<double> ticks = Ticks(scale);
            Assert.Equal(expected.Length, ticks.Count);
            for (int i = 0; i < expected.Length; i++) { Assert.Equal(expected[i], ticks[i], 6); }

            // Over five decades the full 1, 2, 5, 7 pattern would give 5 × 4 + 1 = 21 ticks, more
            // than twenty. The expected list therefore keeps only 1 and 5 times each power of ten.
            scale.setRange(100000, 10);
            expected = new double[] { 10, 50, 100, 500, 1000, 5000, 10000, 50000, 100000, 500000, 1000000 };
            ticks = Ticks(scale);
            Assert.Equal(expected.Length, ticks.Count);
            for (int i = 0; i < expected.Length; i++) { Assert.Equal(expected[i], ticks[i], 6); }
        }

        [Fact]
        public void FormatValueUsesSiPrefixes()
        {
            MeasuredData data = TestData.Operated(new double[] { 10, 100 }, new double[] { 1, 1 }, new double[] { 0, 0 });
            Axis frequency = TestData.AxisSetOf(new AxisSetFGP(), data).Horizontal;

            // The expected strings follow the arithmetic of Utility.formatValueWithPrefix. For
            // 1500, floor(log10(1500) / 3) = 1, so the text is 1.5k. For 4.7e-6 it is floor(-5.33
            // / 3) = -2, giving µ. For -180 it is 0, so no prefix.
            Assert.Equal("1.5k", frequency.formatValue(1500));
            Assert.Equal("2m", frequency.formatValue(0.002));
            Assert.Equal("0", frequency.formatValue(0));
            Assert.Equal("-180", frequency.formatValue(-180));
            Assert.Equal("4.7µ", frequency.formatValue(4.7e-6));
            Assert.Equal("2.5G", frequency.formatValue(2.5e9));
        }

        [Fact]
        public void UnitsFollowTheAnalysisModeAndTheGainOrImpedanceChoice()
        {
            // The flag passed to getUnit picks gain (true) or impedance (false). On the Bode axes,
            // gain has no unit and impedance is Ω. Phase is deg, frequency is Hz, and gain in dB
            // is dB.
            MeasuredData raw = TestData.Raw(new double[] { 10, 100 }, new double[] { 2, 1 }, new double[] { 0, -45 }, new double[] { 1, 1 });
            AxisSet bode = TestData.AxisSetOf(new AxisSetFGP(), raw);
            Assert.Equal("", bode.Vertical1.getUnit(raw, true));
            Assert.Equal("Ω", bode.Vertical1.getUnit(raw, false));
            Assert.Equal("Hz", bode.Horizontal.getUnit(raw, false));
            Assert.Equal("deg", bode.Vertical2.getUnit(raw, true));
            Assert.Equal("dB", TestData.AxisSetOf(new AxisSetFGdBP(), raw).Vertical1.getUnit(raw, true));

            AxisSet coleCole = TestData.AxisSetOf(new AxisSetAminusB(), raw);
            Assert.Equal("Ω", coleCole.Horizontal.getUnit(raw, false));
            Assert.Equal("Ω", coleCole.Vertical1.getUnit(raw, false));
            Assert.Equal("", coleCole.Vertical1.getUnit(raw, true));

            // Operated data with a single point is expected to give the same gain and impedance
            // units as raw data.
            MeasuredData operated = TestData.Operated(new double[] { 10 }, new double[] { 1 }, new double[] { 0 });
            Assert.Equal("", bode.Vertical1.getUnit(operated, true));
            Assert.Equal("Ω", bode.Vertical1.getUnit(operated, false));
        }
    }
}
