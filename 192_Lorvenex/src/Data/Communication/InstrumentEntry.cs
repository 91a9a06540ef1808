using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Lorvenex.Data.Communication
{
    /// <summary>
    /// What an instrument reports about itself when it is found.
    /// </summary>
    public class InstrumentInfo
    {
        public long FamilyType { get; set; }

        public int CatalogNumber { get; set; }

        public string SerialNumber { get; set; }

        public string FirmwareVersion { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", CatalogNumber, SerialNumber, FirmwareVersion);
        }
    }

    /// <summary>
    /// An instrument found by a provider.
    /// </summary>
    public class InstrumentEntry
    {
        public InstrumentEntry(InstrumentInfo instrumentInfo)
        {
            InstrumentInfo = instrumentInfo;
        }

        public InstrumentInfo InstrumentInfo { get; }
    }

    public class InstrumentEntryEventArgs : EventArgs
    {
        public InstrumentEntryEventArgs(InstrumentEntry entry)
        {
            Entry = entry;
        }

        public InstrumentEntry Entry { get; }
    }

    /// <summary>
    /// Thrown when the instrument cannot be reached.
    /// </summary>
    public class LORVENEXCommunicationException : Exception
    {
        public LORVENEXCommunicationException(string message)
            : base(message) { }
    }

    /// <summary>
    /// Finds the instruments of the local network. The instrument units' service is not part of
    /// this tree: this provider is a plain stand-in that finds no instrument.
    /// </summary>
    public class LocalInstrumentProvider
    {
        private readonly List<InstrumentEntry> instruments = new List<InstrumentEntry>();

        public IEnumerable<InstrumentEntry> Instruments => instruments.ToList();

        public bool IsRunning { get; private set; }

        public void Run(string serviceName, string accessKey, string broadcastAddress)
        {
            IsRunning = true;
        }

        public void Stop()
        {
            IsRunning = false;
        }
    }

    /// <summary>
    /// Keeps the providers and the instruments they find.
    /// </summary>
    public class InstrumentManager
    {
        private readonly List<LocalInstrumentProvider> providers = new List<LocalInstrumentProvider>();

        public event EventHandler<InstrumentEntryEventArgs> InstrumentEntryRemoved;

        public void RegisterProvider(LocalInstrumentProvider provider)
        {
            if (!providers.Contains(provider))
                providers.Add(provider);
        }

        public void UnregisterProvider(LocalInstrumentProvider provider)
        {
            if (providers.Remove(provider))
            {
                foreach (var entry in provider.Instruments)
                    InstrumentEntryRemoved?.Invoke(this, new InstrumentEntryEventArgs(entry));
            }
        }

        /// <summary>
        /// Waits up to the timeout until a registered provider has found an instrument.
        /// </summary>
        public bool WaitForInstrument(TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (true)
            {
                if (providers.Any(p => p.Instruments.Any()))
                    return true;
                if (DateTime.UtcNow >= end)
                    return false;
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Opens the connection to an instrument. No device answers here (the instrument units'
        /// service is not part of this tree), so no connection is made.
        /// </summary>
        internal bool Open(InstrumentEntry entry)
        {
            return false;
        }

        /// <summary>
        /// Sends a binary command over the open connection. No connection is ever open here.
        /// </summary>
        internal byte[] Transact(InstrumentEntry entry, int commandId, byte[] data)
        {
            throw new LORVENEXCommunicationException(string.Format(
                "Command {0}: no connection to instrument {1}.", commandId, entry?.InstrumentInfo?.SerialNumber));
        }
    }
}
