/*
 * Creates the COM-visible instrument object for an instrument entry, after checking both
 * arguments. It accepts the entry only when its family type is the Spectro2Guide family id.
 */
using System.Runtime.InteropServices;
using Lorvenex.Data.Communication;
using Lorvenex.Instruments.COM;
using Lorvenex.Instruments.Hardware;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.COM
{
    [ComVisible(true)]
    [Guid("C912D270-6B7A-4B26-AEB5-968EB63F053A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Lorvenex.Instruments.Spectro2GuideInstrumentFactory")]
    public class Spectro2GuideInstrumentFactory : ISpectro2GuideInstrumentFactory
    {
        #region ISpectro2GuideInstrumentFactory Members

        /// <summary>
        /// <see cref="ISpectro2GuideInstrumentFactory.CreateInstrument"/>
        /// </summary>
        public ISpectro2GuideInstrument CreateInstrument(InstrumentManager manager, InstrumentEntry entry)
        {
            // Both arguments are checked before the entry's InstrumentInfo is read.
            Guard.ThrowArgumentNullException(manager);
            Guard.ThrowArgumentNullException(entry);

            // The family type is compared as a long with the Spectro2Guide id cast to long. Any
            // other family raises InstrumentException, and the message names the one allowed id.
            if (entry.InstrumentInfo.FamilyType != (long)FamilyTypes.Spectro2Guide.Id)
                throw new InstrumentException(
                    string.Format("Invalid family id, only '{0}' allowed.",
                    FamilyTypes.Spectro2Guide.Id));

            // A new instrument object is returned on every call; nothing is cached here.
            return new Spectro2GuideInstrument(manager, entry);
        }

        #endregion
    }
}
