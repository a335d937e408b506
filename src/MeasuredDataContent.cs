using System;
using System.Collections;
using System.Collections.Generic;

namespace GraphLib
{
    /// <summary>
    /// One trace of measured data. A raw trace keeps the two channels' readings and yields them
    /// through its analysis mode; an operated trace keeps gain and phase and has no analysis mode.
    /// </summary>
    public class MeasuredDataContent : IEnumerable<Data>
    {
        /// <summary>
        /// One raw two-channel sample; the phase is that of CH1 against CH2, in degrees.
        /// </summary>
        public class RawData
        {
            private double frequency;
            private double ch1Voltage;
            private double ch1Phase;
            private double ch2Voltage;

            public double Frequency { get { return frequency; } }
            public double Ch1Voltage { get { return ch1Voltage; } }
            public double Ch1Phase { get { return ch1Phase; } }
            public double Ch2Voltage { get { return ch2Voltage; } }

            public RawData(double frequency, double ch1Voltage, double ch1Phase, double ch2Voltage)
            {
                this.frequency = frequency;
                this.ch1Voltage = ch1Voltage;
                this.ch1Phase = ch1Phase;
                this.ch2Voltage = ch2Voltage;
            }
        }

        /// <summary>
        /// Frequency, gain and phase (degrees); ordered by frequency.
        /// </summary>
        public class OperatedData : Data
        {
            private double frequency;
            private double gain;
            private double phase;

            public double Frequency { get { return frequency; } }
            public double Gain { get { return gain; } }
            public double Phase { get { return phase; } }

            public OperatedData(double frequency, double gain, double phase)
            {
                this.frequency = frequency;
                this.gain = gain;
                this.phase = phase;
            }

            public int CompareTo(Data other)
            {
                return frequency.CompareTo(other.Frequency);
            }
        }

        private RawData[] rawData;
        private OperatedData[] operatedData;
        private AnalysisMode analysis;

        public MeasuredDataContent(RawData[] rawData, AnalysisMode analysis)
        {
            this.rawData = rawData;
            this.analysis = analysis;
        }

        public MeasuredDataContent(OperatedData[] operatedData)
        {
            this.operatedData = operatedData;
            this.analysis = null;
        }

        public bool IsRawData
        {
            get { return rawData != null; }
        }

        public AnalysisMode Analysis
        {
            get { return analysis; }
            set { analysis = value; }
        }

        public int Count
        {
            get { return IsRawData ? rawData.Length : operatedData.Length; }
        }

        public Data this[int index]
        {
            get
            {
                if (IsRawData)
                {
                    return analysis.operate(rawData[index]);
                }
                return operatedData[index];
            }
        }

        public IEnumerator<Data> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class MeasuredDataContentCollection : List<MeasuredDataContent>
    {
        /// <summary>
        /// The largest Count of the traces, 0 when there are none.
        /// </summary>
        public int GetDataCount()
        {
            int count = 0;
            foreach (MeasuredDataContent content in this)
            {
                count = Math.Max(count, content.Count);
            }
            return count;
        }
    }
}
