using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Lorvenex.Data;
using Lorvenex.Data.Communication;
using Lorvenex.Instruments.COM;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lorvenex.Instruments
{
    /// <summary>
    /// An instrument: its commands, its connection through the manager and the events it sends.
    /// </summary>
    public abstract class Instrument : IInstrument, INotifyPropertyChanged, IDisposable
    {
        private readonly HashSet<uint> registeredEvents = new HashSet<uint>();

        protected Instrument(InstrumentManager manager, InstrumentEntry entry)
        {
            Manager = manager;
            InstrumentEntry = entry;
            UserTypes = new UserTypeCollection();
            SupportedBinaryCommands = new List<InstrumentBinaryCommand>();
            SupportedXmlCommands = new List<InstrumentCommand>();
            SupportedCompositeCommands = new List<InstrumentCompositeCommand>();
            Logger = NullLogger.Instance;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public InstrumentManager Manager { get; }

        public InstrumentEntry InstrumentEntry { get; }

        public UserTypeCollection UserTypes { get; }

        public bool IsConnected { get; private set; }

        protected ILogger Logger { get; set; }

        protected IList<InstrumentBinaryCommand> SupportedBinaryCommands { get; }

        protected IList<InstrumentCommand> SupportedXmlCommands { get; }

        protected IList<InstrumentCompositeCommand> SupportedCompositeCommands { get; }

        /// <summary>
        /// The commands of a factory are added to the instrument's commands.
        /// </summary>
        protected void AddCommands(InstrumentCommandFactory factory)
        {
            foreach (var command in factory.Commands)
            {
                if (command is InstrumentBinaryCommand binary)
                    SupportedBinaryCommands.Add(binary);
                else if (command is InstrumentCompositeCommand composite)
                    SupportedCompositeCommands.Add(composite);
                else
                    SupportedXmlCommands.Add(command);
            }
        }

        public T GetCommand<T>() where T : InstrumentCommand
        {
            var command = SupportedBinaryCommands.OfType<T>()
                .Concat(SupportedXmlCommands.OfType<T>())
                .Concat(SupportedCompositeCommands.OfType<T>())
                .FirstOrDefault();
            if (command == null)
                throw new InstrumentException(string.Format("Command '{0}' is not supported by '{1}'.", typeof(T).Name, this));
            return command;
        }

        public void Connect()
        {
            IsConnected = Manager.Open(InstrumentEntry);
            RaisePropertyChanged(nameof(IsConnected));
        }

        public void Disconnect()
        {
            IsConnected = false;
            registeredEvents.Clear();
            RaisePropertyChanged(nameof(IsConnected));
        }

        public void Dispose()
        {
            if (IsConnected)
                Disconnect();
        }

        /// <summary>
        /// Sends a command and returns the instrument's reply; without a connection the command is
        /// refused.
        /// </summary>
        internal byte[] Transact(int commandId, byte[] data)
        {
            if (!IsConnected)
                throw new LORVENEXCommunicationException(string.Format(
                    "Command {0}: instrument '{1}' is not connected.", commandId, this));
            return Manager.Transact(InstrumentEntry, commandId, data);
        }

        protected void RegisterEventMessage(uint eventCode)
        {
            if (!IsConnected)
                throw new LORVENEXCommunicationException(string.Format(
                    "Event {0:X8}: instrument '{1}' is not connected.", eventCode, this));
            registeredEvents.Add(eventCode);
        }

        protected void UnregisterEventMessage(uint eventCode)
        {
            if (!IsConnected)
                throw new LORVENEXCommunicationException(string.Format(
                    "Event {0:X8}: instrument '{1}' is not connected.", eventCode, this));
            registeredEvents.Remove(eventCode);
        }

        /// <summary>
        /// Called with each event the instrument sends.
        /// </summary>
        protected virtual void OnEvent(InstrumentEventParameter parameter)
        {
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            var info = InstrumentEntry?.InstrumentInfo;
            return info == null ? GetType().Name : string.Format("{0} {1}", info.CatalogNumber, info.SerialNumber);
        }
    }

    /// <summary>
    /// An event sent by the instrument: its code and the bytes that come with it.
    /// </summary>
    public class InstrumentEventParameter
    {
        public InstrumentEventParameter(uint parameter, byte[] resultData)
        {
            Parameter = parameter;
            ResultData = resultData;
        }

        public uint Parameter { get; }

        public byte[] ResultData { get; }
    }

    public class InstrumentEventArgs : EventArgs
    {
        public InstrumentEventArgs(Instrument instrument)
        {
            Instrument = instrument;
        }

        public Instrument Instrument { get; }
    }

    public class InstrumentException : Exception
    {
        public InstrumentException(string message)
            : base(message) { }
    }

    /// <summary>
    /// A set of commands an instrument takes over with <see cref="Instrument.AddCommands"/>.
    /// </summary>
    public abstract class InstrumentCommandFactory
    {
        protected InstrumentCommandFactory(Instrument instrument)
        {
            Instrument = instrument;
            Commands = new List<InstrumentCommand>();
        }

        public Instrument Instrument { get; }

        public IList<InstrumentCommand> Commands { get; }
    }

    /// <summary>
    /// Commands of portable instruments. Their commands are not part of this tree.
    /// </summary>
    public class PortableInstrumentCommands : InstrumentCommandFactory
    {
        public PortableInstrumentCommands(Instrument instrument) : base(instrument) { }
    }

    /// <summary>
    /// Diagnostic commands. Their commands are not part of this tree.
    /// </summary>
    public class DiagnosticCommands : InstrumentCommandFactory
    {
        public DiagnosticCommands(Instrument instrument) : base(instrument) { }
    }

    /// <summary>
    /// Date and time commands. Their commands are not part of this tree.
    /// </summary>
    public class InstrumentDateTimeCommands : InstrumentCommandFactory
    {
        public InstrumentDateTimeCommands(Instrument instrument) : base(instrument) { }
    }

    /// <summary>
    /// WiFi commands with the countries the instrument offers. Their commands are not part of
    /// this tree.
    /// </summary>
    public class InstrumentWiFiCommands : InstrumentCommandFactory
    {
        public InstrumentWiFiCommands(Instrument instrument, IEnumerable<Country> countries)
            : base(instrument)
        {
            Countries = countries;
        }

        public IEnumerable<Country> Countries { get; }
    }

    /// <summary>
    /// Registers instrument types with the factory.
    /// </summary>
    public abstract class InstrumentModule
    {
        public abstract void RegisterInstruments(InstrumentFactory factory);
    }

    /// <summary>
    /// Builds an instrument for an entry by its family type.
    /// </summary>
    public class InstrumentFactory
    {
        private readonly Dictionary<long, Func<InstrumentManager, InstrumentEntry, Instrument>> constructors =
            new Dictionary<long, Func<InstrumentManager, InstrumentEntry, Instrument>>();

        public void RegisterInstrumentConstructor(Hardware.FamilyType familyType,
            Func<InstrumentManager, InstrumentEntry, Instrument> constructor)
        {
            constructors[familyType.Id] = constructor;
        }

        public Instrument CreateInstrument(InstrumentManager manager, InstrumentEntry entry)
        {
            if (!constructors.TryGetValue(entry.InstrumentInfo.FamilyType, out var constructor))
                throw new InstrumentException(string.Format("No instrument for family id '{0}'.", entry.InstrumentInfo.FamilyType));
            return constructor(manager, entry);
        }
    }
}
