/*
 * Parses a binary .smnx stream into an SmnxFile by reading fields strictly in file order through
 * an IArchiveReader. Import first reads four sections that sit back to back with no markers:
 * header, document, settings and tolerance. Each one fills its own part of the SmnxFile. It then
 * finds the target, sample, search and list sections by scanning for four-byte ASCII tags and
 * reads their counted records. Nothing records field offsets, so every read depends on all earlier
 * reads having used up exactly the right number of bytes. Adding, removing or reordering a read
 * shifts every later value.
 */
using Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.CArchive;
using System.Text;

namespace Selratia.ImportExportTools.Infrastructure.Spectramagic
{
    /// <summary>
    /// Holds no state of its own. The only position state is inside the archive reader passed from
    /// method to method. Methods that share one reader must therefore be called in the order the
    /// file lays its fields out.
    /// </summary>
    public static class SmnxReader
    {
        /// <summary>
        /// Import an .smnx stream to an <see cref="SmnxFile"/> instance.
        /// </summary>
        public static SmnxFile Import(Stream smnxStream)
        {
            // One reader wraps the stream for the whole import. Every Read advances it, and the
            // same reader is passed to each section reader in turn.
            var archive = new ArchiveReader(smnxStream);

            // The empty SmnxFile is filled in place. The section readers write into its Frame,
            // Document, Settings, Tolerance, SmnxListSection and ListManager members.
            var smnxFile = new SmnxFile();

            // These calls must stay in this order because it mirrors the file layout. The first
            // four sections have no markers, so each must end exactly where the next begins. The
            // last four each start by scanning for their tag, which passes over any bytes left
            // between sections. The header, which fills Frame, is read before any record that
            // checks Frame.Version.
            ReadHeaderSection(archive, smnxFile);
            ReadDocumentSection(archive, smnxFile);
            ReadSettingsSection(archive, smnxFile);
            ReadToleranceSection(archive, smnxFile);
            ReadTargets(archive, smnxFile);
            ReadSamples(archive, smnxFile);
            ReadSearchData(archive, smnxFile);
            ReadListData(archive, smnxFile);

            return smnxFile;
        }

        /// <summary>
        /// Reads only the leading length-prefixed string, the same field ReadHeaderSection stores
        /// as FileVersion, so a caller can check it without a full import.
        /// </summary>
        public static string? GetFileVersion(Stream smnxStream)
        {
            try
            {
                var archive = new ArchiveReader(smnxStream);
                // The stream is left advanced past this string. A later Import on the same stream
                // would start from here unless the stream is moved back to its beginning first.
                return ReadString(archive);
            }
            catch
            {
                // Any exception while wrapping or reading the stream, such as a stream too short
                // for the length prefix, produces null instead of propagating.
                return null;
            }
        }

        #region Tags
        /// <summary>
        /// These ASCII markers are searched for by ReadTargets, ReadSamples, ReadSearchData and
        /// ReadListData through GotoTag. Each is converted to its four ASCII bytes just before the
        /// scan.
        /// </summary>
        private const string TgtsTag = "TGTS";
        private const string SplsTag = "SPLS";
        private const string SrhsTag = "SRHS";
        private const string SrheTag = "SRHE";
        #endregion

        #region Private Methods
        /// <summary>
        /// Reads the version string and a run of window and grid layout values, then jumps to a
        /// byte marker and reads a fixed run of header values. It then discards a block whose
        /// length comes from two of those values. Every value is stored on Frame exactly as read.
        /// The width of each Read, short or int, must match the file because the next field starts
        /// where this one ends.
        /// </summary>
        private static void ReadHeaderSection(IArchiveReader archive, SmnxFile smnxFile)
        {
            // This first string is the same one GetFileVersion returns.
            string fileVersion = ReadString(archive);

            smnxFile.Frame.FileVersion = fileVersion;

            // The two leading values are shorts and the window positions that follow are ints;
            // swapping a width would misalign everything after it.
            archive.Read(out short showListWindow);
            smnxFile.Frame.ShowListWindow = showListWindow;

            archive.Read(out short listWindowStyle);
            smnxFile.Frame.ListWindowStyle = listWindowStyle;

            archive.Read(out int windowLeftPosition);
            smnxFile.Frame.WindowLeftPosition = windowLeftPosition;

            archive.Read(out int listWindowTopPosition);
            smnxFile.Frame.ListWindowTopPosition = listWindowTopPosition;

            archive.Read(out int listWindowWidth);
            smnxFile.Frame.ListWindowWidth = listWindowWidth;

            archive.Read(out int listWindowsHeight);
            smnxFile.Frame.ListWindowsHeight = listWindowsHeight;

            archive.Read(out int splitxPosition);
            smnxFile.Frame.SplitXPosition = splitxPosition;

            archive.Read(out int splitYPosition);
            smnxFile.Frame.SplitYPosition = splitYPosition;

            archive.Read(out int canvasWindowsTabCount);
            smnxFile.Frame.CanvasWindowsTabCount = canvasWindowsTabCount;

            archive.Read(out int tabCountValue);
            smnxFile.Frame.TabCountValue = tabCountValue;

            archive.Read(out int tabViewType);
            smnxFile.Frame.TabViewType = tabViewType;

            // A string sits between the int fields, so this section is not a fixed-size block.
            // Where it ends depends on this string's length prefix.
            string tabViewString = ReadString(archive);
            smnxFile.Frame.TabViewString = tabViewString;

            archive.Read(out int currentTabValue);
            smnxFile.Frame.CurrentTabValue = currentTabValue;

            archive.Read(out short gridListWidthSize);
            smnxFile.Frame.GridListWidthSize = gridListWidthSize;

            archive.Read(out short gridListWidthData);
            smnxFile.Frame.GridListWidthData = gridListWidthData;

            archive.Read(out short gridListHeightSize2);
            smnxFile.Frame.GridListHeightSize = gridListHeightSize2;

            archive.Read(out short gridListHeightData);
            smnxFile.Frame.GridListHeightData = gridListHeightData;

            archive.Read(out short gridCategoryWidthSize);
            smnxFile.Frame.GridCategoryWidthSize = gridCategoryWidthSize;

            archive.Read(out short gridCategoryWidthData);
            smnxFile.Frame.GridCategoryWidthData = gridCategoryWidthData;

            archive.Read(out short gridCategoryHeightSize);
            smnxFile.Frame.GridCategoryHeightSize = gridCategoryHeightSize;

            archive.Read(out short gridCategoryHeightData);
            smnxFile.Frame.GridCategoryHeightData = gridCategoryHeightData;

            archive.Read(out short searchGridWidthSize);
            smnxFile.Frame.SearchGridWidthSize = searchGridWidthSize;

            archive.Read(out short searchGridWidthData);
            smnxFile.Frame.SearchGridWidthData = searchGridWidthData;

            archive.Read(out short searchGridHeightSize);
            smnxFile.Frame.SearchGridHeightSize = searchGridHeightSize;

            archive.Read(out short searchGridHeightData);
            smnxFile.Frame.SearchGridHeightData = searchGridHeightData;

            // Print Information
            GotoTag(archive, [0x11, 0x22, 0x33, 0x44]);

            /* Print BmInfoHeader */
            archive.Read(out short bm);
            // These values follow the byte marker located by the GotoTag call above. Any bytes
            // between the last grid value and the marker are passed over by that scan and not
            // stored.
            smnxFile.Frame.Bm = bm;

            archive.Read(out int nr90058);
            smnxFile.Frame.Nr90058 = nr90058;

            archive.Read(out short nr0);
            smnxFile.Frame.Nr0 = nr0;

            archive.Read(out short nr01);
            smnxFile.Frame.Nr01 = nr01;

            archive.Read(out int offBits);
            smnxFile.Frame.OffBits = offBits;

            archive.Read(out int size);
            smnxFile.Frame.Size = size;

            archive.Read(out int width);
            smnxFile.Frame.Width = width;

            archive.Read(out int height);
            smnxFile.Frame.Height = height;

            archive.Read(out short planes1);
            smnxFile.Frame.Planes1 = planes1;

            archive.Read(out short bitCount32);
            smnxFile.Frame.BitCount32 = bitCount32;

            archive.Read(out int compression0);
            smnxFile.Frame.Compression0 = compression0;

            archive.Read(out int sizeImage);
            smnxFile.Frame.SizeImage = sizeImage;

            archive.Read(out int xPelsPerMeter);
            smnxFile.Frame.XPelsPerMeter = xPelsPerMeter;

            archive.Read(out int yPelsPerMeter);
            smnxFile.Frame.YPelsPerMeter = yPelsPerMeter;

            archive.Read(out int clrUsed);
            smnxFile.Frame.ClrUsed = clrUsed;

            archive.Read(out int clrImportant);
            smnxFile.Frame.ClrImportant = clrImportant;

            archive.Read(out int rgbquad);
            smnxFile.Frame.Rgbquad = rgbquad;

            // sizeImage and size are two of the values just read, and their sum is consumed
            // without being stored. This leaves the reader at the first document field. For
            // example, sizeImage 1200 and size 40 skip 1240 bytes. A sum of zero or less reads
            // nothing.
            Skip(archive, sizeImage + size);
        }

