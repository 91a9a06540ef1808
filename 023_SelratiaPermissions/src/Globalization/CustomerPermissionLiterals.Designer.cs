namespace Selratia.Permissions.Globalization
{
    /// <summary>
    /// Class for strongly typed access to resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class CustomerPermissionLiterals
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal CustomerPermissionLiterals()
        {
        }
        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Colibri.Permissions.Globalization.CustomerPermissionLiterals", typeof(CustomerPermissionLiterals).Assembly);
                }
                return resourceMan;
            }
        }
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        /// <summary>
        /// BELVERA_CALCULATE_INITIAL_RECIPE_ALLOWED
        /// </summary>
        public static string BELVERA_CALCULATE_INITIAL_RECIPE_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("BELVERA_CALCULATE_INITIAL_RECIPE_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// JalvoLioNumberGenerator
        /// </summary>
        public static string JalvoLioNumberGenerator
        {
            get
            {
                return ResourceManager.GetString("JalvoLioNumberGenerator", resourceCulture);
            }
        }
        /// <summary>
        /// EvmeriaControl
        /// </summary>
        public static string EvmeriaControl
        {
            get
            {
                return ResourceManager.GetString("EvmeriaControl", resourceCulture);
            }
        }
        /// <summary>
        /// COLORMATRIX_CALCULATE_INITIAL_RECIPE_ALLOWED
        /// </summary>
        public static string COLORMATRIX_CALCULATE_INITIAL_RECIPE_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("COLORMATRIX_CALCULATE_INITIAL_RECIPE_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// COLORMATRIX_CALCULATE_RECIPE_ADJUSTMENT_ALLOWED
        /// </summary>
        public static string COLORMATRIX_CALCULATE_RECIPE_ADJUSTMENT_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("COLORMATRIX_CALCULATE_RECIPE_ADJUSTMENT_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupBelvera
        /// </summary>
        public static string DisplayGroupBelvera
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupBelvera", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupRalletec
        /// </summary>
        public static string DisplayGroupRalletec
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupRalletec", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupBeta
        /// </summary>
        public static string DisplayGroupBeta
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupBeta", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupJalvoLio
        /// </summary>
        public static string DisplayGroupJalvoLio
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupJalvoLio", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupColorMatrix
        /// </summary>
        public static string DisplayGroupColorMatrix
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupColorMatrix", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupTelvinia
        /// </summary>
        public static string DisplayGroupTelvinia
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupTelvinia", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupIxdevik
        /// </summary>
        public static string DisplayGroupIxdevik
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupIxdevik", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupObrano
        /// </summary>
        public static string DisplayGroupObrano
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupObrano", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupTalmevia
        /// </summary>
        public static string DisplayGroupTalmevia
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupTalmevia", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupValdalio
        /// </summary>
        public static string DisplayGroupValdalio
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupValdalio", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupLanletix
        /// </summary>
        public static string DisplayGroupLanletix
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupLanletix", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupIxrano
        /// </summary>
        public static string DisplayGroupIxrano
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupIxrano", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupBelvatia
        /// </summary>
        public static string DisplayGroupBelvatia
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupBelvatia", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupSelvabex
        /// </summary>
        public static string DisplayGroupSelvabex
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupSelvabex", resourceCulture);
            }
        }
        /// <summary>
        /// DisplayGroupDravavo
        /// </summary>
        public static string DisplayGroupDravavo
        {
            get
            {
                return ResourceManager.GetString("DisplayGroupDravavo", resourceCulture);
            }
        }
        /// <summary>
        /// EXPORT_STANDARD_DRAVAVO_ALLOWED
        /// </summary>
        public static string EXPORT_STANDARD_DRAVAVO_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("EXPORT_STANDARD_DRAVAVO_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// EXTERNAL_QC_CONFIGURATION_TALMEVIA_ALLOWED
        /// </summary>
        public static string EXTERNAL_QC_CONFIGURATION_TALMEVIA_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("EXTERNAL_QC_CONFIGURATION_TALMEVIA_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// EXTERNAL_QC_CONFIGURATION_IXRANO_ALLOWED
        /// </summary>
        public static string EXTERNAL_QC_CONFIGURATION_IXRANO_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("EXTERNAL_QC_CONFIGURATION_IXRANO_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// EXTERNAL_QC_CONFIGURATION_DRAVAVO_ALLOWED
        /// </summary>
        public static string EXTERNAL_QC_CONFIGURATION_DRAVAVO_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("EXTERNAL_QC_CONFIGURATION_DRAVAVO_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// EXTERNAL_QC_TALMEVIA_ALLOWED
        /// </summary>
        public static string EXTERNAL_QC_TALMEVIA_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("EXTERNAL_QC_TALMEVIA_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// EXTERNAL_QC_DRAVAVO_ALLOWED
        /// </summary>
        public static string EXTERNAL_QC_DRAVAVO_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("EXTERNAL_QC_DRAVAVO_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// EXTERNAL_RECIPE_CONFIGURATION_TALMEVIA_ALLOWED
        /// </summary>
        public static string EXTERNAL_RECIPE_CONFIGURATION_TALMEVIA_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("EXTERNAL_RECIPE_CONFIGURATION_TALMEVIA_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// EXTERNAL_RECIPE_CONFIGURATION_LANLETIX_ALLOWED
        /// </summary>
        public static string EXTERNAL_RECIPE_CONFIGURATION_LANLETIX_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("EXTERNAL_RECIPE_CONFIGURATION_LANLETIX_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// EXTERNAL_RECIPE_TALMEVIA_ALLOWED
        /// </summary>
        public static string EXTERNAL_RECIPE_TALMEVIA_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("EXTERNAL_RECIPE_TALMEVIA_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// EXTERNAL_RECIPE_TALMEVIA_BRINOZO
        /// </summary>
        public static string EXTERNAL_RECIPE_TALMEVIA_BRINOZO
        {
            get
            {
                return ResourceManager.GetString("EXTERNAL_RECIPE_TALMEVIA_BRINOZO", resourceCulture);
            }
        }
        /// <summary>
        /// EXTERNAL_RECIPE_TALMEVIA_SCHAAN
        /// </summary>
        public static string EXTERNAL_RECIPE_TALMEVIA_SCHAAN
        {
            get
            {
                return ResourceManager.GetString("EXTERNAL_RECIPE_TALMEVIA_SCHAAN", resourceCulture);
            }
        }
        /// <summary>
        /// EXTERNAL_RECIPE_LANLETIX_ALLOWED
        /// </summary>
        public static string EXTERNAL_RECIPE_LANLETIX_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("EXTERNAL_RECIPE_LANLETIX_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// DALVOLIN_CONVERT_ALLOWED
        /// </summary>
        public static string DALVOLIN_CONVERT_ALLOWED
        {
            get
            {
                return ResourceManager.GetString("DALVOLIN_CONVERT_ALLOWED", resourceCulture);
            }
        }
        /// <summary>
        /// ValdalioPermission
        /// </summary>
        public static string ValdalioPermission
        {
            get
            {
                return ResourceManager.GetString("ValdalioPermission", resourceCulture);
            }
        }
        /// <summary>
        /// BelvatiaSelveraExportPermission
        /// </summary>
        public static string BelvatiaSelveraExportPermission
        {
            get
            {
                return ResourceManager.GetString("BelvatiaSelveraExportPermission", resourceCulture);
            }
        }
        /// <summary>
        /// USE_PELNENEX_QCJOB_NAMINGCONVENTION
        /// </summary>
        public static string USE_PELNENEX_QCJOB_NAMINGCONVENTION
        {
            get
            {
                return ResourceManager.GetString("USE_PELNENEX_QCJOB_NAMINGCONVENTION", resourceCulture);
            }
        }
        /// <summary>
        /// USE_PELNENEX_QCJOB_STATUSHANDLING
        /// </summary>
        public static string USE_PELNENEX_QCJOB_STATUSHANDLING
        {
            get
            {
                return ResourceManager.GetString("USE_PELNENEX_QCJOB_STATUSHANDLING", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexColorantSet
        /// </summary>
        public static string SelvabexColorantSet
        {
            get
            {
                return ResourceManager.GetString("SelvabexColorantSet", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexColorSearch
        /// </summary>
        public static string SelvabexColorSearch
        {
            get
            {
                return ResourceManager.GetString("SelvabexColorSearch", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexDigiswatchImportAllowed
        /// </summary>
        public static string SelvabexDigiswatchImportAllowed
        {
            get
            {
                return ResourceManager.GetString("SelvabexDigiswatchImportAllowed", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexDirectColourSearch
        /// </summary>
        public static string SelvabexDirectColourSearch
        {
            get
            {
                return ResourceManager.GetString("SelvabexDirectColourSearch", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexDirectNameSearch
        /// </summary>
        public static string SelvabexDirectNameSearch
        {
            get
            {
                return ResourceManager.GetString("SelvabexDirectNameSearch", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexDirectShadeSearch
        /// </summary>
        public static string SelvabexDirectShadeSearch
        {
            get
            {
                return ResourceManager.GetString("SelvabexDirectShadeSearch", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexDivisionNarrowWeb
        /// </summary>
        public static string SelvabexDivisionNarrowWeb
        {
            get
            {
                return ResourceManager.GetString("SelvabexDivisionNarrowWeb", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexDivisionPaperAndBoard
        /// </summary>
        public static string SelvabexDivisionPaperAndBoard
        {
            get
            {
                return ResourceManager.GetString("SelvabexDivisionPaperAndBoard", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexDivisionPaperAndBoards
        /// </summary>
        public static string SelvabexDivisionPaperAndBoards
        {
            get
            {
                return ResourceManager.GetString("SelvabexDivisionPaperAndBoards", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexDownloadStatistics
        /// </summary>
        public static string SelvabexDownloadStatistics
        {
            get
            {
                return ResourceManager.GetString("SelvabexDownloadStatistics", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexEditDeltaESearchFilterAllowed
        /// </summary>
        public static string SelvabexEditDeltaESearchFilterAllowed
        {
            get
            {
                return ResourceManager.GetString("SelvabexEditDeltaESearchFilterAllowed", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexImperialThicknessUnitSearch
        /// </summary>
        public static string SelvabexImperialThicknessUnitSearch
        {
            get
            {
                return ResourceManager.GetString("SelvabexImperialThicknessUnitSearch", resourceCulture);
            }
        }
        /// <summary>
        /// SelvabexNonSequentialSearchFilterSelection
        /// </summary>
        public static string SelvabexNonSequentialSearchFilterSelection
        {
            get
            {
                return ResourceManager.GetString("SelvabexNonSequentialSearchFilterSelection", resourceCulture);
            }
        }
        /// <summary>
        /// USE_VERBALI_QCJOB_NAMINGCONVENTION
        /// </summary>
        public static string USE_VERBALI_QCJOB_NAMINGCONVENTION
        {
            get
            {
                return ResourceManager.GetString("USE_VERBALI_QCJOB_NAMINGCONVENTION", resourceCulture);
            }
        }
        /// <summary>
        /// USE_VERBALI_QCJOB_STATUSHANDLING
        /// </summary>
        public static string USE_VERBALI_QCJOB_STATUSHANDLING
        {
            get
            {
                return ResourceManager.GetString("USE_VERBALI_QCJOB_STATUSHANDLING", resourceCulture);
            }
        }
        /// <summary>
        /// VivoDigiswatchImportAllowed
        /// </summary>
        public static string VivoDigiswatchImportAllowed
        {
            get
            {
                return ResourceManager.GetString("VivoDigiswatchImportAllowed", resourceCulture);
            }
        }
    }
}
