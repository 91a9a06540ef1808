/*
 * Parses one string at the shared index and writes it to the dump under the label given at
 * construction; ReadString stays null until Initialize runs.
 */
using System.IO;
using Selratia.Domain.Interfaces.Services;
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8String : Jb5V8Base
    {
        private readonly string name;

        public string ReadString { get; private set; }

        public Jb5V8String(IColibriLoggerSingleton log, string name)
            : base(log)
        {
            this.name = name;
        }

        public void Initialize(byte[] data, ref int index)
        {
            ReadString = ParseString(data, ref index);
        }

        public override void Serialize(TextWriter file)
        {
            Serialize(file, name, ReadString);
        }
    }
}
