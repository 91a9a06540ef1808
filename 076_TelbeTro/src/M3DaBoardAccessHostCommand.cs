/*
 * Declares the board-access command type, but building its text throws NotSupportedException, so
 * calling ToString on it always throws.
 */
using System;

namespace TelbeTro
{
    internal class M3DaBoardAccessHostCommand : HostBaseCommand
    {
        public override M3ApParameterType ParamType => M3ApParameterType.M3DaBoardAccess;

      

        protected override string GetString()
        {
            throw new NotSupportedException();
        }
    }
    
}
