using TelbeTro.Interfaces;
using TelbeTro.Services;

namespace TelbeTro
{
    /// <summary>
    /// Header of messages from the host to the spectrometer.
    /// </summary>
    internal class HostMsgHeader : IMsgHeader
    {
        /// <param name="count">Fixed number of bytes of message parameter, not to include message header of checksum at end.</param>
        public HostMsgHeader(MsgClass headerClass, int count, MsgNumber msgNo)
        {
            Class = headerClass;
            MsgNo = msgNo;
            Count = count;
        }

        public MsgClass Class { get; }

        public int Count { get; }

        public IMsgNumber MsgNo { get; }

        public override string ToString()
        {
            string classText = Class.ToString();
            // Count is cast to short, so a parameter longer than short.MaxValue would wrap.
            string countText = M3ApCommandParser.FromShort((short)Count);
            string numberText = MsgNo.ToString();
            return classText + countText + numberText;
        }
    }
}
