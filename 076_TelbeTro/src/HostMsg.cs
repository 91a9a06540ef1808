/*
 * Frames a host command for sending. The header count is the length of the parameter text, and the
 * checksum covers the header and parameter text. ToString joins header, parameter and checksum
 * once and caches the result.
 */
using TelbeTro.Interfaces;

namespace TelbeTro
{
    internal class HostMsg : IMsgCommand
    {
        private string? str;
        public HostMsg(IMsgParameter parameters, MsgNumber msgNumber)
        {
            Parameter = parameters;
            Header = new HostMsgHeader(MsgClass.Soh, parameters.ToString().Length, msgNumber);
            Checksum = new MsgChecksum(Header, Parameter);
        }

        public IMsgHeader Header { get; }
        public IMsgParameter Parameter { get; }
        public IMsgChecksum Checksum { get; }

        public IMsgNumber Number => Header.MsgNo;

        public override string ToString() => str ??= GetStr();

        private string GetStr() => string.Concat(Header, Parameter, Checksum);
    }
}
