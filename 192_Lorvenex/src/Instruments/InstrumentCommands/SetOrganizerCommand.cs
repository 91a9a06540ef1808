/*
 * Sends an Organizer to the instrument as command 543. Run converts the organizer to XML, encodes
 * that text as UTF-8 bytes, sends it, and returns the first byte of the reply.
 */
using System.Text;
using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    /// <summary>
    /// Set Organizer.
    /// </summary>
    internal class SetOrganizerCommand : InstrumentBinaryCommand<byte>
    {
        public SetOrganizerCommand(Instrument instrument)
            : base(instrument, 543, "SetOrganizer") { }

        /// <summary>
        /// Sets the specified organizer.
        /// </summary>
        /// <param name="organizer">The organizer.</param>
        public byte Run(Organizer organizer)
        {
            Guard.ThrowArgumentNullException(organizer);

            // Converts the organizer to XML, passing the instrument along with the organizer.
            string organizerXmlString = XmlDocumentOperations.ToXml(organizer, Instrument, true);
            byte[] data = Encoding.UTF8.GetBytes(organizerXmlString);
            return DoRunWithReturn(data);
        }

        protected override byte GetResult(byte[] result)
        {
            // Only the first byte of the reply is returned. An empty reply makes this index throw
            // IndexOutOfRangeException.
            return result[0];
        }
    }
}
