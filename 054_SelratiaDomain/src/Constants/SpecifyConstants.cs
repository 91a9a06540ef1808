using System;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Fixed identifiers for particular ingredients. Changing a value makes the code refer to a
    /// different record.
    /// </summary>
    public static class INGREDIENT_GUID
    {
        public static readonly Guid TECHNICAL_BINDER_OID = new Guid("FDD8E344-88C2-41B1-9141-924E0AC311F8");
        public static readonly Guid SOLVENT_OID = new Guid("43BAB577-BEA3-4F94-86E2-1FF1A211CB8F");
    }
    
    /// <summary>
    /// Fixed identifiers for top-level industries. The numbers in the summaries only label the
    /// order of declaration.
    /// </summary>
    public static class INDUSTRY_GUID
    {
        /// <summary>
        /// Industry 1
        /// </summary>
        public static readonly Guid PLASTICS = new Guid("DA90635B-F8E7-416C-940D-291165086B5D");
        
        /// <summary>
        /// Industry 2
        /// </summary>
        public static readonly Guid INKS = new Guid("794CEE1F-1BDB-40CB-8156-5BE92244A7FD");
        
        /// <summary>
        /// Industry 3
        /// </summary>
        public static readonly Guid PAINTS_COATINGS = new Guid("0DB3DA87-AF56-4C95-8F9A-E858F820F84A");

    }

    /// <summary>
    /// Fixed identifiers for sub-industries. Code that relies on matching one of these compares
    /// against the exact Guid, so these values must not be changed.
    /// </summary>
    public static class SUB_INDUSTRY_GUID
    {
        /// <summary>
        /// Sub industry 1
        /// </summary>
        public static readonly Guid AUTO_REFINISH = new Guid("C12DCC05-A77C-49E6-A56F-015DB6952B56");
        
        /// <summary>
        /// Sub industry 2
        /// </summary>
        public static readonly Guid COIL_COATINGS = new Guid("0E8ADD38-FD74-4401-A9C4-1EC8897E35C4");
        
        /// <summary>
        /// Sub industry 3
        /// </summary>
        public static readonly Guid INDUSTRIAL_COATINGS = new Guid("95821DD6-8F2D-4A8C-80EE-39B5F54C00A0");
        
        /// <summary>
        /// Sub industry 4
        /// </summary>
        public static readonly Guid GEL_COATS = new Guid("3C92549D-8AB5-4B68-9097-A29624C1F06D");
        
        /// <summary>
        /// Sub industry 5
        /// </summary>
        public static readonly Guid DECORATIVE_TRADE_SALES = new Guid("75CE6AB4-74E2-4F0A-89F4-BD9395E86FC0");
        
        /// <summary>
        /// Sub industry 6
        /// </summary>
        public static readonly Guid PERFUME = new Guid("B6528C14-5A59-4080-BB52-6641D0ED0C2F");

        /// <summary>
        /// Sub industry 7
        /// </summary>
        public static readonly Guid FLEXO = new Guid("2ECBFA5D-7C88-4A3F-BA68-A30591B73E2E");

        /// <summary>
        /// Sub industry 8
        /// </summary>
        public static readonly Guid UV_FLEXO = new Guid("3C6A4CEE-8035-40E1-BF46-2758DBDBFB68");

        /// <summary>
        /// Sub industry 9
        /// </summary>
        public static readonly Guid UV_LETTERPRESS = new Guid("5AB7D753-00FD-44A5-A430-21CDB16662B8");

        /// <summary>
        /// Sub industry 10
        /// </summary>
        public static readonly Guid UV_OFFSET = new Guid("8EE4FAC2-62CC-4132-9054-265B96E562E6");

        /// <summary>
        /// Sub industry 11
        /// </summary>
        public static readonly Guid UV_SCREEN = new Guid("B0501537-6715-40A6-8CFC-A78ACFC7E7DC");

        /// <summary>
        /// Sub industry 12
        /// </summary>
        public static readonly Guid WB_FLEXO = new Guid("67E2E8C5-2BD5-4461-9352-565AC50B8C09");

        /// <summary>
        /// Sub industry 13
        /// </summary>
        public static readonly Guid WF_FLEXO = new Guid("476AB012-5F05-4F63-9843-4A965A5C5388");

        /// <summary>
        /// Sub industry 14
        /// </summary>
        public static readonly Guid GRAVURE = new Guid("0EE7639D-8030-40F4-955B-B271D6221E8C");

        /// <summary>
        /// Sub industry 15
        /// </summary>
        public static readonly Guid OFFSET = new Guid("4E0410CB-97FC-42E0-B4D3-BC8160E6C8D2");

        /// <summary>
        /// Sub industry 16
        /// </summary>
        public static readonly Guid SCREEN = new Guid("B3A925D5-061D-42A0-ADED-0B9DA5C8C4DA");

        /// <summary>
        /// Sub industry 17
        /// </summary>
        public static readonly Guid UV_CURED = new Guid("561A74A5-94E1-47B1-AED9-65655B73695B");

        /// <summary>
        /// Sub industry 18
        /// </summary>
        public static readonly Guid POLYOLEFINE = new Guid("0F6E3857-C8D0-47A7-9B1D-D9307D365A52");

        /// <summary>
        /// Sub industry 19
        /// </summary>
        public static readonly Guid ENGINEERING_PLASTICS = new Guid("1AF1BB36-CD9F-4A31-9C8A-DD7AA2FBDCDD");

        /// <summary>
        /// Sub industry 20
        /// </summary>
        public static readonly Guid PVC = new Guid("529B0877-58BC-41B6-B04F-F9B4DC4D991F");

        /// <summary>
        /// Sub industry 21
        /// </summary>
        public static readonly Guid FIBERS = new Guid("6C0E7281-668D-4E43-AE9A-D37643AB82BA");
    }
    
    /// <summary>
    /// Fixed identifiers for instrument folders: the root and its history, sample and standard
    /// folders. Guid parsing ignores letter case, so the mixed casing below has no effect.
    /// </summary>
    public static class SPECTROMETER_FOLDERS
    {
        public static readonly Guid ROOT = new Guid("A77757C4-7C4E-4618-AE33-2766CDFFB3A7");
        public static readonly Guid HISTORY = new Guid("F48BC29F-3490-4b41-ABB1-4BF0ED9CAF62");
        public static readonly Guid SAMPLE = new Guid("FA3038B2-87CA-4cc3-99DF-D3808EFC5914");
        public static readonly Guid STANDARD = new Guid("9F5D335D-2915-4711-85FB-B676668A582A");
    }
}
