namespace Selratia.Services.Legacy.TiffImage.AdobeImageResource
{
    /// <summary>
    /// Adobe image resource block IDs
    /// </summary>
    public enum AdobeResourceBlockIds
    {
        /// <summary>
        /// Macintosh print manager print info record 
        /// </summary>
        MacintoshPrintManagerInfo = 1001,

        /// <summary>
        /// Resolution info 
        /// </summary>
        ResolutionInfo = 1005,

        /// <summary>
        /// Alpha channel names 
        /// </summary>
        AlphaChannelNames = 1006,

        /// <summary>
        /// Caption 
        /// </summary>
        Caption = 1008,

        /// <summary>
        /// Border information 
        /// </summary>
        BorderInformation = 1009,

        /// <summary>
        /// Background color 
        /// </summary>
        BackgroundColor = 1010,

        /// <summary>
        /// Print flags 
        /// </summary>
        PrintFlags = 1011,

        /// <summary>
        /// Halftoning information 
        /// </summary>
        HalftoningInfo = 1012,

        /// <summary>
        /// Color halftoning information 
        /// </summary>
        ColorHalftoningInfo = 1013,

        /// <summary>
        /// Duotone halftoning information 
        /// </summary>
        DuoToneHalftoningInfo = 1014,

        /// <summary>
        /// Multichannel transfer function 
        /// </summary>
        MultiChannelTransferFunction = 1015,

        /// <summary>
        /// Color transfer function 
        /// </summary>
        ColorTransferFunction = 1016,

        /// <summary>
        /// Duotone transfer function 
        /// </summary>
        DuoToneTransferFunction = 1017,

        /// <summary>
        /// Duotone image information 
        /// </summary>
        DuoToneImageInfo = 1018,

        /// <summary>
        /// Black and white range 
        /// </summary>
        DotRangeBlackWhite = 1019,

        /// <summary>
        /// EPS options 
        /// </summary>
        EpsOptions = 1021,

        /// <summary>
        /// Quick mask information 
        /// </summary>
        QuickMaskInfo = 1022,

        /// <summary>
        /// Layer state information 
        /// </summary>
        LayerStateInfo = 1024,

        /// <summary>
        /// Working path 
        /// </summary>
        WorkingPath = 1025,

        /// <summary>
        /// Layers group information 
        /// </summary>
        LayersGroupInfo = 1026,

        /// <summary>
        /// IPTC-NAA record 
        /// </summary>
        IptcNaaRecord = 1028,

        /// <summary>
        /// Image mode for raw format files 
        /// </summary>
        ImageModeRawFormat = 1029,

        /// <summary>
        /// JPEG quality 
        /// </summary>
        JpegQuality = 1030,

        /// <summary>
        /// Grid and guides information 
        /// </summary>
        GridAndGuidesInfo = 1032,

        /// <summary>
        /// Thumbnail resource for Photoshop 4.0 only 
        /// </summary>
        ThumbnailPs4 = 1033,

        /// <summary>
        /// copyright flag 
        /// </summary>
        CopyRightFlag = 1034,

        /// <summary>
        /// URL 
        /// </summary>
        Url = 1035,

        /// <summary>
        /// Thumbnail resource 
        /// </summary>
        Thumbnail = 1036,

        /// <summary>
        /// ICC Profile 
        /// </summary>
        IccProfile = 1039,

        /// <summary>
        /// Watermark 
        /// </summary>
        Watermark = 1040,

        /// <summary>
        /// ICC untagged profile 
        /// </summary>
        IccUntaggedProfile = 1041,

        /// <summary>
        /// Effects visible 
        /// </summary>
        EffectsVisible = 1042,

        /// <summary>
        /// Spot halftone 
        /// </summary>
        SpotHalftone = 1043,

        /// <summary>
        /// Seed number 
        /// </summary>
        Seed = 1044,

        /// <summary>
        /// Unicode alpha channel names 
        /// </summary>
        UnicodeAlphaNames = 1045,

        /// <summary>
        /// Indexed color table count 
        /// </summary>
        IndexedColorTableCount = 1046,

        /// <summary>
        /// Transparency index 
        /// </summary>
        TransparencyIndex = 1047,