        /// <summary>
        /// Reads the observer and three illuminants as id and string pairs, then a bank number, a
        /// one-byte bank field and four ints kept as Dummy1 to Dummy4. Nothing here interprets the
        /// four trailing ints. Reading them is still what places the reader at the start of the
        /// settings section.
        /// </summary>
        private static void ReadDocumentSection(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int observerId);
            smnxFile.Document.ObserverId = observerId;

            string observerString = ReadString(archive);
            smnxFile.Document.ObserverString = observerString;

            archive.Read(out int primaryIlluminantId);
            smnxFile.Document.PrimaryIlluminantId = primaryIlluminantId;

            string primaryIlluminantString = ReadString(archive);
            smnxFile.Document.PrimaryIlluminantString = primaryIlluminantString;

            archive.Read(out int secondaryIlluminantId);
            smnxFile.Document.SecondaryIlluminantId = secondaryIlluminantId;

            string secondaryIlluminantString = ReadString(archive);
            smnxFile.Document.SecondaryIlluminantString = secondaryIlluminantString;

            archive.Read(out int tertiaryIlluminantId);
            smnxFile.Document.TertiaryIlluminantId = tertiaryIlluminantId;

            string tertiaryIlluminantString = ReadString(archive);
            smnxFile.Document.TertiaryIlluminantString = tertiaryIlluminantString;

            archive.Read(out int bankNumber);
            smnxFile.Document.BankNumber = bankNumber;

            // This field is a single byte between two ints, so the four ints after it start one
            // byte after BankNumber ends.
            archive.Read(out byte bankInformation);
            smnxFile.Document.BankInformation = bankInformation;

            archive.Read(out int dummy1);
            smnxFile.Document.Dummy1 = dummy1;

            archive.Read(out int dummy2);
            smnxFile.Document.Dummy2 = dummy2;

            archive.Read(out int dummy3);
            smnxFile.Document.Dummy3 = dummy3;

            archive.Read(out int dummy4);
            smnxFile.Document.Dummy4 = dummy4;
        }

