/*
 * Carries a frame and its new address for an address-change notification; both are set once by the
 * constructor.
 */
using System;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser.Events
{
    public class AddressChangedEventArgs : EventArgs
    {
        public AddressChangedEventArgs(CefFrame frame, string address)
        {
            Address = address;
            Frame = frame;
        }

        public string Address { get; private set; }
        public CefFrame Frame { get; private set; }
    }
}
