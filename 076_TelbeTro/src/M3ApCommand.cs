/*
 * Pairs a received header with its parsed parameter and recomputes a checksum from the two; a
 * header of class Enq marks the reply as an error.
 */
using TelbeTro.Interfaces;

namespace TelbeTro
{
    internal sealed class M3ApCommand : IMsgCommand
    {
        public M3ApCommand(IMsgHeader msgHeader, IMsgParameter parameter)
        {
            Header = msgHeader;
            Parameter = parameter;
            Checksum = new MsgChecksum(Header, Parameter);
        }

        

        public IMsgHeader Header { get; }
        public IMsgParameter Parameter { get; }
        public IMsgChecksum Checksum { get; }

        public bool IsError => Header.Class == MsgClass.Enq;

        

    }
}
