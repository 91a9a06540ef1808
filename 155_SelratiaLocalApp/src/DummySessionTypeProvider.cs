/*
 * Reports the session as none of the four special kinds, because every flag is false.
 */
using Selratia.Licensing.Abstractions;

namespace Selratia.LocalApp
{
    public class DummySessionTypeProvider : ISessionTypeProvider
    {
        public bool IsTerminalServerSession => false;
        public bool IsCitrixSession => false;
        public bool IsRdpServerSession => false;
        public bool IsWebSession => false;
    }
}