        /// <summary>
        /// Reads the settings block, which is framed by the TagBegin and TagEnd strings. Both are
        /// stored as read and nothing checks their content. Two counted lists are embedded
        /// mid-block: ReadUserFormula after WarningFlag and ReadItemList after the footer string.
        /// Their entry counts decide how many bytes come before the colour values that follow.
        /// </summary>
        private static void ReadSettingsSection(IArchiveReader archive, SmnxFile smnxFile)
        {
            string tagBegin = ReadString(archive);
            smnxFile.Settings.TagBegin = tagBegin;

            archive.Read(out int totalJudgmentBackgroundColor);
            smnxFile.Settings.TotalJudgmentBackgroundColor = totalJudgmentBackgroundColor;

            archive.Read(out int totalJudgmentTextColor);
            smnxFile.Settings.TotalJudgmentTextColor = totalJudgmentTextColor;

            archive.Read(out int totalJudgmentFailBackgroundColor);
            smnxFile.Settings.TotalJudgmentFailBackgroundColor = totalJudgmentFailBackgroundColor;

            archive.Read(out int totalJudgmentFailTextColor);
            smnxFile.Settings.TotalJudgmentFailTextColor = totalJudgmentFailTextColor;

            string passString = ReadString(archive);
            smnxFile.Settings.PassString = passString;

            string failString = ReadString(archive);
            smnxFile.Settings.FailString = failString;

            archive.Read(out int itemJudgmentTextColor);
            smnxFile.Settings.ItemJudgmentTextColor = itemJudgmentTextColor;

            archive.Read(out int itemJudgmentFailTextColor);
            smnxFile.Settings.ItemJudgmentFailTextColor = itemJudgmentFailTextColor;

            archive.Read(out int itemJudgmentBackgroundColor);
            smnxFile.Settings.ItemJudgmentBackgroundColor = itemJudgmentBackgroundColor;

            archive.Read(out int itemJudgmentFailBackgroundColor);
            smnxFile.Settings.ItemJudgmentFailBackgroundColor = itemJudgmentFailBackgroundColor;

            archive.Read(out int ItemJudgmentWarningTextColor);
            smnxFile.Settings.ItemJudgmentWarningTextColor = ItemJudgmentWarningTextColor;

            archive.Read(out int itemJudgmentWarningBackgroundColor);
            smnxFile.Settings.ItemJudgmentWarningBackgroundColor = itemJudgmentWarningBackgroundColor;

            string warningString = ReadString(archive);
            smnxFile.Settings.WarningString = warningString;

            archive.Read(out int totalJudgmentWarningTextColor);
            smnxFile.Settings.TotalJudgmentWarningTextColor = totalJudgmentWarningTextColor;

            archive.Read(out int totalJudgmentWarningBackgroundColor);
            smnxFile.Settings.TotalJudgmentWarningBackgroundColor = totalJudgmentWarningBackgroundColor;

            archive.Read(out int warningLevel);
            smnxFile.Settings.WarningLevel = warningLevel;

            archive.Read(out short warningFlag);
            smnxFile.Settings.WarningFlag = warningFlag;

            // ReadUserFormula reads a count and that many formula entries. It must stay between
            // WarningFlag and TargetAutoNamingFlag, where the file places them.
            ReadUserFormula(archive, smnxFile);

            archive.Read(out short targetAutoNamingFlag);
            smnxFile.Settings.TargetAutoNamingFlag = targetAutoNamingFlag;

            archive.Read(out short sampleAutoNamingFlag);
            smnxFile.Settings.SampleAutoNamingFlag = sampleAutoNamingFlag;

            archive.Read(out int targetComboSelect);
            smnxFile.Settings.TargetComboSelect = targetComboSelect;

            string targetAutoNamingString = ReadString(archive);
            smnxFile.Settings.TargetAutoNamingString = targetAutoNamingString;

            archive.Read(out int targetNumberCounter);
            smnxFile.Settings.TargetNumberCounter = targetNumberCounter;

            archive.Read(out int sampleComboSelect);
            smnxFile.Settings.SampleComboSelect = sampleComboSelect;

            string sampleAutoNamingString = ReadString(archive);
            smnxFile.Settings.SampleAutoNamingString = sampleAutoNamingString;

            archive.Read(out int sampleNumberCounter);
            smnxFile.Settings.SampleNumberCounter = sampleNumberCounter;

            archive.Read(out int targetSelect);
            smnxFile.Settings.TargetSelect = targetSelect;

            archive.Read(out int treeViewBackgroundColor);
            smnxFile.Settings.TreeViewBackgroundColor = treeViewBackgroundColor;

            archive.Read(out short showStaticsFlagInList);
            smnxFile.Settings.ShowStaticsFlagInList = showStaticsFlagInList;

            archive.Read(out short statisticsMaxFlagInList);
            smnxFile.Settings.StatisticsMaxFlagInList = statisticsMaxFlagInList;

            archive.Read(out short statisticsMinFlagInList);
            smnxFile.Settings.StatisticsMinFlagInList = statisticsMinFlagInList;

            archive.Read(out short statisticsMeanFlagInList);
            smnxFile.Settings.StatisticsMeanFlag = statisticsMeanFlagInList;

            archive.Read(out short statisticsStdDevFlag);
            smnxFile.Settings.StatisticsStdDevFlag = statisticsStdDevFlag;

            archive.Read(out short statisticsNoFail);
            smnxFile.Settings.StatisticsNoFail = statisticsNoFail;

            archive.Read(out short statisticsPassRatio);
            smnxFile.Settings.StatisticsPassRatio = statisticsPassRatio;

            archive.Read(out short statisticsRangeCheck);
            smnxFile.Settings.StatisticsRangeCheck = statisticsRangeCheck;

            archive.Read(out short showLinkedTargetFlag);
            smnxFile.Settings.ShowLinkedTargetFlag = showLinkedTargetFlag;

            archive.Read(out short autoAdjustColWidthFlag);
            smnxFile.Settings.AutoAdjustColWidthFlag = autoAdjustColWidthFlag;

            archive.Read(out int listViewLiked);
            smnxFile.Settings.ListViewLiked = listViewLiked;

            archive.Read(out int listViewStatics);
            smnxFile.Settings.ListViewStatics = listViewStatics;

            archive.Read(out int listViewData);
            smnxFile.Settings.ListViewData = listViewData;

            archive.Read(out int canvasView);
            smnxFile.Settings.CanvasView = canvasView;

            archive.Read(out int canvasViewGrid);
            smnxFile.Settings.CanvasViewGrid = canvasViewGrid;

            archive.Read(out short gridFlag);
            smnxFile.Settings.GridFlag = gridFlag;

            archive.Read(out short editMode);
            smnxFile.Settings.EditMode = editMode;

            archive.Read(out int printViewBackground);
            smnxFile.Settings.PrintViewBackground = printViewBackground;

            archive.Read(out int printViewGrid);
            smnxFile.Settings.PrintViewGrid = printViewGrid;

            archive.Read(out short gridFlagOn);
            smnxFile.Settings.GridFlagOn = gridFlagOn;

            archive.Read(out int statusWindowBackground);
            smnxFile.Settings.StatusWindowBackground = statusWindowBackground;

            archive.Read(out int skinSelectNumber);
            smnxFile.Settings.SkinSelectNumber = skinSelectNumber;

            archive.Read(out short headerFlag);
            smnxFile.Settings.HeaderFlag = headerFlag;

            archive.Read(out int printImageSelectFlag);
            smnxFile.Settings.PrintImageSelectFlag = printImageSelectFlag;

            archive.Read(out short footerFlag);
            smnxFile.Settings.FooterFlag = footerFlag;

            archive.Read(out int printMarginLeft);
            smnxFile.Settings.PrintMarginLeft = printMarginLeft;

            archive.Read(out int printMarginRight);
            smnxFile.Settings.PrintMarginRight = printMarginRight;

            archive.Read(out int printMarginTop);
            smnxFile.Settings.PrintMarginTop = printMarginTop;

            archive.Read(out int printMarginBottom);
            smnxFile.Settings.PrintMarginBottom = printMarginBottom;

            archive.Read(out short directionPortrait);
            smnxFile.Settings.DirectionPortrait = directionPortrait;

            string headerString = ReadString(archive);
            smnxFile.Settings.HeaderString = headerString;

            string footerString = ReadString(archive);
            smnxFile.Settings.FooterString = footerString;

            // ReadItemList reads a count followed by three ints per column. ListZoomRatio starts
            // right after the last column entry.
            ReadItemList(archive, smnxFile);

            archive.Read(out int listZoomRatio);
            smnxFile.Settings.ListZoomRatio = listZoomRatio;

            archive.Read(out int ltextColorLight);
            smnxFile.Settings.LTextColorLight = ltextColorLight;

            archive.Read(out int lbackgroundColorLight);
            smnxFile.Settings.LBackgroundColorLight = lbackgroundColorLight;

            archive.Read(out int ctextColorSaturated);
            smnxFile.Settings.CTextColorSaturated = ctextColorSaturated;

            archive.Read(out int cbackgroundColorSaturated);
            smnxFile.Settings.CBackgroundColorSaturated = cbackgroundColorSaturated;

            archive.Read(out int ltextColorDark);
            smnxFile.Settings.LTextColorDark = ltextColorDark;

            archive.Read(out int lbackgroundColorDark);
            smnxFile.Settings.LBackgroundColorDark = lbackgroundColorDark;

            archive.Read(out int ctextColorSaturated1);
            smnxFile.Settings.CTextColorSaturated1 = ctextColorSaturated1;

            archive.Read(out int cbackgroundColorLessSaturated);
            smnxFile.Settings.CBackgroundColorLessSaturated = cbackgroundColorLessSaturated;

            archive.Read(out int htextColorRedder);
            smnxFile.Settings.HTextColorRedder = htextColorRedder;

            archive.Read(out int hbackgroundColorRedder);
            smnxFile.Settings.HBackgroundColorRedder = hbackgroundColorRedder;

            archive.Read(out int htextColorYellow);
            smnxFile.Settings.HTextColorYellow = htextColorYellow;

            archive.Read(out int hbackgroundColorYellow);
            smnxFile.Settings.HBackgroundColorYellow = hbackgroundColorYellow;

            archive.Read(out int htextColorGreener);
            smnxFile.Settings.HTextColorGreener = htextColorGreener;

            archive.Read(out int hbackgroundColorGreener);
            smnxFile.Settings.HBackgroundColorGreener = hbackgroundColorGreener;

            archive.Read(out int htextColorBluer);
            smnxFile.Settings.HTextColorBluer = htextColorBluer;

            archive.Read(out int hbackgroundColorBluer);
            smnxFile.Settings.HBackgroundColorBluer = hbackgroundColorBluer;

            archive.Read(out int atextColorLessRed);
            smnxFile.Settings.ATextColorLessRed = atextColorLessRed;

            archive.Read(out int abackgroundColorLessRed);
            smnxFile.Settings.ABackgroundColorLessRed = abackgroundColorLessRed;

            archive.Read(out int btextColorLessYellow);
            smnxFile.Settings.BTextColorLessYellow = btextColorLessYellow;

            archive.Read(out int bbackgroundColorLessYellow);
            smnxFile.Settings.BBackgroundColorLessYellow = bbackgroundColorLessYellow;

            archive.Read(out int atextColorLessGreen);
            smnxFile.Settings.ATextColorLessGreen = atextColorLessGreen;

            archive.Read(out int abackgroundColorLessGreen);
            smnxFile.Settings.ABackgroundColorLessGreen = abackgroundColorLessGreen;

            archive.Read(out int btextColorLessBlue);
            smnxFile.Settings.BTextColorLessBlue = btextColorLessBlue;

            archive.Read(out int bbackgroundColorLessBlue);
            smnxFile.Settings.BBackgroundColorLessBlue = bbackgroundColorLessBlue;

            archive.Read(out int dDummy1);
            smnxFile.Settings.DDummy1 = dDummy1;

            // Single-byte fields start here: a flag and three bytes stored as ByteDummy1 to
            // ByteDummy3, followed by two more ints.
            archive.Read(out byte colorAssessmentTextFlag);
            smnxFile.Settings.ColorAssessmentTextFlag = colorAssessmentTextFlag;

            archive.Read(out byte byteDummy1);
            smnxFile.Settings.ByteDummy1 = byteDummy1;

            archive.Read(out byte byteDummy2);
            smnxFile.Settings.ByteDummy2 = byteDummy2;

            archive.Read(out byte byteDummy3);
            smnxFile.Settings.ByteDummy3 = byteDummy3;

            archive.Read(out int dDummy2);
            smnxFile.Settings.DDummy2 = dDummy2;

            archive.Read(out int dDummy3);
            smnxFile.Settings.DDummy3 = dDummy3;

            // The closing string is read like any other string and kept on Settings. It is not
            // compared with TagBegin.
            string tagEnd = ReadString(archive);
            smnxFile.Settings.TagEnd = tagEnd;
        }

