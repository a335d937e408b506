// Stand-in: a simulated frequency response analyser behind the VISA and NI-488.2 stand-ins in
// this folder, since no real analyser or driver library is to be had here. It is set up by
// environment settings:
//   FRA_SIM_USB   its VISA resource name, e.g. USB0::0x0D4A::0x000F::1234::INSTR
//   FRA_SIM_GPIB  its GPIB primary address
//   FRA_SIM_IDN   its reply to *IDN?
//   FRA_SIM_DATA  the data files it holds, a path-separator list; "DATA? n" returns the n-th
// Any other command gets no reply.
using System;
using System.IO;
using System.Text;

namespace SimulatedFra
{
    internal class SimulatedAnalyser
    {
        private byte[] reply = new byte[0];
        private int position;
        private bool replied;

        public static string UsbResource
        {
            get { return Environment.GetEnvironmentVariable("FRA_SIM_USB") ?? ""; }
        }

        public static bool IsGpibAddress(int address)
        {
            int simulated;
            return int.TryParse(Environment.GetEnvironmentVariable("FRA_SIM_GPIB"), out simulated) && simulated == address;
        }

        /// <summary>
        /// Takes one command; a query the analyser knows leaves its reply to be read.
        /// </summary>
        public void Write(string command)
        {
            string[] words = command.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Clear();
            if (words.Length == 1 && words[0].Equals("*IDN?", StringComparison.OrdinalIgnoreCase))
            {
                reply = Encoding.ASCII.GetBytes((Environment.GetEnvironmentVariable("FRA_SIM_IDN") ?? "") + "\n");
                replied = true;
            }
            else if (words.Length == 2 && words[0].Equals("DATA?", StringComparison.OrdinalIgnoreCase))
            {
                string[] files = (Environment.GetEnvironmentVariable("FRA_SIM_DATA") ?? "").Split(new char[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);
                int n;
                if (int.TryParse(words[1], out n) && n >= 0 && n < files.Length)
                {
                    reply = File.ReadAllBytes(files[n]);
                    replied = true;
                }
            }
        }

        /// <summary>
        /// False when there is nothing to read: a read then times out.
        /// </summary>
        public bool HasReply
        {
            get { return replied; }
        }

        public int Remaining
        {
            get { return reply.Length - position; }
        }

        /// <summary>
        /// Returns at most count bytes of the reply; once it is all read, the next read times out.
        /// </summary>
        public byte[] Read(int count)
        {
            byte[] part = new byte[Math.Min(count, Remaining)];
            Array.Copy(reply, position, part, 0, part.Length);
            position += part.Length;
            if (Remaining == 0)
            {
                replied = false;
            }
            return part;
        }

        public void Clear()
        {
            reply = new byte[0];
            position = 0;
            replied = false;
        }
    }
}
