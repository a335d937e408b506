using System;
using System.IO;
using System.Text;
using GraphLib;

// libgdiplus draws text through pango, which is not thread-safe: the tests draw one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GraphLib.Tests
{
    /// <summary>
    /// Writes measurement data files as the analyser does (big-endian) and reads them back
    /// through the program's own factory; sets the simulated analyser up.
    /// </summary>
    public static class TestData
    {
        public const string UsbResource = "USB0::0x0D4A::0x000F::1234::INSTR";
        public const int GpibAddress = 5;

        static TestData()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            Environment.SetEnvironmentVariable("FRA_SIM_USB", UsbResource);
            Environment.SetEnvironmentVariable("FRA_SIM_GPIB", GpibAddress.ToString());
            Environment.SetEnvironmentVariable("FRA_SIM_IDN", "Simulated,FRA5022,1234,1.00");
            Environment.SetEnvironmentVariable("FRA_SIM_DATA", Path.Combine(dir, "lowpass-raw.dat") + Path.PathSeparator + Path.Combine(dir, "lowpass-operated.dat"));
        }

        /// <summary>
        /// Sets the simulated analyser's environment up (done once, by the static constructor).
        /// </summary>
        public static void Simulate()
        {
        }

        public static string SamplePath(string name)
        {
            Simulate();
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        public static MeasuredData Operated(double[] frequency, double[] gain, double[] phase)
        {
            return Read(Write("DATA", 1, frequency, gain, phase));
        }

        public static MeasuredData Raw(double[] frequency, double[] ch1Voltage, double[] ch1Phase, double[] ch2Voltage)
        {
            return Read(Write("DATA", 0, frequency, ch1Voltage, ch1Phase, ch2Voltage));
        }

        public static MeasuredData Read(byte[] file)
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, file);
                return new DefaultMeasuredDataFactory().fromFile(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// A file of the given type and data type whose points are the given columns; its
        /// parameters are fixed: made 2026-03-04 05:06, titled "Test data", 1.5 Vpeak, -0.25 V
        /// bias, TRI wave, 10 Hz to 100 kHz at 20 steps/decade, 0.2 s integration, 3 cycles
        /// delay, harmonic order 2, mode OSC&CH2, auto integration on, slow sweep off,
        /// amplitude compression on.
        /// </summary>
        public static byte[] Write(string fileType, short dataType, params double[][] columns)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            Int(w, 212);
            Int(w, 0);
            Chars(w, "TESTPRODUCT", 16);
            Chars(w, "2.10", 8);
            Chars(w, fileType, 8);
            Int(w, 0);
            Short(w, dataType, (short)columns[0].Length, 0, 2026, 3, 4, 5, 6);
            Chars(w, "Test data", 64);
            Double(w, 1.5, -0.25);
            Short(w, 2, 0);
            Double(w, 100000, 10);
            Short(w, 1, 0, 20, 0, 0, 0);
            Short(w, 1, 0);
            Double(w, 0.2);
            Short(w, 0, 0, 3, 0, 0, 0);
            Short(w, 2, 2);
            Int(w, 1);
            Int(w, 0);
            Int(w, 1);
            for (int i = 0; i < columns[0].Length; i++)
            {
                foreach (double[] column in columns)
                {
                    Double(w, column[i]);
                }
            }
            return stream.ToArray();
        }

        private static void Int(BinaryWriter w, int value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            w.Write(bytes);
        }

        private static void Short(BinaryWriter w, params int[] values)
        {
            foreach (int value in values)
            {
                byte[] bytes = BitConverter.GetBytes((short)value);
                Array.Reverse(bytes);
                w.Write(bytes);
            }
        }

        private static void Double(BinaryWriter w, params double[] values)
        {
            foreach (double value in values)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                w.Write(bytes);
            }
        }

        private static void Chars(BinaryWriter w, string text, int length)
        {
            w.Write(Encoding.ASCII.GetBytes(text.PadRight(length, '\0')));
        }

        /// <summary>
        /// The axes the graph settings dialog makes for the given graph kind, as for a new graph.
        /// </summary>
        public static AxisSet AxisSetOf(AxisSet kind, params MeasuredData[] data)
        {
            using (GraphSettingForm form = new GraphSettingForm(data, null, kind))
            {
                return form.AxisSet;
            }
        }
    }
}
