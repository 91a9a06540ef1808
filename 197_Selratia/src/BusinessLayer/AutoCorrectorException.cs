/*
 * An exception that carries a message together with the AutoCorrector instance it concerns,
 * exposed read-only so a handler can inspect it.
 */
using System;

namespace Selratia.BusinessLayer
{
    public class AutoCorrectorException : Exception
    {
        private readonly AutoCorrector autoCorrector;

        public AutoCorrectorException(AutoCorrector autoCorrector, string message)
            : base(message)
        {
            this.autoCorrector = autoCorrector;
        }

        public AutoCorrector AutoCorrector
        {
            get { return autoCorrector; }
        }
    }
}
