/*
 * Reads one 16-bit count at the shared index and writes it to the text dump under its property
 * name; the count stays -1 until Initialize has run.
 */
using System.IO;
using Selratia.Domain.Interfaces.Services;
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8SimpleTransition : Jb5V8Base
    {
        public int NumberOfCorrespondingElements { get; private set; } = -1;

        public Jb5V8SimpleTransition(IColibriLoggerSingleton log) : base(log)
        {
        }

        public void Initialize(byte[] data, ref int index)
        {
            NumberOfCorrespondingElements = ExtractInt16(data, ref index);
        }

        public override void Serialize(TextWriter file)
        {
            Serialize(file, nameof(NumberOfCorrespondingElements), NumberOfCorrespondingElements);
        }
    }
}
