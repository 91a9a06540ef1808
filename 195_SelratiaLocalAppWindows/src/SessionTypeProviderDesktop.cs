/*
 * Classifies the current Windows session once, in the constructor, from the WinForms
 * terminal-server flag and the prefix of the SESSIONNAME environment variable.
 */
using Selratia.Licensing.Abstractions;
using System;
using System.Windows.Forms;

namespace Selratia.LocalApp.Windows
{
    public class SessionTypeProviderDesktop : ISessionTypeProvider
    {
        public SessionTypeProviderDesktop()
        {
            string sessionName = Environment.GetEnvironmentVariable("SESSIONNAME");

            IsTerminalServerSession = SystemInformation.TerminalServerSession;
            // An unset SESSIONNAME yields null, which makes both prefix checks false.
            IsCitrixSession = sessionName != null && sessionName.StartsWith("ICA");
            IsRdpServerSession = sessionName != null && sessionName.StartsWith("RDP");
        }

        public bool IsTerminalServerSession { get; }

        public bool IsCitrixSession { get; }

        public bool IsRdpServerSession { get; }

        /// <summary>
        /// A desktop process never reports a web session.
        /// </summary>
        public bool IsWebSession => false;
    }
}