        /// <summary>
        /// Reads global tolerance banks, print rectangles, a chain of count-prefixed arrays, two
        /// preset blocks, signal colour and CmCs entries, and statistics flags. There is no marker
        /// to realign on, so the TGTS scan in ReadTargets starts from wherever this method stops.
        /// Fixed skips of three and two bytes follow the two preset flags, and those bytes are
        /// discarded.
        /// </summary>
        private static void ReadToleranceSection(IArchiveReader archive, SmnxFile smnxFile)
        {
            // Item banks come before parameter banks. Each is a count followed by that many banks.
            ReadToleranceItemCount(archive, smnxFile);
            ToleranceParameterCount(archive, smnxFile);

            archive.Read(out int rectHeaderLeft);
            smnxFile.Tolerance.RectHeaderLeft = rectHeaderLeft;

            archive.Read(out int rectHeaderTop);
            smnxFile.Tolerance.RectHeaderTop = rectHeaderTop;

            archive.Read(out int rectHeaderRight);
            smnxFile.Tolerance.RectHeaderRight = rectHeaderRight;

            archive.Read(out int rectHeaderBottom);
            smnxFile.Tolerance.RectHeaderBottom = rectHeaderBottom;

            archive.Read(out int rectFooterLeft);
            smnxFile.Tolerance.RectFooterLeft = rectFooterLeft;

            archive.Read(out int rectFooterTop);
            smnxFile.Tolerance.RectFooterTop = rectFooterTop;

            archive.Read(out int rectFooterRight);
            smnxFile.Tolerance.RectFooterRight = rectFooterRight;

            archive.Read(out int rectFooterBottom);
            smnxFile.Tolerance.RectFooterBottom = rectFooterBottom;

            archive.Read(out bool viewDisplayHeaderFooterFlag);
            smnxFile.Tolerance.ViewDisplayHeaderFooterFlag = viewDisplayHeaderFooterFlag;

            archive.Read(out bool viewDisplayPrintLayoutFlag);
            smnxFile.Tolerance.ViewDisplayPrintLayoutFlag = viewDisplayPrintLayoutFlag;

            archive.Read(out int viewGridInterval);
            smnxFile.Tolerance.ViewGridInterval = viewGridInterval;

            archive.Read(out int printGridInterval);
            smnxFile.Tolerance.PrintGridInterval = printGridInterval;

            // Bank 
            CountCodeCheckFlag(archive, smnxFile);
            // Together with the CountCodeCheckFlag call above, eight count-prefixed arrays follow
            // in a fixed order, then the fixed-size VisualCheckFlag block. Each helper reads its
            // count, stores it, and assigns entries by index into an array on Tolerance. That
            // array must already have a slot for every entry.
            CountCodeTitle(archive, smnxFile);
            CountCodeTitleDataTarget(archive, smnxFile);
            CountCodeTitleDataSample(archive, smnxFile);
            CountNumberCheck(archive, smnxFile);
            CountNumericTitle(archive, smnxFile);
            CountNumericTitleDataTarget(archive, smnxFile);
            CountNumericTitleDataSample(archive, smnxFile);
            VisualCheckFlag(archive, smnxFile);

            // This flag is followed by three bytes that are skipped. Only then does the path
            // string's length prefix begin.
            archive.Read(out bool presetDataModelShownIn);
            smnxFile.Tolerance.PresetDataModelShownIn = presetDataModelShownIn;

            // The three bytes are consumed without being stored, so the next ReadString reads its
            // length byte from the right place.
            Skip(archive, 3);

            var presetDataModelPath = ReadString(archive);
            smnxFile.Tolerance.PresetDataModelPath = presetDataModelPath;

            // Reads a counted group of titled history lists and one closing bool. The same reader
            // runs again after the second path string below, matching the repeated layout.
            CountPresetEntryWithHistory(archive, smnxFile);

            archive.Read(out bool presetDataModelNumberShowIn);
            smnxFile.Tolerance.PresetDataModelNumberShowIn = presetDataModelNumberShowIn;

            // Two bytes are skipped here, compared with three after the first flag. Each skip
            // matches the bytes that sit before its own path string.
            Skip(archive, 2);

            var presetDataModelNumberPath = ReadString(archive);
            smnxFile.Tolerance.PresetDataModelNumberPath = presetDataModelNumberPath;

            CountPresetEntryWithHistory(archive, smnxFile);

            // Two strings come first, then four colour ints in the order OK text, OK background,
            // NG text, NG background.
            var signalColorIndexOkString = ReadString(archive);
            smnxFile.Tolerance.SignalColorIndexOkString = signalColorIndexOkString;

            var signalColorIndexNgString = ReadString(archive);
            smnxFile.Tolerance.SignalColorIndexNgString = signalColorIndexNgString;

            archive.Read(out int signalColorIndexOkStringColor);
            smnxFile.Tolerance.SignalColorIndexOkStringColor = signalColorIndexOkStringColor;

            archive.Read(out int signalColorIndexOkBackGroundColor);
            smnxFile.Tolerance.SignalColorIndexOkBackGroundColor = signalColorIndexOkBackGroundColor;

            archive.Read(out int signalColorIndexNgStringColor);
            smnxFile.Tolerance.SignalColorIndexNgStringColor = signalColorIndexNgStringColor;

            archive.Read(out int signalColorIndexNgBackGroundColor);
            smnxFile.Tolerance.SignalColorIndexNgBackGroundColor = signalColorIndexNgBackGroundColor;

            // Signal colour entries and the CmCs block are both count-prefixed, so their sizes
            // vary from file to file.
            CountSignalColorIndex(archive, smnxFile);
            CmCs(archive, smnxFile);

            archive.Read(out int targetSelectionCountInCssMode);
            smnxFile.Tolerance.TargetSelectionCountInCssMode = targetSelectionCountInCssMode;

            archive.Read(out int matchParam);
            smnxFile.Tolerance.MatchParam = matchParam;

            // Read as a float, while the CmCs coordinates above are read as doubles; the widths
            // are not interchangeable.
            archive.Read(out float maxValueComparison);
            smnxFile.Tolerance.MaxValueComparison = maxValueComparison;

            var toSetGroupTraits = ReadString(archive);
            smnxFile.Tolerance.ToSetGroupTraits = toSetGroupTraits;

            archive.Read(out short statisticsMaxFlag);
            smnxFile.Tolerance.StatisticsMaxFlag = statisticsMaxFlag;

            archive.Read(out short statisticsMinFlag);
            smnxFile.Tolerance.StatisticsMinFlag = statisticsMinFlag;

            archive.Read(out short statisticsMeanFlag);
            smnxFile.Tolerance.StatisticsMeanFlag = statisticsMeanFlag;

            archive.Read(out short statisticsStdFlag);
            smnxFile.Tolerance.StatisticsStdFlag = statisticsStdFlag;

            archive.Read(out short statRangeCheckFlag);
            smnxFile.Tolerance.StatRangeCheckFlag = statRangeCheckFlag;

            archive.Read(out int allStateCount);
            smnxFile.Tolerance.AllStateCount = allStateCount;
        }

        /// <summary>
        /// Scans forward to the TGTS marker and reads the counted target records into
        /// TargetBaseDataList. isTarget is true only here, which makes every target record carry a
        /// full tolerance block even when its item count is zero.
        /// </summary>
        private static void ReadTargets(IArchiveReader archive, SmnxFile smnxFile)
        {
            // The tag string becomes its four ASCII bytes, and GotoTag compares those bytes one by
            // one against the stream.
            var encoding = new ASCIIEncoding();
            GotoTag(archive, encoding.GetBytes(TgtsTag));

            ReadBaseData(archive, smnxFile, smnxFile.SmnxListSection.TargetBaseDataList, true);
        }

        /// <summary>
        /// Uses the same pattern for sample records under SPLS. With isTarget false, a sample whose
        /// tolerance item count is zero has no tolerance block.
        /// </summary>
        private static void ReadSamples(IArchiveReader archive, SmnxFile smnxFile)
        {
            var encoding = new ASCIIEncoding();
            GotoTag(archive, encoding.GetBytes(SplsTag));
            ReadBaseData(archive, smnxFile, smnxFile.SmnxListSection.SampleBaseDataList, false);
        }

