/*
 * Tagged union over five error kinds in which tag picks the valid member of u; four kinds carry
 * only a nuint message, while LegacyError also carries one int field.
 */
using System.Runtime.InteropServices;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct Error
{
    public ErrorTags tag;
    public ErrorUnion u;

    internal enum ErrorTags : short
    {
        LegacyError = 0,
        InputValidationError = 1,
        InternalError = 2,
        FailureError = 3,
        CriticalError = 4,
    }

    /// <summary>
    /// Members overlap at offset 0; since most payloads are a single nuint, bytes read through the
    /// wrong member can still look plausible, so go by tag alone.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct ErrorUnion
    {
        [FieldOffset(0)]
        public LegacyError LegacyError;
        [FieldOffset(0)]
        public InputValidationError InputValidationError;
        [FieldOffset(0)]
        public InternalError InternalError;
        [FieldOffset(0)]
        public FailureError FailureError;
        [FieldOffset(0)]
        public CriticalError CriticalError;
    }
}
