/*
 * Opens a TIFF file for reading with LibTiff.NET, prints a diagnostic dump to the console, and
 * returns the Tiff handle still open, so closing it is left to the caller. The dump lists the
 * custom tag entries, the IDs of Photoshop resource blocks decoded by
 * AdobeImageResourceSection.Read, and the first value of the strip offset and byte count fields.
 */
using System;
using System.Collections.Generic;
using BitMiracle.LibTiff.Classic;
using Selratia.Services.Legacy.TiffImage.AdobeImageResource;

namespace Selratia.Services.Legacy.TiffImage
{
    public class TiffReader
    {
        public static Tiff Load(string tiffFileName)
        {   
            Tiff image = Tiff.Open(tiffFileName, "r");
            {                
                Console.WriteLine("TAG_LIST");
                Console.WriteLine("-------");
                int tags = image.GetTagListCount();
                // List of all custom Tiff tags
                for (int i = 0; i < tags; i++)
                {
                    Console.WriteLine(image.GetTagListEntry(i));
                }
                Console.WriteLine();

                // Adobe image resource blocks
                Console.WriteLine("ADOBE RESOURCE BLOCK");
                Console.WriteLine("--------------------");
                // Read treats element 0 of this array as the byte count and element 1 as the raw
                // bytes; the null check skips the section when the tag yields nothing.
                FieldValue[] photoshopField = image.GetField(TiffTag.PHOTOSHOP);
                if (photoshopField != null)
                foreach (IAdobeImageResourceBlock irb in AdobeImageResourceSection.Read(photoshopField))
                {
                    // Prints the numeric ID beside its enum name; only the block types the factory
                    // builds are listed.
                    Console.WriteLine("ID = {0}, Name = {1}", (int)irb.Id, irb.Id);
                }
                Console.WriteLine();

                // Standard Tiff fields
                Console.WriteLine("TIFF TAGS");
                Console.WriteLine("---------");
                Console.WriteLine("STRIPOFFSETS = {0}", image.GetField(TiffTag.STRIPOFFSETS)[0]);
                Console.WriteLine("STRIPBYTECOUNTS = {0}", image.GetField(TiffTag.STRIPBYTECOUNTS)[0]);
                Console.WriteLine("TILEOFFSETS = {0}", image.GetField(TiffTag.STRIPOFFSETS)[0]);
                Console.WriteLine("TILEBYTECOUNTS = {0}", image.GetField(TiffTag.STRIPOFFSETS)[0]);

                // The handle is not disposed here because the caller goes on using it.
                return image;
            }            
        }
    }
}
