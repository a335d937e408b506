// Stand-in for the VISA COM interop assembly (Ivi.Visa.Interop), with only the members that
// GraphLib calls. It finds and opens one simulated analyser, FRA_SIM_USB (../SimulatedAnalyser.cs).
using System;
using System.Text;
using System.Text.RegularExpressions;
using SimulatedFra;

namespace Ivi.Visa.Interop
{
    public enum AccessMode
    {
        NO_LOCK = 0
    }

    public enum AttributeConstants
    {
        VI_ATTR_TMO_VALUE = 0x3FFF001A
    }

    public interface IResourceManager
    {
        object Open(string resourceName, AccessMode mode, int openTimeout, string optionString);
        string[] FindRsrc(string expression);
    }

    public interface IMessage
    {
        int LastStatus { get; }
        void WriteString(string data);
        string ReadString(int count);
        byte[] Read(int count);
        void SetAttribute(AttributeConstants attribute, object value);
        void Clear();
        void Close();
    }

    public class ResourceManagerClass : IResourceManager
    {
        /// <summary>
        /// Only the simulated analyser's resource name opens.
        /// </summary>
        public object Open(string resourceName, AccessMode mode, int openTimeout, string optionString)
        {
            if (SimulatedAnalyser.UsbResource == "" || !resourceName.Equals(SimulatedAnalyser.UsbResource, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("VI_ERROR_RSRC_NFOUND: " + resourceName);
            }
            return new MessageSession();
        }

        /// <summary>
        /// A VISA search expression: ? is any one character, * repeats what stands before it,
        /// + repeats it at least once and [..] is a set of characters.
        /// </summary>
        public string[] FindRsrc(string expression)
        {
            StringBuilder pattern = new StringBuilder("^");
            foreach (char c in expression)
            {
                if (c == '?')
                {
                    pattern.Append('.');
                }
                else if ("*+[]-".IndexOf(c) >= 0)
                {
                    pattern.Append(c);
                }
                else
                {
                    pattern.Append(Regex.Escape(c.ToString()));
                }
            }
            pattern.Append('$');
            string resource = SimulatedAnalyser.UsbResource;
            if (resource != "" && Regex.IsMatch(resource, pattern.ToString(), RegexOptions.IgnoreCase))
            {
                return new string[] { resource };
            }
            throw new Exception("VI_ERROR_RSRC_NFOUND: " + expression);
        }
    }

    internal class MessageSession : IMessage
    {
        private const int VI_SUCCESS_MAX_CNT = 0x3FFF0006;
        private SimulatedAnalyser analyser = new SimulatedAnalyser();
        private int lastStatus;

        /// <summary>
        /// 0 once a read has taken the whole reply; VI_SUCCESS_MAX_CNT while more remains.
        /// </summary>
        public int LastStatus
        {
            get { return lastStatus; }
        }

        public void WriteString(string data)
        {
            analyser.Write(data);
            lastStatus = 0;
        }

        public string ReadString(int count)
        {
            return Encoding.ASCII.GetString(Read(count));
        }

        public byte[] Read(int count)
        {
            if (!analyser.HasReply)
            {
                throw new TimeoutException("VI_ERROR_TMO: Timeout expired before operation completed.");
            }
            byte[] data = analyser.Read(count);
            lastStatus = analyser.Remaining > 0 ? VI_SUCCESS_MAX_CNT : 0;
            return data;
        }

        public void SetAttribute(AttributeConstants attribute, object value)
        {
        }

        public void Clear()
        {
            analyser.Clear();
        }

        public void Close()
        {
        }
    }
}
