/*
 * Parses the Photoshop image resource section stored in a TIFF tag into typed block objects.
 * AdobeImageResourceSection.Read walks the bytes one record at a time: an "8BIM" signature, a
 * 2-byte big-endian ID, a zero-terminated name padded to an even length, a 4-byte big-endian size,
 * the payload, and even padding. Each payload is passed to AdobeImageResourceBlockFactory.Create,
 * which builds one of the AdobeImageResourceBlockBase subclasses; those subclasses decode their
 * payload in their constructors. ByteArrayUtils provides the plain and reversed copies used to
 * feed big-endian integers to BitConverter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selratia.Services.Legacy.TiffImage
{
    namespace AdobeImageResource
    {
        public class AdobeImageResourceBlockBase : IAdobeImageResourceBlock
        {
            public AdobeResourceBlockIds Id { get; set; }
            public string Name { get; set; }
            public byte[] RawData { get; set; }

            public AdobeImageResourceBlockBase(byte[] rawData)
            {
                RawData = rawData;
            }
        }

        public class AdobeImageResourceBlockFactory
        {
            /// <summary>
            /// Only three IDs map to a class; every other ID returns null, and Read drops those
            /// blocks.
            /// </summary>
            public static IAdobeImageResourceBlock Create(AdobeResourceBlockIds id, byte[] rawData)
            {
                switch(id)
                {
                    case AdobeResourceBlockIds.AlphaChannelNames:
                        return new AlphaChannels1006(rawData);
                    case AdobeResourceBlockIds.UnicodeAlphaNames:
                        return new UnicodeAlphaChannels1045(rawData);
                    case AdobeResourceBlockIds.AlphaIdentifiers:
                        return new AlphaIdentifiers1053(rawData);
                }

                return null;
            }            
        }

        public class AdobeImageResourceSection
        {
            // Adobe photoshop image resources are terminated by padded array of 0's
            // See http://www.fileformat.info/format/tiff/corion-photoshop.htm
            public static IList<IAdobeImageResourceBlock> Read(BitMiracle.LibTiff.Classic.FieldValue[] ar)
            {
                IList<IAdobeImageResourceBlock> adobeImageResourceBlocks = new List<IAdobeImageResourceBlock>();
                // The loop is bounded by this declared count and also by the real array length,
                // because the two are checked separately.
                int count = ar[0].ToInt();
                byte[] rawData = ar[1].ToByteArray();

                int byteCounter = 0;
                while(byteCounter < (count - 1))
                {
                    // At least 6 bytes (the 4-byte signature plus the 2-byte ID) must remain, or
                    // the reads below would run past the array.
                    if(byteCounter > rawData.Length - 6)
                    {
                        break;
                    }

                    // Adobe resources have preceding ascii chars: 8BIM
                    StringBuilder sb = new StringBuilder();
                    for(int k = byteCounter; k < byteCounter + 4; k++)
                    {
                        sb.Append((char)rawData[k]);
                    }
                    if(sb.ToString() != "8BIM")
                    {
                        // Exit ir not preceding ascii char for adobe image resource
                        break;
                    }
                    byteCounter += 4;

                    // Two bytes for the resource id (2 byte big or little endian)
                    int numBytesEx = 2;
                    // The ID is stored big-endian, so on a little-endian host the two bytes are
                    // reversed before ToInt16. For example, bytes 03 ED become ED 03 and read as
                    // 0x03ED, which is 1005.
                    AdobeResourceBlockIds id = (AdobeResourceBlockIds)System.BitConverter.ToInt16(System.BitConverter.IsLittleEndian ? ByteArrayUtils.ReverseBytes(rawData, byteCounter, numBytesEx) : ByteArrayUtils.ExtractBytes(rawData, byteCounter, numBytesEx), 0);
                    byteCounter += numBytesEx;

                    // Block label
                    int namelen = 0;
                    int i = byteCounter;
                    // The name runs up to the first zero byte, or to the end of the data if no
                    // zero byte is found.
                    while(i < rawData.Length && rawData[i] != 0)
                    {
                        ++namelen;
                        ++i;
                    }
                    string name = System.BitConverter.ToString(rawData, byteCounter, namelen);

                    // Incremnet counter as padded even to 2 byets; an empty name takes two zero bytes
                    if(namelen == 0)
                    {
                        // The padding rule maps a name length of 0 to 2 bytes and 3 to 4, and
                        // leaves even lengths unchanged.
                        namelen += 2;
                    }
                    else if(namelen % 2 != 0)
                    {
                        ++namelen;
                    }
                    byteCounter += namelen;

                    // Four bytes for number of remaining bytes in resource block (4 byte big or little endian)
                    numBytesEx = 4;
                    // Four bytes must remain for the size field.
                    if(byteCounter > rawData.Length - numBytesEx)
                    {
                        break;
                    }
                    int numRemainingBytes = System.BitConverter.ToInt32(System.BitConverter.IsLittleEndian ? ByteArrayUtils.ReverseBytes(rawData, byteCounter, numBytesEx) : ByteArrayUtils.ExtractBytes(rawData, byteCounter, numBytesEx), 0);
                    byteCounter += numBytesEx;

                    // A negative size, or one larger than the bytes left, ends parsing instead of
                    // throwing during the copy.
                    if(numRemainingBytes < 0 || numRemainingBytes > rawData.Length - byteCounter)
                    {
                        break;
                    }

                    // remaining bytes
                    byte[] actualData = ByteArrayUtils.ExtractBytes(rawData, byteCounter, numRemainingBytes);

                    IAdobeImageResourceBlock irb = AdobeImageResourceBlockFactory.Create(id, actualData);

                    if(irb != null)
                    {
                        adobeImageResourceBlocks.Add(irb);
                    }

                    // The counter skips the whole payload, even for blocks the factory did not
                    // build.
                    byteCounter += numRemainingBytes;

                    // Padded as even
                    if((byteCounter % 2) != 0)
                    {
                        // Records start on even offsets; for example, a 7-byte payload that starts
                        // at offset 20 ends at 27, and the next record starts at 28.
                        ++byteCounter;
                    }
                }

                return adobeImageResourceBlocks;
            }            
        }

        /// <summary>
        /// Decodes the payload as a run of length-prefixed ASCII names, one per alpha channel.
        /// </summary>
        public class AlphaChannels1006 : AdobeImageResourceBlockBase
        {
            private readonly IList<string> alphaChannels = new List<string>();

            public IList<string> AlphaChannels
            {
                get { return alphaChannels; }
            }

            public AlphaChannels1006(byte[] rawData) : base(rawData)
            {
                Id = AdobeResourceBlockIds.AlphaChannelNames;
                ExtractRawData();
            }

            private void ExtractRawData()
            {
                // The encoded string structure is 
                // (1st byte) : Length in bytes of the string name for the alpha channel
                // (2nd byte - need to calcualte offset) : actual string name
                for(int k = 0; k < RawData.Length; ++k)
                {
                    // The post-increment reads the length byte and moves k onto the first
                    // character.
                    int numBytes = RawData[k++];
                    // A length longer than the bytes that remain stops decoding and keeps the
                    // names already read.
                    if(numBytes > RawData.Length - k)
                    {
                        break;
                    }
                    string aName = Encoding.ASCII.GetString(RawData, k, numBytes);
                    AlphaChannels.Add(aName);

                    // -1 because we are anticipating the incrementation in the for loop
                    k += (numBytes - 1);
                }
            }
        }

        /// <summary>
        /// Decodes the payload as a sequence of UTF-16 big-endian names, each preceded by a 4-byte
        /// big-endian character count.
        /// </summary>
        public class UnicodeAlphaChannels1045 : AdobeImageResourceBlockBase
        {            
            public UnicodeAlphaChannels1045(byte[] rawData) : base(rawData)
            {
                Id = AdobeResourceBlockIds.UnicodeAlphaNames;
                AlphaChannels = new List<string>();
                ExtractRawData();
            }

            public IList<string> AlphaChannels { get; private set; }

            private void ExtractRawData()
            {
                int byteCounter = 0;
                while(byteCounter < RawData.Length)
                {
                    // First 4 bytes are the number of chars for the string name. Bytes are little or big endian so reverse if needed
                    if(byteCounter > RawData.Length - 4)
                    {
                        break;
                    }
                    byte[] ar = System.BitConverter.IsLittleEndian ? ByteArrayUtils.ReverseBytes(RawData, byteCounter, 4) : ByteArrayUtils.ExtractBytes(RawData, byteCounter, 4);
                    int charCount = System.BitConverter.ToInt32(ar, 0);
                    byteCounter += 4;
                    // A count below 1, or one needing more bytes than remain, ends decoding.
                    if(charCount < 1 || charCount > (RawData.Length - byteCounter) / 2)
                    {
                        break;
                    }
                    int numChars = 2 * charCount;
                    // The last character of each name is left out of the decode, but the counter
                    // still skips the full count. For a count of 4, the code skips 8 bytes and
                    // decodes 6, which gives 3 characters.
                    string aName = Encoding.BigEndianUnicode.GetString(RawData, byteCounter, numChars - 2);
                    AlphaChannels.Add(aName);
                    byteCounter += numChars;
                }
            }
        }

        public class AlphaIdentifiers1053 : AdobeImageResourceBlockBase
        {
            private readonly IList<string> alphaIdentifiers = new List<string>();

            public IList<string> AlphaIdentifiers
            {
                get
                {
                    return alphaIdentifiers;
                }
            }

            public AlphaIdentifiers1053(byte[] rawData) : base(rawData)
            {
            }
        }

        public class ByteArrayUtils
        {
            public static byte[] ReverseBytes(byte[] inArray, int startIndex, int length)
            {
                // Copies length bytes ending at startIndex + length - 1 in reverse order, so
                // ReverseBytes({1,2,3,4,5}, 1, 3) gives {4,3,2}. This is what turns a big-endian
                // field into the byte order BitConverter reads on little-endian hosts.
                byte[] x = new byte[length];
                int p = startIndex + length - 1;
                for(int i = 0; i < length; i++)
                {
                    x[i] = inArray[p--];
                }

                return x;
            }

            public static byte[] ExtractBytes(byte[] inArray, int startIndex, int length)
            {
                // This is a plain forward copy with no bounds check of its own; each caller in
                // Read and ExtractRawData checks that the range fits before calling.
                byte[] x = new byte[length];
                int p = startIndex;
                for(int i = 0; i < length; i++)
                {
                    x[i] = inArray[p++];
                }

                return x;
            }
        }
    }
}