        /// <summary>
        /// Search records use the SRHS marker and the sample record layout, with isTarget false.
        /// </summary>
        private static void ReadSearchData(IArchiveReader archive, SmnxFile smnxFile)
        {
            var encoding = new ASCIIEncoding();
            GotoTag(archive, encoding.GetBytes(SrhsTag));
            ReadBaseData(archive, smnxFile, smnxFile.SmnxListSection.SearchBaseDataList, false);
        }

        /// <summary>
        /// The SRHE marker is followed by list-manager data rather than base-data records, so
        /// ReadListManagerData reads it.
        /// </summary>
        private static void ReadListData(IArchiveReader archive, SmnxFile smnxFile)
        {
            var encoding = new ASCIIEncoding();
            GotoTag(archive, encoding.GetBytes(SrheTag));
            ReadListManagerData(archive, smnxFile.ListManager);
        }

        /// <summary>
        /// Reads one record in file order and returns it for the caller to append. Variable-length
        /// parts are read by helpers at fixed points in the sequence: colour data, instrument
        /// attributes, the tolerance block and supplementary titles. Each helper ends where the
        /// next plain field starts. The record closes with TagEnd, which is stored and not checked.
        /// </summary>
        private static SmnxBaseData ReadBaseData(IArchiveReader archive, SmnxFile smnxFile, bool isTarget)
        {
            var baseData = new SmnxBaseData();

            var Tag = ReadString(archive);
            baseData.Tag = Tag;

            archive.Read(out int number);
            baseData.Number = number;

            var name = ReadString(archive);
            baseData.Name = name;

            var comment = ReadString(archive);
            baseData.Comment = comment;

            // TargetSample and DemoRef are single bytes, so the colour data starts two bytes after
            // the comment string ends.
            archive.Read(out byte targetSample);
            baseData.TargetSample = targetSample;

            archive.Read(out byte demoRef);
            baseData.DemoRef = demoRef;

            // Reads either spectral values or XYZ data, depending on the count it reads first.
            // SpectraValueCount describes both layouts.
            SpectraValueCount(archive, baseData);

            archive.Read(out int pseudoColor);
            baseData.PseudoColor = pseudoColor;

            archive.Read(out int graphColor);
            baseData.GraphColor = graphColor;

            string imageFilepath = ReadString(archive);
            baseData.ImageFilepath = imageFilepath;

            archive.Read(out float pointX);
            baseData.PointX = pointX;

            archive.Read(out float pointY);
            baseData.PointY = pointY;

            archive.Read(out int markColor);
            baseData.MarkColor = markColor;
            // The instrument attributes sit between MarkColor and DataCount.
            ReadInstrumentAttributeCount(archive, baseData);

            archive.Read(out int dataCount);
            baseData.DataCount = dataCount;

            archive.Read(out int outPutCount);
            baseData.OutputCount = outPutCount;

            archive.Read(out int classify);
            baseData.Classify = classify;

            archive.Read(out int maximumWaveLength);
            baseData.MaximumWaveLength = maximumWaveLength;

            archive.Read(out int pitch);
            baseData.Pitch = pitch;

            archive.Read(out int minimumWaveLength);
            baseData.MinimumWaveLength = minimumWaveLength;

            archive.Read(out int targetNumber);
            baseData.TargetNumber = targetNumber;

            var targetName = ReadString(archive);
            baseData.TargetName = targetName;

            archive.Read(out int dummy);
            baseData.Dummy = dummy;

            archive.Read(out int dummy2);
            baseData.Dummy2 = dummy2;

            var folderName = ReadString(archive);
            baseData.FolderName = folderName;

            // Whether the tolerance block is present depends on isTarget and on the item count
            // read inside. The haze values that follow are read in every case.
            ReadToleranceItemOnSample(archive, baseData, isTarget);

            archive.Read(out int masterTargetNumber);
            baseData.MasterTargetNumber = masterTargetNumber;

            var masterTargetName = ReadString(archive);
            baseData.MasterTargetName = masterTargetName;
            // Supplementary titles come after the master target name and before the one-byte
            // VisualJudgment.
            ReadSupplementary(archive, baseData);

            archive.Read(out byte visualJudgment);
            baseData.VisualJudgment = visualJudgment;

            var userName = ReadString(archive);
            baseData.UserName = userName;

            var uniqueId = ReadString(archive);
            baseData.UniqueId = uniqueId;

            var gloss = double.NaN;
            // Gloss is present only when Frame.Version is at least 2.80; otherwise it stays NaN to
            // mark it absent. System.Version compares Major and then Minor as integers, so 2.80
            // means minor 80. Version 2.9, with minor 9, is below it and reads no gloss, while
            // 2.85 reads it.
            if (smnxFile.Frame.Version >= new Version(2, 80))
                archive.Read(out gloss);

            baseData.Gloss = gloss;

            // Uuid is read only from version 2.90 on and otherwise stays 0. A 2.85 file reads
            // gloss but not uuid, and a file at 2.90 or later reads both, gloss first.
            int uuid = 0;
            if (smnxFile.Frame.Version >= new Version(2, 90))
                archive.Read(out uuid);

            baseData.Uuid = uuid;

            // TagEnd closes the record. The next record, if any, starts immediately after it.
            var tagEnd = ReadString(archive);
            baseData.TagEnd = tagEnd;
            return baseData;
        }

