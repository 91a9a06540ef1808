/*
 * Runs command 150 to take one measurement and returns the MeasureValue item of the reply. A reply
 * whose Result item is not OK is thrown by ThrowResultNOK. A reported error becomes an
 * InstrumentMeasureCommandException, which carries any MeasureValue that was received.
 */
using Lorvenex.Data;
using Lorvenex.Data.Communication;

namespace Lorvenex.Instruments.InstrumentCommands
{
    /// <summary>
    /// Do a measurement on the mobile.
    /// </summary>
    internal class XmlMeasureCommand : InstrumentXmlCommand<MeasureValue, DataValueCollection>
    {
        #region Constructors

        public XmlMeasureCommand(Instrument instrument)
            : base(instrument, 150, "XMLMeasure") { }

        #endregion

        #region Public methods

        public MeasureValue Run()
        {
            // Takes no parameters; DoRun sends the command and passes the reply collection to
            // HandleResultReturn.
            return DoRun();
        }

        #endregion

        protected override MeasureValue HandleResultReturn(DataValueCollection collection)
        {
            // Result is checked before the measure value is read. The cast through object makes a
            // non-string Result item fail with InvalidCastException.
            ThrowResultNOK((DataValueString)(object)collection.GetItem("Result"));

            // Fetches the item stored under the key "MeasureValue".
            return collection.GetItem<MeasureValue>("MeasureValue");
        }

        protected override bool HandleError(
            DataCommandError error,
            DataValueCollection collection,
            DataCommandResult commandResult)
        {
            // When there is an error, any MeasureValue already in the collection goes into the
            // exception. A null collection passes null instead of failing here.
            if (error != null)
                throw new InstrumentMeasureCommandException(
                    this,
                    error,
                    (collection == null) ? null : collection.GetItem<MeasureValue>("MeasureValue"),
                    commandResult);

            // With no error, true is returned to the base command.
            return true;
        }
    }
}
