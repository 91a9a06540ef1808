using System;
using System.Collections.Generic;
using System.Linq;
using Lorvenex.Data;
using Lorvenex.Data.Communication;

namespace Lorvenex.Instruments
{
    /// <summary>
    /// A command of an instrument, known by its name.
    /// </summary>
    public abstract class InstrumentCommand
    {
        protected const string INSTRUMENT_COMMAND_RESET_PARAMETER_FACTORYRESET = "FactoryReset";
        protected const string INSTRUMENT_COMMAND_RESET_PARAMETER_CALIBRATIONRESET = "CalibrationReset";

        protected InstrumentCommand(Instrument instrument, string name)
        {
            Instrument = instrument;
            Name = name;
        }

        public Instrument Instrument { get; }

        public string Name { get; }

        /// <summary>
        /// A result other than "OK" is thrown as the instrument's refusal.
        /// </summary>
        protected void ThrowResultNOK(DataValueString result)
        {
            if (result == null || result.Value != "OK")
                throw new InstrumentException(string.Format("{0}: result '{1}'.", Name, result?.Value));
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A command made of other commands of the instrument; it sends nothing itself.
    /// </summary>
    public class InstrumentCompositeCommand : InstrumentCommand
    {
        public InstrumentCompositeCommand(Instrument instrument, string name)
            : base(instrument, name) { }
    }

    /// <summary>
    /// A command sent as its number with a binary parameter block.
    /// </summary>
    public class InstrumentBinaryCommand : InstrumentCommand
    {
        public InstrumentBinaryCommand(Instrument instrument, int commandId, string name)
            : base(instrument, name)
        {
            CommandId = commandId;
        }

        public int CommandId { get; }

        protected byte[] DoRun(byte[] data)
        {
            return Instrument.Transact(CommandId, data);
        }
    }

    /// <summary>
    /// A binary command whose reply is decoded by <see cref="GetResult"/>.
    /// </summary>
    public abstract class InstrumentBinaryCommand<T> : InstrumentBinaryCommand
    {
        protected InstrumentBinaryCommand(Instrument instrument, int commandId, string name)
            : base(instrument, commandId, name) { }

        protected T DoRunWithReturn(byte[] data)
        {
            return GetResult(DoRun(data));
        }

        protected abstract T GetResult(byte[] result);
    }

    /// <summary>
    /// A command sent as its number with named parameters; the instrument answers with named values.
    /// </summary>
    public abstract class InstrumentXmlCommandBase : InstrumentCommand
    {
        protected InstrumentXmlCommandBase(Instrument instrument, int commandId, string name)
            : base(instrument, name)
        {
            CommandId = commandId;
        }

        public int CommandId { get; }

        /// <summary>
        /// Sends the command. Without a connection the command is refused.
        /// </summary>
        protected DataCommandResult Send(IEnumerable<Parameter> parameters)
        {
            Instrument.Transact(CommandId, null);
            // A connected instrument's answer would be read here; no connection is ever open in
            // this tree (see InstrumentManager.Transact).
            throw new LORVENEXCommunicationException(string.Format("{0}: no answer.", Name));
        }
    }

    public abstract class InstrumentXmlCommand<TResult, TItems> : InstrumentXmlCommandBase
        where TItems : DataValueCollection
    {
        protected InstrumentXmlCommand(Instrument instrument, int commandId, string name)
            : base(instrument, commandId, name) { }

        protected TResult DoRun(params Parameter[] parameters)
        {
            var commandResult = Send(parameters ?? new Parameter[0]);
            var items = commandResult.Items as TItems;
            if (!HandleError(commandResult.Error, items, commandResult))
                return default(TResult);
            return HandleResultReturn(items);
        }

        protected abstract TResult HandleResultReturn(TItems items);

        /// <summary>
        /// An error of the instrument is thrown; true goes on with the result.
        /// </summary>
        protected virtual bool HandleError(DataCommandError error, TItems collection, DataCommandResult commandResult)
        {
            if (error != null)
                throw new InstrumentException(string.Format("{0}: {1}", Name, error.Message));
            return true;
        }
    }

    /// <summary>
    /// A command whose answer is the single value "Result".
    /// </summary>
    public abstract class InstrumentXmlExecuteCommand<T> : InstrumentXmlCommandBase
        where T : DataValue
    {
        protected InstrumentXmlExecuteCommand(Instrument instrument, int commandId, string name)
            : base(instrument, commandId, name) { }

        protected void DoRun(params Parameter[] parameters)
        {
            var commandResult = Send(parameters ?? new Parameter[0]);
            if (commandResult.Error != null)
                throw new InstrumentException(string.Format("{0}: {1}", Name, commandResult.Error.Message));
            HandleResult(commandResult.Items?.GetItem<T>("Result"));
        }

        protected abstract void HandleResult(T result);
    }

    /// <summary>
    /// Thrown when a measurement fails; carries what the instrument measured.
    /// </summary>
    public class InstrumentMeasureCommandException : InstrumentException
    {
        public InstrumentMeasureCommandException(InstrumentCommand command, DataCommandError error,
            MeasureValue measureValue, DataCommandResult commandResult)
            : base(string.Format("{0}: {1}", command?.Name, error?.Message))
        {
            Command = command;
            Error = error;
            MeasureValue = measureValue;
            CommandResult = commandResult;
        }

        public InstrumentCommand Command { get; }

        public DataCommandError Error { get; }

        public MeasureValue MeasureValue { get; }

        public DataCommandResult CommandResult { get; }
    }

    /// <summary>
    /// Marks an instrument command; the id and product lines name where it applies.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InstrumentCommandAttribute : Attribute
    {
        public InstrumentCommandAttribute(int id)
        {
            Id = id;
        }

        public int Id { get; }

        public string RequiredProductLines { get; set; }
    }

    /// <summary>
    /// Names the class that provides a Run method's parameters when it is invoked by name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ParameterProviderAttribute : Attribute
    {
        public ParameterProviderAttribute(Type providerType)
        {
            ProviderType = providerType;
        }

        public Type ProviderType { get; }
    }

    public interface IInvokeParameterProvider
    {
        IEnumerable<object> GetParameter();
    }
}
