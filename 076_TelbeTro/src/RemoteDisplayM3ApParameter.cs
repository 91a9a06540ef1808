using TelbeTro.Services;
using TelbeTro.Tuples;

namespace TelbeTro
{
    internal class RemoteDisplayM3ApParameter : M3ApBaseParameter
    {
        /// <summary>
        /// Only the parameter type is parsed; the body is ignored.
        /// </summary>
        public RemoteDisplayM3ApParameter(byte[] bytes) : base(bytes)
        {
            //the mode is not important for us, since this comes from the host.
        }
    }
}