        /// <summary>
        /// Reads the active-icon string and parameter, three list counts, sortCount string and int
        /// pairs, and a default search condition value. The three list counts are only stored here;
        /// the records themselves were read from their own tagged sections. Every sort pair is
        /// consumed so that the final int is read from the right position.
        /// </summary>
        private static void ReadListManagerData(IArchiveReader archive, SmnxListManager listManager)
        {
            var activeIconString = ReadString(archive);
            listManager.ActiveIconString = activeIconString;

            archive.Read(out int activeIconParam);
            listManager.ActiveIconParam = activeIconParam;

            archive.Read(out int targetListCount);
            listManager.TargetListCount = targetListCount;

            archive.Read(out int sampleListCount);
            listManager.SampleListCount = sampleListCount;

            archive.Read(out int searchListCount);
            listManager.SearchListCount = searchListCount;

            archive.Read(out int sortCount);
            listManager.SortCount = sortCount;

            // A sortCount of zero or less runs no iterations, so DefaultSearchConditionValue
            // follows SortCount directly.
            for (int i = 0; i < sortCount; i++)
            {
                var sortString = ReadString(archive);
                listManager.SortString = sortString;

                archive.Read(out int sortNumber);
                listManager.SortNumber = sortNumber;
            }

            archive.Read(out int defaultSearchConditionValue);
            listManager.DefaultSearchConditionValue = defaultSearchConditionValue;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Reads a length-prefixed string of single-byte characters. A length byte of 0 to 254
        /// gives the character count directly. 0xFF means the real length follows as two bytes,
        /// converted by BitConverter.ToInt16 in the machine's byte order. Each following byte
        /// becomes a char with the same number, so bytes above 0x7F map to U+0080 to U+00FF.
        /// Example: 03 41 42 43 gives "ABC".
        /// </summary>
        private static string ReadString(IArchiveReader archive)
        {
            archive.Read(out byte[] lengthBytes, 1);
            int length = lengthBytes[0];

            if (length == 0xFF)
            {
                archive.Read(out byte[] bytesToRead, 2);
                // On a little-endian machine, FF 2C 01 gives a length of 300. A two-byte value
                // that converts to a negative number runs no loop iterations and returns an empty
                // string.
                length = BitConverter.ToInt16(bytesToRead, 0);
            }

            // A length of 0 returns String.Empty after consuming only the prefix byte.
            string result = String.Empty;
            for (int i = 0; i < length; i++)
            {
                archive.Read(out byte[] bytesToRead, 1);
                result += (char)bytesToRead[0];
            }

            return result;
        }

        /// <summary>
        /// Reads a count and that many entries, each a title, a numeric title and a bool, into
        /// three parallel arrays. Index i in Title, NumericTitle and Numeric always describes the
        /// same entry. A count of zero still assigns three empty arrays.
        /// </summary>
        private static void ReadSupplementary(IArchiveReader archive, SmnxBaseData baseData)
        {
            archive.Read(out int supplementaryCount);
            baseData.SupplementaryCount = supplementaryCount;

            var titles = new List<string>();
            var numericTitles = new List<string>();
            var numerics = new List<bool>();

            for (int i = 0; i < supplementaryCount; i++)
            {
                var title = ReadString(archive);
                titles.Add(title);

                var numerictitle = ReadString(archive);
                numericTitles.Add(numerictitle);

                archive.Read(out bool numeric);
                numerics.Add(numeric);
            }

            baseData.Title = titles.ToArray();
            baseData.NumericTitle = numericTitles.ToArray();
            baseData.Numeric = numerics.ToArray();
        }

        /// <summary>
        /// Reads a record's colour data in one of two layouts chosen by the leading count. A
        /// positive refCount means that many doubles followed by 20 bytes that are read and
        /// discarded. A count of exactly zero means three optional XYZ triples, a counted list of
        /// illuminant ids and one observer int. A negative count matches neither branch, and
        /// nothing more is read here.
        /// </summary>
        private static void SpectraValueCount(IArchiveReader archive, SmnxBaseData baseData)
        {
            archive.Read(out int refCount);
            baseData.ColorData.RefCount = refCount;

            if (refCount > 0)
            {
                var refTraValues = new List<double>();
                for (int i = 0; i < refCount; i++)
                {
                    archive.Read(out double refTraValue);
                    refTraValues.Add(refTraValue);
                }
                baseData.ColorData.RefTraValues = refTraValues.ToArray();

                // These 20 bytes are read one at a time and dropped. They must still be consumed
                // so that PseudoColor in the caller starts at the right byte.
                for (int i = 0; i < 20; i++)
                {
                    archive.Read(out byte _);
                }
            }

            // Each XYZ triple has its own int marker, and only the value 3 means three doubles
            // follow. With markers 3, 0, 3, the primary and tertiary triples are read, six doubles
            // in all. HasSecondaryXyz is false and SecondaryXyz is not assigned here.
            if (refCount == 0)
            {
                archive.Read(out int hasPrimaryXyz);
                baseData.ColorData.HasPrimaryXyz = hasPrimaryXyz == 3;

                if (baseData.ColorData.HasPrimaryXyz)
                {
                    baseData.ColorData.PrimaryXyz = new SmnxXyz();
                    archive.Read(out double primaryXyzx);
                    baseData.ColorData.PrimaryXyz.X = primaryXyzx;

                    archive.Read(out double primaryXyzy);
                    baseData.ColorData.PrimaryXyz.Y = primaryXyzy;

                    archive.Read(out double primaryXyzz);
                    baseData.ColorData.PrimaryXyz.Z = primaryXyzz;
                }

                archive.Read(out int hasSecondaryXyz);
                baseData.ColorData.HasSecondaryXyz = hasSecondaryXyz == 3;
                if (baseData.ColorData.HasSecondaryXyz)
                {
                    baseData.ColorData.SecondaryXyz = new SmnxXyz();
                    archive.Read(out double secondaryXyzX);
                    baseData.ColorData.SecondaryXyz.X = secondaryXyzX;

                    archive.Read(out double secondaryXyzY);
                    baseData.ColorData.SecondaryXyz.Y = secondaryXyzY;

                    archive.Read(out double secondaryXyzZ);
                    baseData.ColorData.SecondaryXyz.Z = secondaryXyzZ;
                }

                archive.Read(out int hasTertiaryXyz);
                baseData.ColorData.HasTertiaryXyz = hasTertiaryXyz == 3;

                if (baseData.ColorData.HasTertiaryXyz)
                {
                    baseData.ColorData.TertiaryXyz = new SmnxXyz();
                    archive.Read(out double tertiaryXyzX);
                    baseData.ColorData.TertiaryXyz.X = tertiaryXyzX;

                    archive.Read(out double tertiaryXyzY);
                    baseData.ColorData.TertiaryXyz.Y = tertiaryXyzY;

                    archive.Read(out double tertiaryXyzZ);
                    baseData.ColorData.TertiaryXyz.Z = tertiaryXyzZ;
                }

                // Illuminant ids are kept by position for the first three only. Ids beyond the
                // third are still read to keep the stream aligned, but no case stores them. With a
                // count of 2, only the primary and secondary ids are set.
                archive.Read(out int tertiaryXyzExistenceNumber);
                baseData.ColorData.TertiaryXyzExistenceNumber = tertiaryXyzExistenceNumber;

                for (int i = 0; i < tertiaryXyzExistenceNumber; i++)
                {
                    archive.Read(out int existenceIlluminant);

                    switch (i)
                    {
                        case 0:
                            baseData.ColorData.PrimaryIlluminantId = existenceIlluminant;
                            break;
                        case 1:
                            baseData.ColorData.SecondaryIlluminantId = existenceIlluminant;
                            break;
                        case 2:
                            baseData.ColorData.TertiaryIlluminantId = existenceIlluminant;
                            break;
                    }
                }

                // One observer int is read and copied to all three XYZ observer fields.
                archive.Read(out int observer);
                baseData.ColorData.PrimaryObserverOfXyz = observer;
                baseData.ColorData.SecondaryObserverOfXyz = observer;
                baseData.ColorData.TertiaryObserverOfXyz = observer;
            }
        }

        /// <summary>
        /// Reads a record count, then that many records appended to the caller's list. Entries
        /// already in the list are kept, and a count of zero or less adds nothing.
        /// </summary>
        private static void ReadBaseData(IArchiveReader archive, SmnxFile smnxFile, List<SmnxBaseData> list, bool isTarget)
        {
            archive.Read(out int totalCount);
            for (int i = 0; i < totalCount; i++)
            {
                list.Add(ReadBaseData(archive, smnxFile, isTarget));
            }
        }

        /// <summary>
        /// Settings.Index holds the formula count. Each formula is an int number, then its name,
        /// formula and unit strings, in that order.
        /// </summary>
        private static void ReadUserFormula(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int index);
            smnxFile.Settings.Index = index;

            for (int i = 0; i < index; i++)
            {
                archive.Read(out int number);
                var name = ReadString(archive);
                var formula = ReadString(archive);
                var unit = ReadString(archive);

                smnxFile.Settings.UserFormulas.Add(new SmnxUserFormula(number, name, formula, unit));
            }
        }

        /// <summary>
        /// Reads global tolerance item banks: a bank count, then for each bank an item count and
        /// that many items. Each item is an int number, a float maximum, a float minimum and a
        /// short. The bank is added to the list before its items are read, and they are appended to
        /// that same instance.
        /// </summary>
        private static void ReadToleranceItemCount(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int toleranceItemBankCount);

