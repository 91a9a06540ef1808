/*
 * Base for Spectro2Guide commands built from other commands; it adds typed access to the
 * Spectro2GuideInstrument given to the constructor.
 */
namespace Lorvenex.Instruments.InstrumentCommands
{
    /// <summary>
    /// Base class for Spectro2Guide composite commands.
    /// </summary>
    public class Spectro2GuideCompositeCommand : InstrumentCompositeCommand
    {
        #region Constructors

        public Spectro2GuideCompositeCommand(Spectro2GuideInstrument instrument, string name)
            : base(instrument, name) { }

        #endregion

        #region Properties

        public Spectro2GuideInstrument Spectro2GuideInstrument
        {
            // The constructor only accepts a Spectro2GuideInstrument and passes it to the base, so
            // this cast turns the base Instrument back into that type.
            get { return (Spectro2GuideInstrument)Instrument; }
        }

        #endregion
    }
}
