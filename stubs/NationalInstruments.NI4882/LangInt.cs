// Stand-in for the NI-488.2 library (NationalInstruments.NI4882), with only the members that
// GraphLib calls. Board 0 has one device, the simulated analyser at FRA_SIM_GPIB
// (../SimulatedAnalyser.cs).
using System;
using System.Collections.Generic;
using SimulatedFra;

namespace NationalInstruments.NI4882
{
    public class GpibConstants
    {
        public int ERR = 0x8000;
        public int T10s = 13;
    }

    public class LangInt : IDisposable
    {
        private const int TIMO = 0x4000;
        private const int END = 0x2000;
        private const int CMPL = 0x0100;
        private GpibConstants constants = new GpibConstants();
        private Dictionary<int, SimulatedAnalyser> devices = new Dictionary<int, SimulatedAnalyser>();
        private int nextDevice = 1;
        private int status;
        private int count;

        public int ibsta
        {
            get { return status; }
        }

        public int ibcntl
        {
            get { return count; }
        }

        /// <summary>
        /// Opens the device at the given address; any address but the analyser's fails.
        /// </summary>
        public int ibdev(int boardIndex, int primaryAddress, int secondaryAddress, int timeout, int endMessage, int eosMode)
        {
            if (boardIndex != 0 || !SimulatedAnalyser.IsGpibAddress(primaryAddress))
            {
                status = constants.ERR;
                return -1;
            }
            devices[nextDevice] = new SimulatedAnalyser();
            status = CMPL;
            return nextDevice++;
        }

        public int ibwrt(int device, string data)
        {
            count = 0;
            if (!devices.ContainsKey(device))
            {
                return status = constants.ERR;
            }
            devices[device].Write(data);
            count = data.Length;
            return status = CMPL;
        }

        /// <summary>
        /// Reads at most count bytes; END is set with the last byte of the reply, and a read with
        /// nothing to read times out with ERR.
        /// </summary>
        public int ibrd(int device, byte[] buffer, int count)
        {
            this.count = 0;
            if (!devices.ContainsKey(device) || !devices[device].HasReply)
            {
                return status = constants.ERR | TIMO;
            }
            byte[] data = devices[device].Read(count);
            Array.Copy(data, buffer, data.Length);
            this.count = data.Length;
            return status = CMPL | (devices[device].Remaining == 0 ? END : 0);
        }

        public int ibclr(int device)
        {
            if (!devices.ContainsKey(device))
            {
                return status = constants.ERR;
            }
            devices[device].Clear();
            return status = CMPL;
        }

        public int ibonl(int device, int online)
        {
            if (online == 0)
            {
                devices.Remove(device);
            }
            return status = CMPL;
        }

        public void Dispose()
        {
            devices.Clear();
        }
    }
}
