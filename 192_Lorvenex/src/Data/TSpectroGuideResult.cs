namespace Lorvenex.Data
{
    public enum TSpectroGuideIndices
    {
        // Whiteness
        WI_E313_73 = 0, // ASTM-313, ASTM-E-73
        WI_CIE_E313,    // ASTM-313, CIE
        WI_Berger,      // Berger
        YI_E313_73, // ASTM-313, ASTM-313-E
        YI_CIE_E313,    // ASTM-313, CIE
        YI_D1925,   // ASTM-1925
        GS,         // Metallic sparkle / Glitter sparkle
        SSR,    // Metallic silicate sparkle

        Jetness_My,//Jetness,My(MY/FL) , Coloroslogie computation 
        Jetness_Mc,//Jetness.Mc(Mc / FL), Coloroslogie computation 
        Jetness_dM,//Jetness.DeltaM(MY, FL), Coloroslogie computation

        MI,

        Opacity, // Opacity

        Reserved3,
        /// <summary>
        /// Pinned to 15 so the members that follow keep fixed numbers; Reserved5 is 16 and Ts is
        /// 19.
        /// </summary>
        Reserved4 = 15,
        Reserved5,

        AppTs,
        TsMax,
        /// <summary>
        /// With WI_E313_73 at 0, Ts is 19, so this enum holds 20 members, matching eIN_COUNT.
        /// </summary>
        Ts,        // TS = TDindex
    }

    // View type
    public enum TSpectroGuideMeasureType
    {
        Online = 0,//Online,
        StandardOnline = 1,//StandarOnline,
        OpacityOnline = 2,//OpacityOnline,
        Difference = 3,//Difference,
        Absolute = 4,//Absolute,
        QuickCheck = 5,//QuickCheck,
        Standard = 6,// Standard,
        Organizer = 7,// Organizer
        Autostandard = 8,// Autostandard
        Opacity = 9,// Absolute for Opacity
    }
}
