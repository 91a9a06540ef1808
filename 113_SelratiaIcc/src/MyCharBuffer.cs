/*
 * Inline fixed buffer of 255 UTF-16 chars, 510 bytes, with no separate array.
 */
namespace Selratia.Icc;

public unsafe struct MyCharBuffer
{
    public fixed char C[255];
}
