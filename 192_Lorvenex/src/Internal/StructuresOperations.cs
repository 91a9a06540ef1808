using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Lorvenex.Instruments;

namespace Lorvenex.Internal
{
    /// <summary>
    /// Converts the instrument's marshalled structures to and from the bytes of a binary command.
    /// A structure's bytes are those of its declared layout (Marshal).
    /// </summary>
    public static class StructuresOperations
    {
        public static byte[] ToBinary<T>(T value)
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] data = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(value, ptr, false);
                Marshal.Copy(ptr, data, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return data;
        }

        public static T FromBinary<T>(byte[] data)
        {
            return FromBinary<T>(data, 0);
        }

        private static T FromBinary<T>(byte[] data, int offset)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            int size = Marshal.SizeOf(typeof(T));
            if (data.Length - offset < size)
                throw new ArgumentException(string.Format(
                    "{0} bytes do not hold a {1} of {2} bytes.", data.Length - offset, typeof(T).Name, size), nameof(data));

            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(data, offset, ptr, size);
                return (T)Marshal.PtrToStructure(ptr, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// Decodes the reply; a reply too short for the structure is read as the instrument's error
        /// answer and thrown as such.
        /// </summary>
        public static T FromBinary<T>(byte[] data, InstrumentCommand command)
        {
            try
            {
                return FromBinary<T>(data);
            }
            catch (ArgumentException)
            {
                TryToThrowInstrumentException(data, command);
                throw;
            }
        }

        /// <summary>
        /// Reads one structure from where the reader stands and moves it past the structure.
        /// </summary>
        public static T FromBinary<T>(BinaryReader reader)
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] data = reader.ReadBytes(size);
            return FromBinary<T>(data);
        }

        /// <summary>
        /// Reads structures of one size back to back; an empty reply gives none.
        /// </summary>
        public static IEnumerable<T> ManyFromBinary<T>(byte[] data)
        {
            var result = new List<T>();
            if (data == null)
                return result;

            int size = Marshal.SizeOf(typeof(T));
            for (int offset = 0; offset + size <= data.Length; offset += size)
            {
                result.Add(FromBinary<T>(data, offset));
            }
            return result;
        }

        /// <summary>
        /// A reply of exactly four bytes is the instrument's return code; a code other than 0 is
        /// thrown as an <see cref="InstrumentException"/> carrying its text.
        /// </summary>
        public static void TryToThrowInstrumentException(byte[] data, InstrumentCommand command)
        {
            if (data == null || data.Length != 4)
                return;

            int code = BitConverter.ToInt32(data, 0);
            if (code != 0)
                throw new InstrumentException(string.Format("{0}: {1}", command?.Name, ReturnCodes.Lookup(code)));
        }

        /// <summary>
        /// The guid in the device's order: the bytes of its text form, first to last (not the
        /// little-endian groups of Guid.ToByteArray).
        /// </summary>
        public static byte[] ToDeviceGuidBytes(Guid guid)
        {
            byte[] bytes = guid.ToByteArray();
            Array.Reverse(bytes, 0, 4);
            Array.Reverse(bytes, 4, 2);
            Array.Reverse(bytes, 6, 2);
            return bytes;
        }

        public static Guid FromDeviceGuidBytes(byte[] bytes)
        {
            if (bytes == null || bytes.Length != 16)
                return Guid.Empty;
            byte[] copy = (byte[])bytes.Clone();
            Array.Reverse(copy, 0, 4);
            Array.Reverse(copy, 4, 2);
            Array.Reverse(copy, 6, 2);
            return new Guid(copy);
        }
    }
}