        /// <summary>
        /// Global altitude 
        /// </summary>
        GlobalAltitude = 1049,

        /// <summary>
        /// Slices information 
        /// </summary>
        Slices = 1050,

        /// <summary>
        /// Workflow URL (Unicode string) 
        /// </summary>
        WorkflowUrl = 0x0033,

        /// <summary>
        /// Jump To XPEP 
        /// </summary>
        JumpToXpep = 1052,

        /// <summary>
        /// Alpha IDs 
        /// </summary>
        AlphaIdentifiers = 1053,

        /// <summary>
        /// URL list(Unicode) 
        /// </summary>
        UrlList = 1054,

        /// <summary>
        /// Version info 
        /// </summary>
        VersionInfo = 1057,

        /// <summary>
        /// Exif data block 1
        /// </summary>
        ExifData1 = 1058,

        /// <summary>
        /// Exif data block 2
        /// </summary>
        ExifData3 = 1059,

        /// <summary>
        /// XMP metadata
        /// </summary>
        XmpMetadata = 1060,

        /// <summary>
        /// Caption digest 
        /// </summary>
        CaptionDigest = 1061,

        /// <summary>
        /// Print scale 
        /// </summary>
        PrintScale = 1062,

        /// <summary>
        /// Pixel Aspect Ratio 
        /// </summary>
        PixelAspectRatio = 1064,

        /// <summary>
        /// Layer comps 
        /// </summary>
        LayerComps = 1065,

        /// <summary>
        /// Alternate duotone colors 
        /// </summary>
        AlternateDuotoneColors = 1066,

        /// <summary>
        /// Alternate spot colors 
        /// </summary>
        AlternateSpotColors = 1067,

        /// <summary>
        /// Layer selection ID(s) 
        /// </summary>
        LayerSelectionId = 1069,

        /// <summary>
        /// HDR toning information 
        /// </summary>
        HdrToningInfo = 1070,

        /// <summary>
        /// Print info CS2 
        /// </summary>
        PrintInfoCs2 = 1071,

        /// <summary>
        /// Layer groups enabled ID 
        /// </summary>
        LayerGroups = 1072,

        /// <summary>
        /// Color samplers resource 
        /// </summary>
        ColorSamplerResources = 1073,

        /// <summary>
        /// Measurement scale 
        /// </summary>
        MeasurementScale = 1074,

        /// <summary>
        /// Timeline information 
        /// </summary>
        TimeLineInfo = 1075,

        /// <summary>
        /// Sheet disclosure  
        /// </summary>
        SheetDisclosure = 1076,

        /// <summary>
        /// Display information 
        /// </summary>
        DisplayInfo = 1077,

        /// <summary>
        /// Onion skins 
        /// </summary>
        OnionSkins = 1078,

        /// <summary>
        /// Count Information 
        /// </summary>
        CountInfo = 1080,

        /// <summary>
        /// Print info CS5 
        /// </summary>
        PrintInfoCs5 = 1082,

        /// <summary>
        /// Print style 
        /// </summary>
        PaintStyle = 1083,

        /// <summary>
        /// Macintosh NS printer diver print info 
        /// </summary>
        MacintoshNsPrintInfo = 1084,

        /// <summary>
        /// Windows dev mode 
        /// </summary>
        WindowsDevMode = 1085,

        /// <summary>
        /// Auto saved file path 
        /// </summary>
        AutoSaveFilePath = 1086,

        /// <summary>
        /// Auto saved format 
        /// </summary>
        AutoSaveFormat = 1087,

        /// <summary>
        /// Path information (saved paths) 
        /// </summary>
        ClippingPathName = 2999,

        /// <summary>
        /// Plug-in resource(s) 
        /// </summary>
        ImageReadyVariables = 7000,

        /// <summary>
        /// Image Ready data sets 
        /// </summary>
        ImageReadyDataSets = 7001,

        /// <summary>
        /// Lightroom workflow 
        /// </summary>
        LightroomWorkflow = 8000,

        /// <summary>
        /// Print flags 
        /// </summary>
        PrintFlagsInfo = 10000
    }
}
