/*
 * Default message box timeout of one minute.
 */
using System;

namespace Selratia.Domain.Constants
{
    public static class MessageBoxConstants
    {
        public static readonly TimeSpan DefaultTimeOut = TimeSpan.FromMinutes(1);
    }
}