            for (int i = 0; i < toleranceItemBankCount; i++)
            {
                var toleranceItemBank = new SmnxToleranceItemBank();
                smnxFile.Tolerance.ToleranceItemBanks.Add(toleranceItemBank);

                archive.Read(out int toleranceItemCount);
                smnxFile.Tolerance.ToleranceItemBankCount = toleranceItemCount;

                for (int j = 0; j < toleranceItemCount; j++)
                {
                    archive.Read(out int no);
                    archive.Read(out float maximum);
                    archive.Read(out float minimum);
                    // The last field is read as a short here, while per-record tolerance items end
                    // in a byte. The two layouts differ in width and each read must keep its own.
                    archive.Read(out short dummy);

                    toleranceItemBank.ToleranceItems.Add(new SmnxToleranceItem(no, maximum, minimum, dummy));
                }
            }
        }

        /// <summary>
        /// Reads a record's optional tolerance block, then its haze values. The block is read for
        /// every target, and for other records only when the item count is non-zero. For a sample
        /// with count 0, the next int read is the haze count. The block holds items, a parameter
        /// bank, an on/off byte, counted float parameters, and a count followed by one float only
        /// when it equals 7.
        /// </summary>
        private static void ReadToleranceItemOnSample(IArchiveReader archive, SmnxBaseData baseData, bool isTarget)
        {
            archive.Read(out int toleranceItemOnSampleCount);

            // A target with zero items still reads an empty item list and the rest of the block.
            if (isTarget || toleranceItemOnSampleCount != 0)
            {
                var toleranceItemBank = new SmnxToleranceItemBank();
                for (int j = 0; j < toleranceItemOnSampleCount; j++)
                {
                    archive.Read(out int no);
                    archive.Read(out float maximum);
                    archive.Read(out float minimum);
                    archive.Read(out byte dummy);

                    toleranceItemBank.ToleranceItems.Add(new SmnxToleranceItem(no, maximum, minimum, dummy));
                }
                // Only the item list of this local bank is kept on the record.
                baseData.ToleranceItem = toleranceItemBank.ToleranceItems;

                SmnxToleranceParameterBank parameterBank = ReadToleranceParameterBank(archive);
                baseData.ToleranceParameterBank = parameterBank;

                archive.Read(out byte onOff);
                baseData.AutoTolerance.ToleranceOnOff = onOff;

                archive.Read(out int parameterCount);
                baseData.AutoTolerance.AutoToleranceParameterCount = parameterCount;

                var paraMeter = new List<float>();
                for (int j = 0; j < parameterCount; j++)
                {
                    archive.Read(out float value);
                    paraMeter.Add(value);
                }

                baseData.AutoTolerance.Parameter = paraMeter.ToArray();

                archive.Read(out int ganzParameterCount);
                baseData.GanzParameter.GanzParameterCount = ganzParameterCount;

                // Any other value of ganzParameterCount reads no float, and the haze count follows
                // directly.
                if (ganzParameterCount == 7)
                {
                    archive.Read(out float ganzParameter);
                    baseData.GanzParameter.GanzParameter = ganzParameter;
                }
            }

            // Haze values are read for every record, either after the tolerance block or in its
            // place. With a count of zero, HazeRef is not assigned here.
            archive.Read(out int hazerefcount);
            baseData.HazeCount.HazeCount = hazerefcount;

            if (hazerefcount != 0)
            {
                var hazeRef = new List<double>();
                for (int j = 0; j < hazerefcount; j++)
                {
                    archive.Read(out double Haze);
                    hazeRef.Add(Haze);
                }
                baseData.HazeCount.HazeRef = hazeRef.ToArray();
            }
        }

        /// <summary>
        /// Reads the global parameter bank count and that many banks, using the same bank reader as
        /// per-record tolerance data.
        /// </summary>
        private static void ToleranceParameterCount(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int toleranceParameterBankCount);
            smnxFile.Tolerance.ToleranceParameterBankCount = toleranceParameterBankCount;

            for (int i = 0; i < toleranceParameterBankCount; i++)
            {
                var parameterBank = ReadToleranceParameterBank(archive);
                smnxFile.Tolerance.ToleranceParameterBanks.Add(parameterBank);
            }
        }

        /// <summary>
        /// Reads one bank as a float count and that many floats, so LchParameter ends up with
        /// exactly ToleranceParameterCount entries. For example, a count of 3 consumes three
        /// floats, and 0 gives an empty array.
        /// </summary>
        private static SmnxToleranceParameterBank ReadToleranceParameterBank(IArchiveReader archive)
        {
            archive.Read(out int toleranceParameterCount);
            var parameterBank = new SmnxToleranceParameterBank();
            parameterBank.ToleranceParameterCount = toleranceParameterCount;
            var lchParameter = new List<float>();

            for (int j = 0; j < toleranceParameterCount; j++)
            {
                archive.Read(out float value);
                lchParameter.Add(value);
            }

            parameterBank.LchParameter = lchParameter.ToArray();

            return parameterBank;
        }

        /// <summary>
        /// Reads a count, then that many bools assigned by index into CodeCheck. The array is
        /// assigned into, not grown, so it must already hold at least that many slots.
        /// </summary>
        private static void CountCodeCheckFlag(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int codeCheckFlag);
            smnxFile.Tolerance.CodeCheckFlag = codeCheckFlag;
            for (int i = 0; i < codeCheckFlag; i++)
            {
                archive.Read(out bool codeCheck);
                smnxFile.Tolerance.CodeCheckFlags.CodeCheck[i] = codeCheck;
            }
        }

        /// <summary>
        /// Reads a count, then that many pairs of an int number and a title string.
        /// </summary>
        private static void CountSignalColorIndex(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int signalColorIndexCount);
            smnxFile.Tolerance.SignalColorIndex.SignalColorIndexCount = signalColorIndexCount;
            for (int i = 0; i < signalColorIndexCount; i++)
            {
                archive.Read(out int signalColorIndexNumber);
                smnxFile.Tolerance.SignalColorIndex.SignalColorIndexNumber = signalColorIndexNumber;

                var signalColorIndexTitle = ReadString(archive);
                smnxFile.Tolerance.SignalColorIndex.SignalColorIndexTitle = signalColorIndexTitle;
            }
        }

        /// <summary>
        /// Reads the CmCs value and a count of entries. Each entry has a fixed shape: int index,
        /// title string, bool, int, two doubles, int wavelength and int observer.
        /// </summary>
        private static void CmCs(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int cmCs);
            smnxFile.Tolerance.CmCs.CmCs = cmCs;

            archive.Read(out int countOptionalTolerance);
            smnxFile.Tolerance.CmCs.CountOptionalTolerance = countOptionalTolerance;
            for (int i = 0; i < countOptionalTolerance; i++)
            {
                archive.Read(out int optionalToleranceMappingIndexNumber);
                smnxFile.Tolerance.CmCs.OptionalToleranceMappingIndexNumber = optionalToleranceMappingIndexNumber;

                var optionalToleranceTitle = ReadString(archive);
                smnxFile.Tolerance.CmCs.OptionalToleranceTitle = optionalToleranceTitle;

                archive.Read(out bool flagForSelectedTolerance);
                smnxFile.Tolerance.CmCs.FlagForSelectedTolerance = flagForSelectedTolerance;

                archive.Read(out int countForPolygonalToleranceStruct);
                smnxFile.Tolerance.CmCs.CountForPolygonalToleranceStruct = countForPolygonalToleranceStruct;

                archive.Read(out double xValuesInPolygonalStruct);
                smnxFile.Tolerance.CmCs.XValuesInPolygonalStruct = xValuesInPolygonalStruct;

                archive.Read(out double yValueInPolygonalStruct);
                smnxFile.Tolerance.CmCs.YValueInPolygonalStruct = yValueInPolygonalStruct;

                archive.Read(out int wavelength);
                smnxFile.Tolerance.CmCs.Wavelength = wavelength;

                archive.Read(out int observer);
                smnxFile.Tolerance.CmCs.Observer = observer;
            }
        }

        /// <summary>
        /// Same count-then-strings pattern as the other Count helpers. Titles are assigned by index
        /// into LabelOrTitle, which must already be long enough.
        /// </summary>
        private static void CountCodeTitle(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int CodeTitle);
            smnxFile.Tolerance.CodeTitle = CodeTitle;
            for (int i = 0; i < CodeTitle; i++)
            {
                var labelOrTitle = ReadString(archive);
                smnxFile.Tolerance.CodeTitles.LabelOrTitle[i] = labelOrTitle;
            }
        }

        private static void CountCodeTitleDataTarget(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int CodeTitleDataTarget);
            smnxFile.Tolerance.CodeTitleDataTarget = CodeTitleDataTarget;
            for (int i = 0; i < CodeTitleDataTarget; i++)
            {
                var codeTitleDataTargetIdLabelString = ReadString(archive);
                smnxFile.Tolerance.CodeTitleDataTargets.IdLabelString[i] = codeTitleDataTargetIdLabelString;
            }
        }

        private static void CountCodeTitleDataSample(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int CodeTitleDataSample);
            smnxFile.Tolerance.CodeTitleDataSample = CodeTitleDataSample;
            for (int i = 0; i < CodeTitleDataSample; i++)
            {
                var codeTitleDataSamplesIdLabelString = ReadString(archive);
                smnxFile.Tolerance.CodeTitleDataSamples.IdLabelString[i] = codeTitleDataSamplesIdLabelString;
            }
        }

        /// <summary>
        /// The count here is followed by bools, not strings; each is assigned by index into
        /// NumberCheck.
        /// </summary>
        private static void CountNumberCheck(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int numberCheck);
            smnxFile.Tolerance.NumberCheck = numberCheck;
            for (int i = 0; i < numberCheck; i++)
            {
                archive.Read(out bool optionalToleranceMappingIndexNumber);
                smnxFile.Tolerance.NumberChecks.NumberCheck[i] = optionalToleranceMappingIndexNumber;
            }
        }

        private static void CountNumericTitle(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int numericTitle);
            smnxFile.Tolerance.NumericTitle = numericTitle;
            for (int i = 0; i < numericTitle; i++)
            {
                var numericTitlesIdNumericString = ReadString(archive);
                smnxFile.Tolerance.NumericTitles.IdNumericString[i] = numericTitlesIdNumericString;
            }
        }

        private static void CountNumericTitleDataTarget(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int numericTitleDataTarget);
            smnxFile.Tolerance.NumericTitleDataTarget = numericTitleDataTarget;
            for (int i = 0; i < numericTitleDataTarget; i++)
            {
                var numericTitleDataTargetsIdNumericTitle1 = ReadString(archive);
                smnxFile.Tolerance.NumericTitleDataTargets.IdNumericTitle1[i] = numericTitleDataTargetsIdNumericTitle1;
            }
        }

        private static void CountNumericTitleDataSample(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int numericTitleDataSample);
            smnxFile.Tolerance.NumericTitleDataSample = numericTitleDataSample;
            for (int i = 0; i < numericTitleDataSample; i++)
            {
                var numericTitleDataSamplesIdNumericTitle1 = ReadString(archive);
                smnxFile.Tolerance.NumericTitleDataSamples.IdNumericTitle1[i] = numericTitleDataSamplesIdNumericTitle1;
            }
        }

        /// <summary>
        /// A fixed-size block with no count: two shorts, then three floats.
        /// </summary>
        private static void VisualCheckFlag(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out short visualCheckFlag);
            smnxFile.Tolerance.VisualCheckFlag = visualCheckFlag;

            archive.Read(out short visualCheckPriorityFlag);
            smnxFile.Tolerance.VisualCheck.VisualCheckPriorityFlag = visualCheckPriorityFlag;

            archive.Read(out float fF555ParamValue1);
            smnxFile.Tolerance.VisualCheck.F555ParamValue1 = fF555ParamValue1;

            archive.Read(out float fF555ParamValue2);
            smnxFile.Tolerance.VisualCheck.F555ParamValue2 = fF555ParamValue2;

            archive.Read(out float fF555ParamValue3);
            smnxFile.Tolerance.VisualCheck.F555ParamValue3 = fF555ParamValue3;
        }

        /// <summary>
        /// Reads a count of entries, each made of a title, a count-prefixed list of history strings
        /// and a bool that is read and dropped. One closing bool after the loop is stored as
        /// Numerical.
        /// </summary>
        private static void CountPresetEntryWithHistory(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int countforPresetEntryWithHistory);
            smnxFile.Tolerance.PresetEntryWithHistory.CountForPresetEntryHistory = countforPresetEntryWithHistory;
            for (int i = 0; i < countforPresetEntryWithHistory; i++)
            {
                var supplementaryInformationTitle = ReadString(archive);
                smnxFile.Tolerance.PresetEntryWithHistory.SupplementaryInformationTitle = supplementaryInformationTitle;

                archive.Read(out int historyStringCount);
                smnxFile.Tolerance.PresetEntryWithHistory.HistoryStringCount = historyStringCount;
                var historyList = new List<string>();
                for (int j = 0; j < historyStringCount; j++)
                {
                    var history = ReadString(archive);
                    historyList.Add(history);
                }
                smnxFile.Tolerance.PresetEntryWithHistory.History = historyList.ToArray();

                // This bool is read only to advance past it; its value is not stored, but skipping
                // the read would misalign the next entry.
                archive.Read(out bool kashoB);
            }

            archive.Read(out bool kashoA);
            smnxFile.Tolerance.PresetEntryWithHistory.Numerical = kashoA;
        }

        /// <summary>
        /// Reads a column count and that many triples of column number, show flag and width, all
        /// ints, into ListItems.
        /// </summary>
        private static void ReadItemList(IArchiveReader archive, SmnxFile smnxFile)
        {
            archive.Read(out int listItemCount);
            smnxFile.Settings.ListItemCount = listItemCount;

            for (int i = 0; i < listItemCount; i++)
            {
                archive.Read(out int listColumnNumber);
                archive.Read(out int showFlag);
                archive.Read(out int columnWidth);

                smnxFile.Settings.ListItems.Add(new SmnxListItem(listColumnNumber, showFlag, columnWidth));
            }
        }

        /// <summary>
        /// Consumes and discards the given number of bytes in reads of at most 4096, so a large
        /// skip never asks for one large buffer. Example: 10000 bytes are read as 4096, 4096 and
        /// 1808. A count of zero or less reads nothing.
        /// </summary>
        private static void Skip(IArchiveReader archive, int bytes)
        {
            const int chunkSize = 4096;
            while (bytes > 0)
            {
                int count = Math.Min(bytes, chunkSize);
                archive.Read(out byte[] _, count);
                bytes -= count;
            }
        }

        /// <summary>
        /// Reads a count and that many entries, each an int id, an int settings value and a string.
        /// </summary>
        private static void ReadInstrumentAttributeCount(IArchiveReader archive, SmnxBaseData baseData)
        {
            archive.Read(out int instrumentAttributeCount);

            for (int j = 0; j < instrumentAttributeCount; j++)
            {
                archive.Read(out int id);
                archive.Read(out int settings);
                var settingsString = ReadString(archive);

                // The id is cast to the InstrumentAttribute enum without a range check, so an id
                // the enum does not name is kept as that raw number.
                var attributeId = (SmnxInstrumentAttribute.InstrumentAttribute)id;
                var instrumentAttribute = new SmnxInstrumentAttribute()
                {
                    Id = attributeId,
                    Settings = settings,
                    SettingsString = settingsString
                };

                // Each entry is stored in InstrumentAttributeList under its cast id.
                baseData.InstrumentAttributeList[attributeId] = instrumentAttribute;
            }
        }

        /// <summary>
        /// Arrays of different lengths are unequal; otherwise every position must match. GotoTag is
        /// the only caller.
        /// </summary>
        private static bool ByteArrayCompare(byte[] a1, byte[] a2)
        {
            if (a1.Length != a2.Length)
            {
                return false;
            }

            for (int i = 0; i < a1.Length; i++)
            {
                if (a1[i] != a2[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Finds the next occurrence of tag by keeping a window of tag.Length bytes. It reads that
        /// many bytes, then, while they differ from the tag, drops the first byte and appends one
        /// new byte. On return the reader sits right after the matched tag. Example with TGTS: the
        /// window "xTGT" reads "S", shifts to "TGTS" and matches. A tag already at the current
        /// position matches with no extra reads.
        /// </summary>
        private static void GotoTag(IArchiveReader archive, byte[] tag)
        {
            archive.Read(out byte[] currentTag, tag.Length);

            var tagsEqual = ByteArrayCompare(currentTag, tag);
            while (!tagsEqual)
            {
                archive.Read(out byte[] nextByteTemp, 1);

                //Move Forward
                for (int i = 0; i < tag.Length - 1; i++)
                {
                    // Shifting left by one drops currentTag[0] and frees the last slot for the
                    // byte just read.
                    currentTag[i] = currentTag[i + 1];
                }

                currentTag[tag.Length - 1] = nextByteTemp[0];

                tagsEqual = ByteArrayCompare(currentTag, tag);
            }
        }
        #endregion
    }
}
