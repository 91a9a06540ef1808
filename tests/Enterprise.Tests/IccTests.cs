/*
 * Calls the color management wrapper from managed code. The tests cover case-insensitive string
 * comparison, loading IT8/CGATS sheets from a temporary file and reading back the sheet type, a
 * property and data cells, and saving an sRGB profile and reopening it by path. Each test deletes
 * its temp file in an outer finally. The IT8 handle is freed in an inner finally, so it is
 * released before the file is deleted even when an assertion fails.
 */
using System;
using System.IO;
using Selratia.Icc;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Marked unsafe because the wrapper hands back pointers: the IT8 handle is compared with null,
    /// and character pointers are turned into strings with new string.
    /// </summary>
    public unsafe class IccTests
    {
        [Fact]
        public void CmsStrCaseCmpComparesWholeStrings()
        {
            // "Abc" and "aBC" differ only in case and compare equal. "aBD" differs only in its
            // last character, so a nonzero result shows that the comparison reads the whole
            // string.
            Assert.Equal(0, LittleCmsWrapper.cmsstrcasecmp("Abc", "aBC"));
            Assert.NotEqual(0, LittleCmsWrapper.cmsstrcasecmp("Abc", "aBD"));
        }

        [Fact]
        public void It8SheetLoadsFromFileAndReadsBack()
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "CGATS.17\nNUMBER_OF_FIELDS 2\nBEGIN_DATA_FORMAT\nSAMPLE_ID LAB_L\nEND_DATA_FORMAT\nNUMBER_OF_SETS 1\nBEGIN_DATA\nA1 50.5\nEND_DATA\n");
                var it8 = LittleCmsWrapper.cmsIT8LoadFromFile(null, path);
                Assert.True(it8 != null);
                try
                {
                    Assert.Equal("CGATS.17", new string(LittleCmsWrapper.cmsIT8GetSheetType(it8)));
                    // Row 0 is the only set, and column 1 is LAB_L because SAMPLE_ID is column 0,
                    // which gives 50.5.
                    Assert.Equal(50.5, LittleCmsWrapper.cmsIT8GetDataRowColDbl(it8, 0, 1));
                }
                finally { LittleCmsWrapper.cmsIT8Free(it8); }
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void It8PropertyAndDataReadBackByName()
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "CGATS.17\nORIGINATOR \"Selratia\"\nNUMBER_OF_FIELDS 2\nBEGIN_DATA_FORMAT\nSAMPLE_ID LAB_L\nEND_DATA_FORMAT\nNUMBER_OF_SETS 1\nBEGIN_DATA\nA1 50.5\nEND_DATA\n");
                var it8 = LittleCmsWrapper.cmsIT8LoadFromFile(null, path);
                Assert.True(it8 != null);
                try
                {
                    Assert.Equal("Selratia", new string(LittleCmsWrapper.cmsIT8GetProperty(it8, "ORIGINATOR")));
                    // Data is looked up by sample id and field name and comes back as the sheet's
                    // text "50.5", not as a number.
                    Assert.Equal("50.5", new string(LittleCmsWrapper.cmsIT8GetData(it8, "A1", "LAB_L")));
                }
                finally { LittleCmsWrapper.cmsIT8Free(it8); }
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void LcmsSavesAProfileAndOpensItByName()
        {
            var lcms = new Lcms();
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // A new Guid in N format adds 32 characters. The path is padded with x to 8k+4
            // characters so that adding ".icc" makes the length a multiple of 8. For example, 45
            // characters pad to (45+4)/8*8+4 = 52, which gives 56. The target is always longer
            // than the path, so at least one x is added.
            path = path.PadRight((path.Length + 4) / 8 * 8 + 4, 'x') + ".icc"; // name length a multiple of 8
            try
            {
                // The created profile is disposed once it is saved, and the file is then opened by
                // path, so the check reads what was written to disk.
                using (var srgb = lcms.CmsCreate_sRGBProfile())
                    Assert.True(lcms.CmsSaveProfile(srgb, path));
                Assert.True(File.Exists(path));
                using (var opened = lcms.CmsOpenProfile(path))
                    Assert.True(opened.ProfileHandle != UIntPtr.Zero);
            }
            finally { File.Delete(path); }
        }
    }
}
