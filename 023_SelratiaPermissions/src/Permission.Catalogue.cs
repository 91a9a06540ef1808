using System;
using System.Collections.Generic;
using Selratia.Permissions.Globalization;

namespace Selratia.Permissions
{
	/// <summary>
	/// The catalogue of permissions: every permission the program checks, each with its literal,
	/// its Oid, its bit index in a permission vector and its display group. The Oids and indices
	/// were assigned when this catalogue was rebuilt from the permissions the program uses; they
	/// are fixed here and must never change or be reused, since roles and permission vectors store them.
	/// </summary>
	public partial class Permission
	{
		/// <summary>
		/// Declared above the permissions below: static fields initialise in text order, and each
		/// permission constructor registers itself here.
		/// </summary>
		private static readonly Dictionary<Guid, Permission> AllPermissionsDictionary = [];

		// ApplicationCommandPermissionDisplayGroup
		public static readonly Permission AdminDbAllowed = new(() => PermissionLiterals.ADMIN_DB_ALLOWED, new Guid("B26D7009-E716-5C80-8936-4D6576348809"), 0, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission AdvancedSearchPanelLeft = new(() => PermissionLiterals.AdvancedSearchPanelLeft, new Guid("CEC32043-C101-5D26-96CF-B029B206D11D"), 1, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission AdvancedSearchPanelRight = new(() => PermissionLiterals.AdvancedSearchPanelRight, new Guid("18963C63-057C-5CA4-9708-EB2C12161E3E"), 2, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission AllowLeftoverWrite = new(() => PermissionLiterals.AllowLeftoverWrite, new Guid("D2FF52FC-6D10-562B-9DC8-F9A312182E19"), 3, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission AniloxRollerEdit = new(() => PermissionLiterals.AniloxRollerEdit, new Guid("B69AD308-4523-55A6-B201-5EE562529756"), 4, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission AutoAdjustAfterSearch = new(() => PermissionLiterals.AUTO_ADJUST_AFTER_SEARCH, new Guid("DE38F814-0970-5761-9BEA-EEB0D04683A8"), 5, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission AutoTriggerAllowed = new(() => PermissionLiterals.AutoTriggerAllowed, new Guid("3DEB41FE-E6BC-5C1F-8F0C-DF5BD7177D19"), 6, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission BrowseWorkingDbAllowed = new(() => PermissionLiterals.BROWSE_WORKING_DB_ALLOWED, new Guid("A9A84EB1-F1AF-5C71-8AFE-5BC96584C563"), 7, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission CalculateAllOpticalData = new(() => PermissionLiterals.CalculateAllOpticalData, new Guid("6D9578A7-F47D-50FD-BDE1-EDDA58215FAB"), 8, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ChangeCalculationModeAllowed = new(() => PermissionLiterals.CHANGE_CALCULATION_MODE_ALLOWED, new Guid("9D44364A-CC7C-5770-B61F-C87F125CC096"), 9, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ChangeDefaultGroupAllowed = new(() => PermissionLiterals.CHANGE_DEFAULT_GROUP_ALLOWED, new Guid("92D614F4-BCFA-51C5-9656-993CF9FACF70"), 10, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ChangeLogView = new(() => PermissionLiterals.ChangeLogView, new Guid("827CDD9A-5D3D-5B29-83E6-B2A9A669069D"), 11, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ChangeStyleAllowed = new(() => PermissionLiterals.ChangeStyleAllowed, new Guid("0EB42657-939A-5E22-BDB9-2C98FBF888D4"), 12, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ChromaIndex = new(() => PermissionLiterals.ChromaIndex, new Guid("7269E493-9D2D-5BDE-8588-9EC98F60EBBC"), 13, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission CnwColibriLink = new(() => PermissionLiterals.CNW_COLIBRI_LINK, new Guid("80093AC5-244F-565C-B0B1-4A2C051D9BED"), 14, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ConnectAllowed = new(() => PermissionLiterals.CONNECT_ALLOWED, new Guid("90C908A9-80A3-5E68-BBC6-62EBA7BA5090"), 15, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission CreateDbAllowed = new(() => PermissionLiterals.CREATE_DB_ALLOWED, new Guid("14AC8503-5510-52A9-8529-D06A8353FED3"), 16, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission Cxf3SettingsAllowed = new(() => PermissionLiterals.Cxf3Settings, new Guid("5435EE0E-3BC9-5420-981A-B3A768CF8C07"), 17, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission DataAnalyticsViewUse = new(() => PermissionLiterals.DataAnalyticsViewUse, new Guid("6AC416C6-2934-5BCB-B613-A092AAE292C0"), 18, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission EditCustomPropertiesAllowed = new(() => PermissionLiterals.EditCustomPropertiesPermission, new Guid("909F92BC-E1F1-562E-A5F9-4C26129D971E"), 19, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission EditCustomPropertiesFromDataBrowserAllowed = new(() => PermissionLiterals.EditCustomPropertiesFromDataBrowserPermission, new Guid("2C563C7C-1D6A-5F9A-811D-F8EDCCA3A343"), 20, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission EditTintStrengthsAllowed = new(() => PermissionLiterals.EDIT_TINT_STRENGTHS_ALLOWED, new Guid("2B912E78-95C0-5B2C-AB89-F4C20FF98B2E"), 21, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ExitApplicationAllowed = new(() => PermissionLiterals.EXIT_APPLICATION_ALLOWED, new Guid("47942BA6-F1B8-5BED-9610-C2B3A5460588"), 22, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission Fd7DataTransfer = new(() => PermissionLiterals.Fd7DataTransfer, new Guid("6C7ADB30-2791-587D-B3D2-58173837C88D"), 23, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission FileconversionAllowed = new(() => PermissionLiterals.FILECONVERSION_ALLOWED, new Guid("49DE6178-1D40-5A49-9864-9BB43D28DDAC"), 24, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission GammutViewer3D = new(() => PermissionLiterals.GAMMUT_VIEWER_3D, new Guid("66686AE3-CDBC-5008-B456-68D9E6C91627"), 25, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission GlobalSettingsAllowed = new(() => PermissionLiterals.GlobalSettingsPermission, new Guid("99E0E991-F2A3-50BD-B2D8-732EEB5E2C05"), 26, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ImperialThicknessUnitEdit = new(() => PermissionLiterals.ImperialThicknessUnitEdit, new Guid("5C994A01-3181-5B50-BF0B-A2F8081D1843"), 27, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission IngredientCombiExcludeListEdit = new(() => PermissionLiterals.IngredientCombiExcludeListEdit, new Guid("54CD3555-D2E1-5E71-8BB5-37D2753A457B"), 28, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission IngredientCombiExcludeListViewUse = new(() => PermissionLiterals.IngredientCombiExcludeListViewUse, new Guid("DD5411F7-67E4-55C3-9B1A-6FF4600F9EDC"), 29, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission InkMatchCalibrationTemplateManager = new(() => PermissionLiterals.InkMatchCalibrationTemplateManager, new Guid("582A3EDF-4CEF-5EB7-AC22-433E74EE3A8D"), 30, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission KeepPigmentLoadDuringCorrectionAllowed = new(() => PermissionLiterals.KeepPigmentLoadDuringCorrectionAllowed, new Guid("A82E6705-6189-51BE-965B-3923CB0A8E65"), 31, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission LabelConfigurationAllowed = new(() => PermissionLiterals.LABEL_CONFIGURATION_ALLOWED, new Guid("7ADCA09D-E44A-5CE6-A052-775416D9A6B2"), 32, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission LicenseType = new(() => PermissionLiterals.LicenseType, new Guid("1A0CF16D-C915-50A7-84F1-CF1C99FA03B7"), 33, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ObjectViewer3D = new(() => PermissionLiterals.OBJECT_VIEWER_3D, new Guid("94083E30-0C9E-5E42-AD00-B56D46F1A341"), 34, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission PrintQc = new(() => PermissionLiterals.PRINT_QC, new Guid("7C1D34D0-B9B5-5D84-B1F8-52A40F6C6B89"), 35, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ProfilingLite = new(() => PermissionLiterals.PROFILING_LITE, new Guid("7D13207D-8DB6-5CEF-90D1-86DB2DA36988"), 36, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission QuickSearchAllowed = new(() => PermissionLiterals.QuickSearchAllowed, new Guid("FDD386D4-45F0-5D90-AA3D-632E6FFC4B75"), 37, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission RemoteConnectAllowed = new(() => PermissionLiterals.REMOTE_CONNECT_ALLOWED, new Guid("2CDFB7DC-386E-5BCA-9149-F255FC036178"), 38, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ScientificEngineCombinatorics = new(() => PermissionLiterals.ScientificEngineCombinatorics, new Guid("994D3D67-883E-5F20-9741-9081F60ECE53"), 39, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ScientificEngineOpticalData = new(() => PermissionLiterals.ScientificEngineOpticalData, new Guid("FE8EFE62-C8ED-5A19-8430-6757D8BEF8E8"), 40, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission SearchForReferenceColor = new(() => PermissionLiterals.SEARCH_FOR_REFERENCE_COLOR, new Guid("EF8CA3CC-AB21-5758-9551-C889EB178BC7"), 41, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ShortcutAllowed = new(() => PermissionLiterals.ShortcutAllowed, new Guid("1664B013-DF01-5BBB-B79C-AE880D0537A7"), 42, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission SkuPrivatePropertiesR = new(() => PermissionLiterals.SkuPrivatePropertiesR, new Guid("F720D344-D901-51E4-BFFE-ACE708493DC0"), 43, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission SkuPrivatePropertiesW = new(() => PermissionLiterals.SkuPrivatePropertiesW, new Guid("6F2E9C22-83B2-591E-8487-55A9C59E1700"), 44, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission SkuPublicPropertiesR = new(() => PermissionLiterals.SkuPublicPropertiesR, new Guid("AE9F8A24-C6A4-567E-BBA4-320D56EB80A2"), 45, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission SkuPublicPropertiesW = new(() => PermissionLiterals.SkuPublicPropertiesW, new Guid("4F473C79-2D19-5261-AA35-B9C6570996F3"), 46, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission SwitchIngredientVisibilityGroup = new(() => PermissionLiterals.SwitchIngredientVisibilityGroup, new Guid("0A264E79-8EE0-5330-93D6-CDE95C844DF1"), 47, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission ThicknessDefinitionEdit = new(() => PermissionLiterals.ThicknessDefinitionEdit, new Guid("3EE1A0AF-4D74-5B2D-8BF4-1ABEAC0CB3AB"), 48, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission UseIngredientVisibilityEditor = new(() => PermissionLiterals.UseIngredientVisibilityEditor, new Guid("E77E0D9E-2640-5E2C-AF68-1DF409B22BE2"), 49, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission UseInkMatch = new(() => PermissionLiterals.UseInkMatch, new Guid("14DC96AA-7CFF-5B57-86D1-0B899078203C"), 50, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission VolumetricCalculationAllowed = new(() => PermissionLiterals.VolumetricCalculationAllowed, new Guid("53D9EAC3-88E4-5B5E-8EA4-FDABD221A403"), 51, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);
		public static readonly Permission WriteQcResultAllowed = new(() => PermissionLiterals.WRITE_QC_RESULT_ALLOWED, new Guid("1FCA2105-4323-541D-8E17-596BC2B76BA2"), 52, PermissionDisplayGroup.ApplicationCommandPermissionDisplayGroup);

		// FolderPermissionDisplayGroup
		public static readonly Permission ChangeBrandFolder = new(() => PermissionLiterals.CHANGE_BRAND_FOLDER, new Guid("E0D57476-14AC-5182-B6E0-1F37378DC1C1"), 53, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeCalibrationsubstrateFolder = new(() => PermissionLiterals.CHANGE_CALIBRATIONSUBSTRATE_FOLDER, new Guid("6519A954-CDFC-50EE-9480-6523049ADAB0"), 54, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeCanFolder = new(() => PermissionLiterals.CHANGE_CAN_FOLDER, new Guid("3A7EBDC3-5B30-52D3-BE3E-98502C9F4930"), 55, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeCatalogFolder = new(() => PermissionLiterals.CHANGE_CATALOG_FOLDER, new Guid("B35994AC-F4A5-55ED-92EB-89463163E945"), 56, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeColorQualityFolder = new(() => PermissionLiterals.ChangeColorQualityFolder, new Guid("A109805F-1797-5972-B2B7-BF5C8B319604"), 57, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeColorQualityReportTemplateFolder = new(() => PermissionLiterals.ChangeColorQualityReportTemplateFolder, new Guid("E3251538-0BEE-555C-AFDD-823C607DA78D"), 58, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeColorQualityTemplateFolder = new(() => PermissionLiterals.ChangeColorQualityTemplateFolder, new Guid("DFD4012E-E587-55EB-9A02-63B51061BC4E"), 59, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeColorantsetFolder = new(() => PermissionLiterals.CHANGE_COLORANTSET_FOLDER, new Guid("E824AAEB-0E79-5673-BA86-EA2B6017A069"), 60, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeFolderAccess = new(() => PermissionLiterals.CHANGE_FOLDER_ACCESS, new Guid("A2AAB1A2-A8EB-53CB-9E1E-B5348A5F6731"), 61, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeProducedFolder = new(() => PermissionLiterals.CHANGE_PRODUCED_FOLDER, new Guid("C58281D2-74FB-5248-9E64-CA0D37A6418B"), 62, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeProductTemplateFolder = new(() => PermissionLiterals.ChangeProductTemplateFolder, new Guid("7B6AA80D-B430-58B9-A690-CC60F030B9D4"), 63, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeQcjobsFolder = new(() => PermissionLiterals.CHANGE_QC_JOBS_FOLDER, new Guid("5EB95A67-421D-5F1C-9941-34C143AF74BB"), 64, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeQcmethodFolder = new(() => PermissionLiterals.CHANGE_QCMETHOD_FOLDER, new Guid("29DBA19D-406E-517B-93BD-33A95DF45D79"), 65, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeRecipeFolder = new(() => PermissionLiterals.CHANGE_RECIPE_FOLDER, new Guid("EFE12273-F8A7-5EED-9202-E075DE10A289"), 66, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeReporttemplateFolder = new(() => PermissionLiterals.CHANGE_REPORTTEMPLATE_FOLDER, new Guid("D96EB618-A2E7-5D98-85FE-B9937E94212D"), 67, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeStandardFolder = new(() => PermissionLiterals.CHANGE_STANDARD_FOLDER, new Guid("81901AE0-B9A0-5094-B5DC-698BBA5E88D9"), 68, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeStandardtemplateFolder = new(() => PermissionLiterals.CHANGE_STANDARDTEMPLATE_FOLDER, new Guid("2231BB28-2215-5DD6-A307-7C1F34E639C1"), 69, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeSubstrateFolder = new(() => PermissionLiterals.CHANGE_SUBSTRATE_FOLDER, new Guid("523AD04E-FD77-548A-A253-247BA7AF5812"), 70, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission ChangeTemplateFolder = new(() => PermissionLiterals.CHANGE_TEMPLATE_FOLDER, new Guid("A1AC40B3-FBF1-58C2-9BFE-2F13AEFF05EE"), 71, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission FolderCreateAllowed = new(() => PermissionLiterals.FOLDER_CREATE_ALLOWED, new Guid("3650940B-1189-53CC-A41E-FA98A88B68A3"), 72, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission FolderDeleteAllowed = new(() => PermissionLiterals.FOLDER_DELETE_ALLOWED, new Guid("37836A9D-CBB0-5E72-B47B-2B8E939830B5"), 73, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission FolderRenameAllowed = new(() => PermissionLiterals.FOLDER_RENAME_ALLOWED, new Guid("45E3A7AE-F9BE-52C6-98EA-2BFFD12D2108"), 74, PermissionDisplayGroup.FolderPermissionDisplayGroup);
		public static readonly Permission RootFolderAccess = new(() => PermissionLiterals.RootFolderAccess, new Guid("6A03C58D-ABAC-5596-BC82-0A7B6F155CB0"), 75, PermissionDisplayGroup.FolderPermissionDisplayGroup);

		// StandardPermissionDisplayGroup
		public static readonly Permission AdminStandardAllowed = new(() => PermissionLiterals.ADMIN_STANDARD_ALLOWED, new Guid("8E313BA2-237D-5F92-A18D-D25B0F0D0B1C"), 76, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission ChangeQcStandard = new(() => PermissionLiterals.ChangeQcStandard, new Guid("252BAB1E-E2F7-5D7A-BEFD-6586D4E1530E"), 77, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission CloneStandard = new(() => PermissionLiterals.CloneStandard, new Guid("DF6E4525-AF1F-57C0-B3E8-3417A8C74797"), 78, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission ColorHubRecipeAndShadeStandardPushAndForwardAllowed = new(() => PermissionLiterals.ColorHubRecipeAndShadeStandardPushAndForwardAllowed, new Guid("A6A3D4C8-5613-5FE6-8289-90AF7502074F"), 79, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission ColorHubStandardPushAllowed = new(() => PermissionLiterals.ColorHubStandardPushAllowed, new Guid("353C186A-69AC-54E0-BFC0-7133CBAD2A16"), 80, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission ColorHubStandardPushAndForwardAllowed = new(() => PermissionLiterals.ColorHubStandardPushAndForwardAllowed, new Guid("BFAADB85-7AA4-5DC9-912B-5E886FEAA7CD"), 81, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission ColorHubStandardPushToNewCollectionAllowed = new(() => PermissionLiterals.ColorHubStandardPushToNewCollectionAllowed, new Guid("DC6FECA0-7845-5585-B688-E2A770B036D0"), 82, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission CopyStandard = new(() => PermissionLiterals.CopyStandard, new Guid("DA7B9968-1D77-5ADE-B07F-8F9B1094DD61"), 83, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission CreateDependentStandard = new(() => PermissionLiterals.CreateDependentStandard, new Guid("62CDB316-2FAA-54C5-9974-975B1103A640"), 84, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission CutStandard = new(() => PermissionLiterals.CutStandard, new Guid("F355F9C5-FF52-565D-917D-E7C8155D2B23"), 85, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission EditDefaultStandardAllowed = new(() => PermissionLiterals.EDIT_DEFAULT_STANDARD_ALLOWED, new Guid("AD3D2761-65E3-596F-92FC-FE4C09422B4F"), 86, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission ExportStandard = new(() => PermissionLiterals.ExportStandard, new Guid("AB41ED57-1772-51E0-B2A6-9BF9CCFB0C3C"), 87, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission ImportStandard = new(() => PermissionLiterals.ImportStandard, new Guid("8C3B3B08-B2FA-5B4F-A720-A1EDA8B2CB42"), 88, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission NewMasterstandardAllowed = new(() => PermissionLiterals.NEW_MASTERSTANDARD_ALLOWED, new Guid("47CB8B9B-66FD-5B29-813A-BB5EFF8FE847"), 89, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission NewMasterstandardFromDefaultAllowed = new(() => PermissionLiterals.NEW_MASTERSTANDARD_FROM_DEFAULT_ALLOWED, new Guid("CF5B4BEA-DCBB-533A-8226-08B5E38A1202"), 90, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission NewMasterstandardFromTemplateAllowed = new(() => PermissionLiterals.NEW_MASTERSTANDARD_FROM_TEMPLATE_ALLOWED, new Guid("B3150476-89D4-5031-B31B-940FD87658C6"), 91, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission PasteStandard = new(() => PermissionLiterals.PasteStandard, new Guid("79AA3ABB-E1B7-5FBA-80FD-B82EB8E10600"), 92, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission ProductionAssessmentMeasureStandardAllowed = new(() => PermissionLiterals.ProductionAssessmentMeasureStandardAllowed, new Guid("EA82C3CB-167B-5F30-A845-E227331AF99C"), 93, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardCreate = new(() => PermissionLiterals.STANDARD_CREATE, new Guid("49049940-1EAF-5464-8AEB-F4B39664A8D0"), 94, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardDelete = new(() => PermissionLiterals.STANDARD_DELETE, new Guid("401F8A75-597E-54F1-ADAB-B87AAC7AFC92"), 95, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardLimitsR = new(() => PermissionLiterals.STANDARD_LIMITS_R, new Guid("7709F7FD-89DD-5188-B0BA-6B0266E1B517"), 96, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardLimitsW = new(() => PermissionLiterals.STANDARD_LIMITS_W, new Guid("F353954F-CDF5-5C7D-A9BC-13182AA85A20"), 97, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardPrivatepropertiesR = new(() => PermissionLiterals.STANDARD_PRIVATEPROPERTIES_R, new Guid("45A90D0C-28BE-5DD2-864D-5987030B2C8F"), 98, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardPrivatepropertiesW = new(() => PermissionLiterals.STANDARD_PRIVATEPROPERTIES_W, new Guid("8B46952D-D01C-5F1A-ADF3-BFA21690B945"), 99, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardPublicpropertiesR = new(() => PermissionLiterals.STANDARD_PUBLICPROPERTIES_R, new Guid("78A01808-CC87-59F0-B633-484A448FA62A"), 100, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardPublicpropertiesW = new(() => PermissionLiterals.STANDARD_PUBLICPROPERTIES_W, new Guid("39C3FD3B-CD6E-5136-910D-90B9B3936081"), 101, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardR = new(() => PermissionLiterals.STANDARD_R, new Guid("802D93EE-D093-537C-A7A9-C99A09F24979"), 102, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardRecipeR = new(() => PermissionLiterals.STANDARD_RECIPE_R, new Guid("7DD21A62-5092-5E21-B7E0-369BFD121664"), 103, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardRecipeW = new(() => PermissionLiterals.STANDARD_RECIPE_W, new Guid("6DD3BFD2-63E9-5943-86A5-8C993797F6C7"), 104, PermissionDisplayGroup.StandardPermissionDisplayGroup);
		public static readonly Permission StandardRw = new(() => PermissionLiterals.STANDARD_RW, new Guid("4971E46D-5578-549A-95F4-7208EC285441"), 105, PermissionDisplayGroup.StandardPermissionDisplayGroup);

		// SamplePermissionDisplayGroup
		public static readonly Permission ColorHubRecipeAndShadeSamplePushAndForwardAllowed = new(() => PermissionLiterals.ColorHubRecipeAndShadeSamplePushAndForwardAllowed, new Guid("4F55F78B-CE46-5D6D-AC71-3A70EE0EAC71"), 106, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission CombineSamples = new(() => PermissionLiterals.COMBINE_SAMPLES, new Guid("6C3F9618-76FE-5CBA-8922-1A5672FA1FE1"), 107, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission ProductionAssessmentEditSampleAllowed = new(() => PermissionLiterals.ProductionAssessmentEditSampleAllowed, new Guid("6B81E566-CFB8-529B-AE76-73C5169FDFDA"), 108, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SampleAdminStatus = new(() => PermissionLiterals.SAMPLE_ADMIN_STATUS, new Guid("8CACEE42-FB05-52FA-AFE5-93C9A86B4C97"), 109, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SampleApprove = new(() => PermissionLiterals.SAMPLE_APPROVE, new Guid("EEBBB1EF-7A2C-5862-8CEE-FF7B4FD6504F"), 110, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SampleCreate = new(() => PermissionLiterals.SAMPLE_CREATE, new Guid("FF85BA68-75D6-5C7A-9C71-E5717F2869BC"), 111, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SampleEditVisibility = new(() => PermissionLiterals.SAMPLE_EDIT_VISIBILITY, new Guid("DC75BB80-4092-54FD-A4CA-0D6E5ACE5E55"), 112, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SamplePrivatepropertiesR = new(() => PermissionLiterals.SAMPLE_PRIVATEPROPERTIES_R, new Guid("DA9692E9-6B96-52DF-AB17-F42A28231D0F"), 113, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SamplePrivatepropertiesW = new(() => PermissionLiterals.SAMPLE_PRIVATEPROPERTIES_W, new Guid("8EB3F69F-0E39-5173-837E-00DFDF192BE5"), 114, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SamplePublicpropertiesR = new(() => PermissionLiterals.SAMPLE_PUBLICPROPERTIES_R, new Guid("C0F8D5E1-CAC1-555B-9FC2-C56EC9EAE2B2"), 115, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SamplePublicpropertiesW = new(() => PermissionLiterals.SAMPLE_PUBLICPROPERTIES_W, new Guid("3F156E5D-99D2-5D63-BEAA-8EC9644AE4C7"), 116, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SampleSaveAsResult = new(() => PermissionLiterals.SAMPLE_SAVE_AS_RESULT, new Guid("56018ADE-1E8E-58BF-94E2-EA43F97BC857"), 117, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SampleStatusApproved = new(() => PermissionLiterals.SampleStatusApproved, new Guid("23216909-3810-5E07-837C-286E3844421F"), 118, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SampleStatusArchived = new(() => PermissionLiterals.SampleStatusArchived, new Guid("8584074F-4F5D-5595-A190-1F1CE3BA0E0D"), 119, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SampleStatusDevelopment = new(() => PermissionLiterals.SampleStatusDevelopment, new Guid("6BE34EF0-82AF-57DB-A8A0-CFDB5DBC49D5"), 120, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SampleStatusExpired = new(() => PermissionLiterals.SampleStatusExpired, new Guid("9707521D-1E96-57C9-B75A-DBB24FE6D7CC"), 121, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SampleStatusHistorized = new(() => PermissionLiterals.SampleStatusHistorized, new Guid("2A65E154-6FBD-5EF0-AC92-A3DEFD14B64D"), 122, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SampleStatusUndefined = new(() => PermissionLiterals.SampleStatusUndefined, new Guid("A93F9671-E7C3-580E-87A5-11F174D6672F"), 123, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission SearchSampleAllowed = new(() => PermissionLiterals.SEARCH_SAMPLE_ALLOWED, new Guid("36308F0B-30DF-55D9-94C4-F24B8391EF12"), 124, PermissionDisplayGroup.SamplePermissionDisplayGroup);
		public static readonly Permission UploadSampleToSpectro = new(() => PermissionLiterals.UPLOAD_SAMPLE_TO_SPECTRO, new Guid("234C0768-93CE-50AF-8C9E-66B4E4B5E6F3"), 125, PermissionDisplayGroup.SamplePermissionDisplayGroup);

		// CatalogPermissionDisplayGroup
		public static readonly Permission AdminCatalogAllowed = new(() => PermissionLiterals.ADMIN_CATALOG_ALLOWED, new Guid("07F83BF1-E527-599D-9C95-8C3EF4F2A088"), 126, PermissionDisplayGroup.CatalogPermissionDisplayGroup);
		public static readonly Permission CatalogR = new(() => PermissionLiterals.CATALOG_R, new Guid("9DCB2230-5980-5734-8768-4A9F69448947"), 127, PermissionDisplayGroup.CatalogPermissionDisplayGroup);
		public static readonly Permission CatalogW = new(() => PermissionLiterals.CATALOG_W, new Guid("DC911C68-AA5E-56BB-A98A-0C2B47ADEB31"), 128, PermissionDisplayGroup.CatalogPermissionDisplayGroup);
		public static readonly Permission CloneCatalog = new(() => PermissionLiterals.CloneCatalog, new Guid("2B8E84BA-554A-5A19-9F14-386D59766935"), 129, PermissionDisplayGroup.CatalogPermissionDisplayGroup);
		public static readonly Permission CopyCatalog = new(() => PermissionLiterals.CopyCatalog, new Guid("82BFE912-A6B6-5780-AA84-A8BEB9CC6CB1"), 130, PermissionDisplayGroup.CatalogPermissionDisplayGroup);
		public static readonly Permission CutCatalog = new(() => PermissionLiterals.CutCatalog, new Guid("BE9423B8-9C48-5B96-B624-40CB8134FD13"), 131, PermissionDisplayGroup.CatalogPermissionDisplayGroup);
		public static readonly Permission ExportCatalog = new(() => PermissionLiterals.ExportCatalog, new Guid("E262E538-F438-57A5-81CF-F2E8E7BA7AC8"), 132, PermissionDisplayGroup.CatalogPermissionDisplayGroup);
		public static readonly Permission ImportCatalog = new(() => PermissionLiterals.ImportCatalog, new Guid("00073B1A-0F4C-5FA1-9B7A-96D415A7E70D"), 133, PermissionDisplayGroup.CatalogPermissionDisplayGroup);
		public static readonly Permission PasteCatalog = new(() => PermissionLiterals.PasteCatalog, new Guid("94F72BBD-BEF3-58BB-B80D-E9CB57A5A9D1"), 134, PermissionDisplayGroup.CatalogPermissionDisplayGroup);

		// StandardTemplatePermissionDisplayGroup
		public static readonly Permission CloneStandardTemplate = new(() => PermissionLiterals.CloneStandardTemplate, new Guid("DED608D4-177E-5A60-9B64-C5D5372AACBE"), 135, PermissionDisplayGroup.StandardTemplatePermissionDisplayGroup);
		public static readonly Permission CopyStandardTemplate = new(() => PermissionLiterals.CopyStandardTemplate, new Guid("37F75123-C69B-5AC3-B5CD-9C55D0992935"), 136, PermissionDisplayGroup.StandardTemplatePermissionDisplayGroup);
		public static readonly Permission CutStandardTemplate = new(() => PermissionLiterals.CutStandardTemplate, new Guid("F96003A7-5A55-5DED-A142-E58943BE3DD9"), 137, PermissionDisplayGroup.StandardTemplatePermissionDisplayGroup);
		public static readonly Permission ExportStandardTemplate = new(() => PermissionLiterals.ExportStandardTemplate, new Guid("61824427-56E7-5C64-BD7F-042E49E13F3B"), 138, PermissionDisplayGroup.StandardTemplatePermissionDisplayGroup);
		public static readonly Permission ImportStandardTemplate = new(() => PermissionLiterals.ImportStandardTemplate, new Guid("816FC690-EC21-52C6-893C-0C4AE7AFE3B5"), 139, PermissionDisplayGroup.StandardTemplatePermissionDisplayGroup);
		public static readonly Permission PasteStandardTemplate = new(() => PermissionLiterals.PasteStandardTemplate, new Guid("5F115231-21D2-5C28-B103-CC441CE1C188"), 140, PermissionDisplayGroup.StandardTemplatePermissionDisplayGroup);
		public static readonly Permission StandardTemplateR = new(() => PermissionLiterals.STANDARD_TEMPLATE_R, new Guid("0B8C758D-8D4C-523A-9ABE-1235192E8684"), 141, PermissionDisplayGroup.StandardTemplatePermissionDisplayGroup);
		public static readonly Permission StandardTemplateW = new(() => PermissionLiterals.STANDARD_TEMPLATE_W, new Guid("A0641DE2-AD04-52DB-B0D7-D41913428291"), 142, PermissionDisplayGroup.StandardTemplatePermissionDisplayGroup);

		// SubstratePermissionDisplayGroup
		public static readonly Permission CloneSubstrate = new(() => PermissionLiterals.CloneSubstrate, new Guid("240120E4-7DDE-5519-A0A4-46962220B79D"), 143, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission CopySubstrate = new(() => PermissionLiterals.CopySubstrate, new Guid("6E2A6F7D-D44D-5BBA-8536-1C90C4697C78"), 144, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission CutSubstrate = new(() => PermissionLiterals.CutSubstrate, new Guid("6473318F-71C1-5280-BDA7-A4B92EB9B8CE"), 145, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission EditSubstrateAbsorbencyCalibration = new(() => PermissionLiterals.EditSubstrateAbsorbencyCalibration, new Guid("1E27C73F-8B16-5810-93BB-6C8382A330AA"), 146, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission ExportSubstrate = new(() => PermissionLiterals.ExportSubstrate, new Guid("25C7E020-2DA4-5C57-A596-11D228BAEF04"), 147, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission ImportSubstrate = new(() => PermissionLiterals.ImportSubstrate, new Guid("7E9DF42A-D25D-5AA2-A74E-505CF4BCCE86"), 148, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission PasteSubstrate = new(() => PermissionLiterals.PasteSubstrate, new Guid("5C5E2AEA-C46E-591D-9B0E-62E6EDA3C8D6"), 149, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission SubstratePrivatepropertiesR = new(() => PermissionLiterals.SUBSTRATE_PRIVATEPROPERTIES_R, new Guid("9A5D0FC7-1C29-5F55-87EE-A86A75699218"), 150, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission SubstratePrivatepropertiesW = new(() => PermissionLiterals.SUBSTRATE_PRIVATEPROPERTIES_W, new Guid("5DD1961E-6AB0-5490-AC3C-6DB22B0CFCFB"), 151, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission SubstratePublicpropertiesR = new(() => PermissionLiterals.SUBSTRATE_PUBLICPROPERTIES_R, new Guid("9C11C800-2A1C-5621-990D-D64E71246A69"), 152, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission SubstratePublicpropertiesW = new(() => PermissionLiterals.SUBSTRATE_PUBLICPROPERTIES_W, new Guid("11B71AA3-8DC4-5B5E-A637-A7A87C84E991"), 153, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission SubstrateR = new(() => PermissionLiterals.SUBSTRATE_R, new Guid("80248A78-A10E-551D-ABFD-CE696C8AC579"), 154, PermissionDisplayGroup.SubstratePermissionDisplayGroup);
		public static readonly Permission SubstrateW = new(() => PermissionLiterals.SUBSTRATE_W, new Guid("D5952F57-4EC6-5E55-8168-ED8FC0C5F9A2"), 155, PermissionDisplayGroup.SubstratePermissionDisplayGroup);

		// CalibrationSubstratePermissionDisplayGroup
		public static readonly Permission CalibrationSubstrateR = new(() => PermissionLiterals.CALIBRATION_SUBSTRATE_R, new Guid("F2C967D7-C403-595C-9F81-664F51BC115F"), 156, PermissionDisplayGroup.CalibrationSubstratePermissionDisplayGroup);
		public static readonly Permission CalibrationSubstrateW = new(() => PermissionLiterals.CALIBRATION_SUBSTRATE_W, new Guid("1824DC42-40E2-5D55-8895-D4CF93A3ADC4"), 157, PermissionDisplayGroup.CalibrationSubstratePermissionDisplayGroup);
		public static readonly Permission CloneCalibrationSubstrate = new(() => PermissionLiterals.CloneCalibrationSubstrate, new Guid("4A58746B-DF11-5851-8D58-5950AE5DDFE6"), 158, PermissionDisplayGroup.CalibrationSubstratePermissionDisplayGroup);
		public static readonly Permission CopyCalibrationSubstrate = new(() => PermissionLiterals.CopyCalibrationSubstrate, new Guid("B27391E8-9B5F-540F-8548-DBF700652055"), 159, PermissionDisplayGroup.CalibrationSubstratePermissionDisplayGroup);
		public static readonly Permission CutCalibrationSubstrate = new(() => PermissionLiterals.CutCalibrationSubstrate, new Guid("44AD7E63-B98B-5E2F-B164-A5AD621EEFEE"), 160, PermissionDisplayGroup.CalibrationSubstratePermissionDisplayGroup);
		public static readonly Permission ExportCalibrationSubstrate = new(() => PermissionLiterals.ExportCalibrationSubstrate, new Guid("80965C2B-A8E1-5ED8-91EF-0B9E61D4FB94"), 161, PermissionDisplayGroup.CalibrationSubstratePermissionDisplayGroup);
		public static readonly Permission ImportCalibrationSubstrate = new(() => PermissionLiterals.ImportCalibrationSubstrate, new Guid("3D27D0DE-1FEC-529F-AF92-D8C554716EE3"), 162, PermissionDisplayGroup.CalibrationSubstratePermissionDisplayGroup);
		public static readonly Permission PasteCalibrationSubstrate = new(() => PermissionLiterals.PasteCalibrationSubstrate, new Guid("10790810-6657-5FB9-B122-E5A63E72FA1B"), 163, PermissionDisplayGroup.CalibrationSubstratePermissionDisplayGroup);

		// BrandPermissionDisplayGroup
		public static readonly Permission BrandCreate = new(() => PermissionLiterals.BRAND_CREATE, new Guid("585BDD80-9D4A-548C-AA7B-B41A81AD19CA"), 164, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission BrandDelete = new(() => PermissionLiterals.BRAND_DELETE, new Guid("1117EB8E-5B8B-52F7-8114-B1A7206336AB"), 165, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission BrandEdit = new(() => PermissionLiterals.BRAND_EDIT, new Guid("111EBD3F-14F5-5F7C-93B4-F94E996B1449"), 166, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission BrandPrivatepropertiesR = new(() => PermissionLiterals.BRAND_PRIVATEPROPERTIES_R, new Guid("F473DE12-5C75-50D0-98DC-753E223CBBD3"), 167, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission BrandPrivatepropertiesW = new(() => PermissionLiterals.BRAND_PRIVATEPROPERTIES_W, new Guid("D1756D9B-9AAC-53ED-87C6-98F8B70D4570"), 168, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission BrandPublicpropertiesR = new(() => PermissionLiterals.BRAND_PUBLICPROPERTIES_R, new Guid("5EC3CAF8-6AB5-5A3F-88E5-2091E3817A78"), 169, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission BrandPublicpropertiesW = new(() => PermissionLiterals.BRAND_PUBLICPROPERTIES_W, new Guid("DE6DC624-60E0-59C3-8715-CFF149F8810B"), 170, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission BrandView = new(() => PermissionLiterals.BRAND_VIEW, new Guid("339B9C80-D04F-55D0-9EEC-70947C5BB1B7"), 171, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission CopyBrand = new(() => PermissionLiterals.CopyBrand, new Guid("23717B40-CED9-583D-865E-D4D0B9D69107"), 172, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission CutBrand = new(() => PermissionLiterals.CutBrand, new Guid("6A84F400-C742-5FE6-8EE3-3400D0660180"), 173, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission ExportBrand = new(() => PermissionLiterals.ExportBrand, new Guid("A7EEA903-D575-5882-9DEA-E2527C7012FC"), 174, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission ImportBrand = new(() => PermissionLiterals.ImportBrand, new Guid("B0E5D4BE-E4A5-5B53-A430-F60A4ABF95FD"), 175, PermissionDisplayGroup.BrandPermissionDisplayGroup);
		public static readonly Permission PasteBrand = new(() => PermissionLiterals.PasteBrand, new Guid("E2806366-31F0-5BCB-94DD-2E2AE00B68B1"), 176, PermissionDisplayGroup.BrandPermissionDisplayGroup);

		// DesignPermissionDisplayGroup
		public static readonly Permission DesignCreate = new(() => PermissionLiterals.DESIGN_CREATE, new Guid("DDE51E15-7758-5ED6-A612-6CCB78946A21"), 177, PermissionDisplayGroup.DesignPermissionDisplayGroup);
		public static readonly Permission DesignDelete = new(() => PermissionLiterals.DESIGN_DELETE, new Guid("F8A65802-F5B6-56FB-8A41-B55A879FC1B8"), 178, PermissionDisplayGroup.DesignPermissionDisplayGroup);
		public static readonly Permission DesignEdit = new(() => PermissionLiterals.DESIGN_EDIT, new Guid("23E754DC-56E5-58D1-9E26-6D9C6A4BFE24"), 179, PermissionDisplayGroup.DesignPermissionDisplayGroup);
		public static readonly Permission DesignView = new(() => PermissionLiterals.DESIGN_VIEW, new Guid("21272F6C-14E7-51D7-870F-84588396BB06"), 180, PermissionDisplayGroup.DesignPermissionDisplayGroup);

		// JobPermissionDisplayGroup
		public static readonly Permission ClassicQcJobConversion = new(() => PermissionLiterals.Classic_QC_Job_Conversion, new Guid("6A3D7833-FF93-5FB6-8288-9208020284F5"), 181, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission CloneQcJob = new(() => PermissionLiterals.Clone_QC_Job, new Guid("43E06ABB-1C86-5E32-BA78-2DCE74A12F11"), 182, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission CopyQcJob = new(() => PermissionLiterals.Copy_QC_Job, new Guid("39DA585E-25F2-5538-9480-4245CA985A27"), 183, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission CutQcJob = new(() => PermissionLiterals.Cut_QC_Job, new Guid("E7775A64-0C13-54FD-B3C6-406D350C9915"), 184, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission EditExternalQcJobOptionsAllowed = new(() => PermissionLiterals.EDIT_EXTERNAL_QC_JOB_OPTIONS_ALLOWED, new Guid("3D654FF4-DDBC-56D2-A72A-86AFAAE311A6"), 185, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission ExportQcJob = new(() => PermissionLiterals.Export_QC_Job, new Guid("492D9E1C-C80A-5DD5-A426-EF2D7B5128BC"), 186, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission ImportQcJob = new(() => PermissionLiterals.Import_QC_Job, new Guid("66D6CDCF-1A24-593F-9E85-87BCCB6EDAE4"), 187, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobAccessrightsR = new(() => PermissionLiterals.QC_JOB_ACCESSRIGHTS_R, new Guid("85C4A9DA-1751-52C8-8E53-8156F9FD6D1C"), 188, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobAdminStatus = new(() => PermissionLiterals.QC_JOB_ADMIN_STATUS, new Guid("DA485001-7724-573F-9316-BB77E8303FE0"), 189, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobCreateFromDefault = new(() => PermissionLiterals.QC_JOB_CREATE_FROM_DEFAULT, new Guid("07820176-AD9C-56EC-A70E-B32CA23CD22F"), 190, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobCreateFromTemplate = new(() => PermissionLiterals.QC_JOB_CREATE_FROM_TEMPLATE, new Guid("7966DB41-78E8-5439-A4AF-7AB678EC878D"), 191, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobDelete = new(() => PermissionLiterals.QC_JOB_DELETE, new Guid("D77B0BE1-2A78-587B-A1C7-180528B4992D"), 192, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobEdit = new(() => PermissionLiterals.QC_JOB_EDIT, new Guid("49456595-702B-54D1-93B3-E6DD2D3F2333"), 193, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobEditVisibility = new(() => PermissionLiterals.QC_JOB_EDIT_VISIBILITY, new Guid("88F4840B-08BA-5377-B8C2-F98AAEE69799"), 194, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobPrivatepropertiesR = new(() => PermissionLiterals.QC_JOB_PRIVATEPROPERTIES_R, new Guid("671F03DB-B885-58B1-A4BB-01708C162F4B"), 195, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobPrivatepropertiesW = new(() => PermissionLiterals.QC_JOB_PRIVATEPROPERTIES_W, new Guid("14224F84-5E6F-5850-B4A9-F777EB51187F"), 196, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobPublicpropertiesR = new(() => PermissionLiterals.QC_JOB_PUBLICPROPERTIES_R, new Guid("EFC91D80-E0F7-53AE-B53F-52878A39DF12"), 197, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobPublicpropertiesW = new(() => PermissionLiterals.QC_JOB_PUBLICPROPERTIES_W, new Guid("26846D66-54AE-53A4-B142-AD2223575566"), 198, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobQc = new(() => PermissionLiterals.QC_JOB, new Guid("B24DCE3F-6EF0-5801-828F-4AAD3CE36A59"), 199, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobReport = new(() => PermissionLiterals.QC_JOB_REPORT, new Guid("30A5872D-8D69-5CB5-A784-AFEB730901F5"), 200, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobStatusArchived = new(() => PermissionLiterals.QC_Job_StatusArchived, new Guid("D489EE7D-3F37-58FF-8330-127317F19B14"), 201, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobStatusCompleted = new(() => PermissionLiterals.QC_Job_StatusCompleted, new Guid("B339BD52-5B4A-507E-AEBC-5E05D8347EDC"), 202, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobStatusCreation = new(() => PermissionLiterals.QC_Job_StatusCreation, new Guid("E4A49854-1DB7-5640-8E57-BCF26E8D3E04"), 203, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobStatusInProgress = new(() => PermissionLiterals.QC_Job_StatusInProgress, new Guid("80BC7305-45D8-5021-8ED5-F8F586FA5608"), 204, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobStatusUndefined = new(() => PermissionLiterals.QC_Job_StatusUndefined, new Guid("163B91D5-742E-5620-A4D4-4947DB408113"), 205, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission JobView = new(() => PermissionLiterals.QC_JOB_VIEW, new Guid("6F4D5D87-45DC-59A0-838B-82750F4540D7"), 206, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission PasteQcJob = new(() => PermissionLiterals.Paste_QC_Job, new Guid("0D314FFA-C2FE-5CBB-BA6F-E9CBF61CF239"), 207, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission SearchQcJobsAllowed = new(() => PermissionLiterals.SearchQcJobsAllowed, new Guid("7FEC608A-9FAA-596F-ABB1-9246464F492A"), 208, PermissionDisplayGroup.JobPermissionDisplayGroup);
		public static readonly Permission ShowQcJobInTemplateSelection = new(() => PermissionLiterals.Show_QC_Job_InTemplateSelection, new Guid("E371A974-14BC-579E-8796-B6A6F1A5DDAB"), 209, PermissionDisplayGroup.JobPermissionDisplayGroup);

		// QcTemplatePermissionDisplayGroup
		public static readonly Permission CloneQcTemplate = new(() => PermissionLiterals.CloneQcTemplate, new Guid("31EB8B73-BE88-5F1F-B046-9231C30B8411"), 210, PermissionDisplayGroup.QcTemplatePermissionDisplayGroup);
		public static readonly Permission CopyQcTemplate = new(() => PermissionLiterals.CopyQcTemplate, new Guid("574C7A59-9887-5917-83B1-E0058BCFD6EC"), 211, PermissionDisplayGroup.QcTemplatePermissionDisplayGroup);
		public static readonly Permission CutQcTemplate = new(() => PermissionLiterals.Cut_QC_Template, new Guid("EBE0ED95-492E-5368-A5DC-3D091CE68941"), 212, PermissionDisplayGroup.QcTemplatePermissionDisplayGroup);
		public static readonly Permission EditDefaultQcTemplateAllowed = new(() => PermissionLiterals.EDIT_DEFAULT_QC_TEMPLATE_ALLOWED, new Guid("4B0A5F0F-D97A-5115-B24D-22447282097C"), 213, PermissionDisplayGroup.QcTemplatePermissionDisplayGroup);
		public static readonly Permission ExportQcTemplate = new(() => PermissionLiterals.ExportQcTemplate, new Guid("C3EF042E-7C78-53CE-87FD-A049CE070087"), 214, PermissionDisplayGroup.QcTemplatePermissionDisplayGroup);
		public static readonly Permission ImportQcTemplate = new(() => PermissionLiterals.ImportQcTemplate, new Guid("059F543E-9E97-503A-AC2A-7E36263E34D0"), 215, PermissionDisplayGroup.QcTemplatePermissionDisplayGroup);
		public static readonly Permission PasteQcTemplate = new(() => PermissionLiterals.PasteQcTemplate, new Guid("56375B58-911E-5A19-A85A-BC0F7EDB6D51"), 216, PermissionDisplayGroup.QcTemplatePermissionDisplayGroup);
		public static readonly Permission QcTemplateR = new(() => PermissionLiterals.QC_TEMPLATE_R, new Guid("9E7F23BC-39A1-5134-8CB8-1C9F529DD004"), 217, PermissionDisplayGroup.QcTemplatePermissionDisplayGroup);
		public static readonly Permission QcTemplateW = new(() => PermissionLiterals.QC_TEMPLATE_W, new Guid("1B629EDA-FD9A-5ECF-B95F-DB87CAC87DC3"), 218, PermissionDisplayGroup.QcTemplatePermissionDisplayGroup);

		// RecipePermissionDisplayGroup
		public static readonly Permission BatchCorrection = new(() => PermissionLiterals.BatchCorrection, new Guid("8E350EF5-714C-5E8B-AD73-0A4E40CA3723"), 219, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission BatchCorrectionAbsolute = new(() => PermissionLiterals.BATCH_CORRECTION_ABSOLUTE, new Guid("673297DD-1E6A-59F3-9314-4811E8496FD8"), 220, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission BatchCorrectionRelative = new(() => PermissionLiterals.BATCH_CORRECTION_RELATIVE, new Guid("61EDE25E-FDC5-50FA-9655-008FC00E53F4"), 221, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission BatchRecipeAllowed = new(() => PermissionLiterals.BATCH_RECIPE_ALLOWED, new Guid("67412913-B64F-56F3-9295-0E86F75B952D"), 222, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission BatchUpdateAllowed = new(() => PermissionLiterals.BATCH_UPDATE_ALLOWED, new Guid("DE9B8979-A895-5493-AB3F-081346482CFC"), 223, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission CloneRecipe = new(() => PermissionLiterals.CloneRecipe, new Guid("EC4D23BA-FBA4-5E0F-95EB-348D9C195275"), 224, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission CopyRecipe = new(() => PermissionLiterals.CopyRecipe, new Guid("EA053DC5-B2D2-5BF3-ABB1-A4A5E5378905"), 225, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission CorrectRecipeAllowed = new(() => PermissionLiterals.CORRECT_RECIPE_ALLOWED, new Guid("85D0BC36-A9D3-5E91-9182-9E6419FA77CC"), 226, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission CutRecipe = new(() => PermissionLiterals.CutRecipe, new Guid("B4508F97-1DAD-5A78-9233-4AD0A6C17661"), 227, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission ExportRecipe = new(() => PermissionLiterals.ExportRecipe, new Guid("DCF7A8D1-BC85-58AE-8256-94FE3D74F108"), 228, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission ImportRecipe = new(() => PermissionLiterals.ImportRecipe, new Guid("BBF10E7D-3F79-5E97-9D13-633EE10F7264"), 229, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission LeftOverDeleteFromRecipe = new(() => PermissionLiterals.LEFTOVER_DELETE_FROM_RECIPE, new Guid("F742BBCB-6F2F-59FD-A3A4-53B27CE27AA6"), 230, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission ManualRecipeAllowed = new(() => PermissionLiterals.ManualRecipeAllowed, new Guid("8499200C-7E5B-5467-929F-C8EC19898026"), 231, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission PasteRecipe = new(() => PermissionLiterals.PasteRecipe, new Guid("FED6D37A-AAF8-5E5C-A8FB-E448F5EA0055"), 232, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission PrintRecipe = new(() => PermissionLiterals.PRINT_RECIPE, new Guid("2EA4CEC5-97EA-575E-AD16-50D09ECFF018"), 233, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeCalculationFromDefaultAllowed = new(() => PermissionLiterals.RECIPE_CALCULATION_FROM_DEFAULT_ALLOWED, new Guid("82A0B92F-E711-5341-9ADE-BB8D4D26ACFE"), 234, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeCalculationFromTemplateAllowed = new(() => PermissionLiterals.RECIPE_CALCULATION_FROM_TEMPLATE_ALLOWED, new Guid("260DAD63-C8E2-5D1F-9BBB-4B931C667DC0"), 235, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeCorrection = new(() => PermissionLiterals.RecipeCorrection, new Guid("CF90AC12-DA41-5B2B-9C5C-189BF93B5EA8"), 236, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeCorrectionOld = new(() => PermissionLiterals.RecipeCorrectionOld, new Guid("3B62CA42-BCFB-58C8-A794-F7873BF1A9B5"), 237, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeDelete = new(() => PermissionLiterals.RECIPE_DELETE, new Guid("B2987412-2D7C-5921-8F81-592907E869E3"), 238, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeEditVisibility = new(() => PermissionLiterals.RECIPE_EDIT_VISIBILITY, new Guid("0D54C8E2-0C1E-5410-92C4-21C36A0E4663"), 239, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeOpenDevelopmentAllowed = new(() => PermissionLiterals.RecipeOpenDevelopmentAllowed, new Guid("9AB72825-DA4A-5192-A964-1822C6CB408A"), 240, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeOpenInProductionAllowed = new(() => PermissionLiterals.RecipeOpenInProductionAllowed, new Guid("FB3B05DC-E9A5-559A-8B7B-A0670AB1BBDB"), 241, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeOpenMasterAllowed = new(() => PermissionLiterals.RECIPE_OPEN_MASTER_ALLOWED, new Guid("A67A57A5-4868-598C-908F-742C75BC23BC"), 242, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeOpenProducedAllowed = new(() => PermissionLiterals.RecipeOpenProducedAllowed, new Guid("EE14CDA3-FD18-5FE5-B97D-C24339422C58"), 243, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipePrivatePropertiesR = new(() => PermissionLiterals.RecipePrivatePropertiesR, new Guid("38F8FE85-385B-5FC9-8C6D-CD60B31D2967"), 244, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipePrivatePropertiesW = new(() => PermissionLiterals.RecipePrivatePropertiesW, new Guid("BB52CEAE-35CE-5379-9197-6BB5DCA097B6"), 245, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipePublicPropertiesR = new(() => PermissionLiterals.RecipePublicPropertiesR, new Guid("4F660CF1-EAE8-5E91-B376-1811595EFC7A"), 246, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipePublicPropertiesW = new(() => PermissionLiterals.RecipePublicPropertiesW, new Guid("1409E1FC-1131-5475-B8FC-70F82459B56D"), 247, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeR = new(() => PermissionLiterals.RECIPE_R, new Guid("1CF9CB89-26BA-5D98-8638-B2B32941BD0E"), 248, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeSearchConfigAllowed = new(() => PermissionLiterals.RECIPE_SEARCH_CONFIG_ALLOWED, new Guid("137CF6A2-8299-5708-8D49-22662586D035"), 249, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeUnlockSequenceAllowed = new(() => PermissionLiterals.RECIPE_UNLOCK_SEQUENCE_ALLOWED, new Guid("A64F4800-E310-5E5F-BEEC-41EA87D4B814"), 250, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission RecipeW = new(() => PermissionLiterals.RECIPE_W, new Guid("46105396-0407-5FDC-BBCB-0B1FBF4906DC"), 251, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission SaveBatchRecipeResultToFileAllowed = new(() => PermissionLiterals.SAVE_BATCH_RECIPE_RESULT_TO_FILE_ALLOWED, new Guid("B29C8A41-9915-5631-BA86-AC376000E9F5"), 252, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission SearchRecipeAllowed = new(() => PermissionLiterals.SEARCH_RECIPE_ALLOWED, new Guid("46EB9005-6D42-5A0B-8B87-99DBE608753A"), 253, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission ShowRecipeFoldersInTemplateSelection = new(() => PermissionLiterals.ShowRecipeFoldersInTemplateSelection, new Guid("884032FD-4D91-5740-AC7E-A18DA977237B"), 254, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission TintingAllowed = new(() => PermissionLiterals.TINTING_ALLOWED, new Guid("0BA03AA3-E360-522E-949E-AC13DF369FCE"), 255, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission TintingChangeCansMatchingOptionsAllowed = new(() => PermissionLiterals.TINTING_CHANGE_CANS_MATCHING_OPTIONS_ALLOWED, new Guid("5DEDA3F6-B38D-5F41-AD2D-D3B0E9ED584E"), 256, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission TintingDevelopmentAllowed = new(() => PermissionLiterals.TINTING_DEVELOPMENT_ALLOWED, new Guid("A6CF3C11-4A56-5587-81AB-E80A2189C890"), 257, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission TintingManualDispenseAllowed = new(() => PermissionLiterals.TINTING_MANUAL_DISPENSE_ALLOWED, new Guid("7FB4E059-06F4-5D54-91C0-056F0D96A46D"), 258, PermissionDisplayGroup.RecipePermissionDisplayGroup);
		public static readonly Permission VirtualRecipeCorrectionAllowed = new(() => PermissionLiterals.VirtualRecipeCorrectionAllowed, new Guid("98A81149-F933-58ED-B894-2E95CAA60B36"), 259, PermissionDisplayGroup.RecipePermissionDisplayGroup);

		// ColormatchTemplatePermissionDisplayGroup
		public static readonly Permission AdminCmTemplateAllowed = new(() => PermissionLiterals.ADMIN_CM_TEMPLATE_ALLOWED, new Guid("4D138950-3A6E-5F80-8412-C302EF98D35D"), 260, PermissionDisplayGroup.ColormatchTemplatePermissionDisplayGroup);
		public static readonly Permission CloneColormatchTemplate = new(() => PermissionLiterals.CloneColormatchTemplate, new Guid("0E27EB3E-1ABC-56BD-B43B-58716DA3B8E4"), 261, PermissionDisplayGroup.ColormatchTemplatePermissionDisplayGroup);
		public static readonly Permission CmTemplateR = new(() => PermissionLiterals.CM_TEMPLATE_R, new Guid("AEC0845F-51DE-51F9-9A86-C82B8AF48E61"), 262, PermissionDisplayGroup.ColormatchTemplatePermissionDisplayGroup);
		public static readonly Permission CmTemplateW = new(() => PermissionLiterals.CM_TEMPLATE_W, new Guid("9FFCBD17-7DA7-588D-BEAD-46F09972C879"), 263, PermissionDisplayGroup.ColormatchTemplatePermissionDisplayGroup);
		public static readonly Permission CopyColormatchTemplate = new(() => PermissionLiterals.CopyColormatchTemplate, new Guid("7F8B6815-7B2B-5371-88CA-89A60F9A114F"), 264, PermissionDisplayGroup.ColormatchTemplatePermissionDisplayGroup);
		public static readonly Permission CutColormatchTemplate = new(() => PermissionLiterals.CutColormatchTemplate, new Guid("8C05CBEE-39EA-58E7-89B5-D95CA649D031"), 265, PermissionDisplayGroup.ColormatchTemplatePermissionDisplayGroup);
		public static readonly Permission EditDefaultCmTemplateAllowed = new(() => PermissionLiterals.EDIT_DEFAULT_CM_TEMPLATE_ALLOWED, new Guid("E1968D25-98C0-52FC-9F8F-951ACE65DB1E"), 266, PermissionDisplayGroup.ColormatchTemplatePermissionDisplayGroup);
		public static readonly Permission ExportColormatchTemplate = new(() => PermissionLiterals.ExportColormatchTemplate, new Guid("7745FA3B-A5E9-5904-91FF-C7F6A6B11A1E"), 267, PermissionDisplayGroup.ColormatchTemplatePermissionDisplayGroup);
		public static readonly Permission ImportColormatchTemplate = new(() => PermissionLiterals.ImportColormatchTemplate, new Guid("A613041C-E14D-5C9B-966E-A78D48466BD0"), 268, PermissionDisplayGroup.ColormatchTemplatePermissionDisplayGroup);
		public static readonly Permission PasteColormatchTemplate = new(() => PermissionLiterals.PasteColormatchTemplate, new Guid("F783E49D-9755-52BD-A045-2264DB605318"), 269, PermissionDisplayGroup.ColormatchTemplatePermissionDisplayGroup);

		// ColorantSetPermissionDisplayGroup
		public static readonly Permission AdminColorantsetAllowed = new(() => PermissionLiterals.ADMIN_COLORANTSET_ALLOWED, new Guid("1403F013-EBD9-5C04-9477-083768C7B7DE"), 270, PermissionDisplayGroup.ColorantSetPermissionDisplayGroup);
		public static readonly Permission ColorantsetR = new(() => PermissionLiterals.COLORANTSET_R, new Guid("8A7BEACC-07BD-5AD9-BEB5-67E486109EB2"), 271, PermissionDisplayGroup.ColorantSetPermissionDisplayGroup);
		public static readonly Permission ColorantsetW = new(() => PermissionLiterals.COLORANTSET_W, new Guid("948768F4-0D22-5A34-B5E5-0170F62C1D52"), 272, PermissionDisplayGroup.ColorantSetPermissionDisplayGroup);
		public static readonly Permission CopyColorantSet = new(() => PermissionLiterals.CopyColorantSet, new Guid("5C214377-9020-526C-B458-811782D0A140"), 273, PermissionDisplayGroup.ColorantSetPermissionDisplayGroup);
		public static readonly Permission CutColorantSet = new(() => PermissionLiterals.CutColorantSet, new Guid("90ADD711-89C5-52F9-A28B-9D8238BB8DE4"), 274, PermissionDisplayGroup.ColorantSetPermissionDisplayGroup);
		public static readonly Permission ExportColorantSet = new(() => PermissionLiterals.ExportColorantSet, new Guid("C93BE01A-CFD3-533F-AAD9-D0557600CFC8"), 275, PermissionDisplayGroup.ColorantSetPermissionDisplayGroup);
		public static readonly Permission ImportColorantSet = new(() => PermissionLiterals.ImportColorantSet, new Guid("4234B440-5BB0-524B-BEBB-40E4B3A0D159"), 276, PermissionDisplayGroup.ColorantSetPermissionDisplayGroup);
		public static readonly Permission PasteColorantSet = new(() => PermissionLiterals.PasteColorantSet, new Guid("23FFA34B-C444-5FF3-8DE2-B1746F0E160E"), 277, PermissionDisplayGroup.ColorantSetPermissionDisplayGroup);
		public static readonly Permission RecipeColorantsetAuxbinder = new(() => PermissionLiterals.RECIPE_COLORANTSET_AUXBINDER, new Guid("D94D47CA-F8C5-5EAC-871A-EAA7A9689A28"), 278, PermissionDisplayGroup.ColorantSetPermissionDisplayGroup);

		// ColorFeasibilityPermissionDisplayGroup
		public static readonly Permission ColorFeasibilityAllowed = new(() => PermissionLiterals.COLOR_FEASIBILITY_ALLOWED, new Guid("66798C49-8230-5BA3-AA87-54F186E55717"), 279, PermissionDisplayGroup.ColorFeasibilityPermissionDisplayGroup);

		// CanPermissionDisplayGroup
		public static readonly Permission CanR = new(() => PermissionLiterals.CAN_R, new Guid("D1E0D4E1-7378-5FBB-BDB0-7F44D61F60D7"), 280, PermissionDisplayGroup.CanPermissionDisplayGroup);
		public static readonly Permission CanW = new(() => PermissionLiterals.CAN_W, new Guid("3D0AF941-0132-5B4F-833E-351487BEECFD"), 281, PermissionDisplayGroup.CanPermissionDisplayGroup);
		public static readonly Permission CopyCan = new(() => PermissionLiterals.CopyCan, new Guid("FD6C1A1D-A9DA-5B8A-9A84-E3B5632BAB2D"), 282, PermissionDisplayGroup.CanPermissionDisplayGroup);
		public static readonly Permission CutCan = new(() => PermissionLiterals.CutCan, new Guid("4D8E6AB1-FD8B-5062-9F22-BCDA9F117A3A"), 283, PermissionDisplayGroup.CanPermissionDisplayGroup);
		public static readonly Permission ExportCan = new(() => PermissionLiterals.ExportCan, new Guid("504C71A3-BBC1-596E-A22E-95A6C389040F"), 284, PermissionDisplayGroup.CanPermissionDisplayGroup);
		public static readonly Permission ImportCan = new(() => PermissionLiterals.ImportCan, new Guid("96C041E8-2C6B-5419-8D52-A1AFEFD562E7"), 285, PermissionDisplayGroup.CanPermissionDisplayGroup);
		public static readonly Permission PasteCan = new(() => PermissionLiterals.PasteCan, new Guid("F0FD0711-2CF4-5F4C-9703-C001A177148F"), 286, PermissionDisplayGroup.CanPermissionDisplayGroup);

		// ProductionDataPermissionDisplayGroup
		public static readonly Permission ProductionDataR = new(() => PermissionLiterals.PRODUCTION_DATA_R, new Guid("9CE6BBF0-FD82-5888-A211-082A9706A3BD"), 287, PermissionDisplayGroup.ProductionDataPermissionDisplayGroup);
		public static readonly Permission ProductionDataW = new(() => PermissionLiterals.PRODUCTION_DATA_W, new Guid("6E722FF7-5947-5990-A49B-6104FA3F5282"), 288, PermissionDisplayGroup.ProductionDataPermissionDisplayGroup);

		// UserPermissionDisplayGroup
		public static readonly Permission AdminGroupAllowed = new(() => PermissionLiterals.ADMIN_GROUP_ALLOWED, new Guid("9AB65EC9-E62B-58C8-9B04-C49D0F37A6F8"), 289, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission AdminRoleAllowed = new(() => PermissionLiterals.ADMIN_ROLE_ALLOWED, new Guid("632BAB75-8CB7-5E73-B472-4667BEA04661"), 290, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission AdminUserAllowed = new(() => PermissionLiterals.ADMIN_USER_ALLOWED, new Guid("4B0C43E2-7238-52E6-BF13-57EAEA2E7EAA"), 291, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission AllusersR = new(() => PermissionLiterals.ALLUSERS_R, new Guid("1750457E-832F-5525-85F0-6C956F1D9B5D"), 292, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission AllusersW = new(() => PermissionLiterals.ALLUSERS_W, new Guid("4381DCC7-2188-5535-8F6F-953DE723665D"), 293, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission ChangePasswordAllowed = new(() => PermissionLiterals.CHANGE_PASSWORD_ALLOWED, new Guid("2A4B9FF3-C54E-566C-92BF-B2D8F42E8EA4"), 294, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission OwnusersR = new(() => PermissionLiterals.OWNUSERS_R, new Guid("E4AE72BB-71D6-54A0-8ED8-CB7DE03BD73D"), 295, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission OwnusersW = new(() => PermissionLiterals.OWNUSERS_W, new Guid("BDF5D6B7-FA99-53C9-AC39-9AA00F213C44"), 296, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission ShortPasswordAllowed = new(() => PermissionLiterals.ShortPasswordAllowed, new Guid("E4C1334C-FCDB-54D1-AFB9-AE8D9E87AB7C"), 297, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission ShowAllGroupsAllowed = new(() => PermissionLiterals.SHOW_ALL_GROUPS_ALLOWED, new Guid("BCCD5A70-E6B2-54A3-B32B-BEA398DE9AD4"), 298, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission UserPrivatepropertiesR = new(() => PermissionLiterals.USER_PRIVATEPROPERTIES_R, new Guid("30B4601A-FF89-5D1F-9DAC-D1E5896744B0"), 299, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission UserPrivatepropertiesW = new(() => PermissionLiterals.USER_PRIVATEPROPERTIES_W, new Guid("ED07F093-2FFF-5768-AC61-7D06272C872D"), 300, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission UserPublicpropertiesR = new(() => PermissionLiterals.USER_PUBLICPROPERTIES_R, new Guid("AB5062EC-356F-5667-AA29-F2216A3CB055"), 301, PermissionDisplayGroup.UserPermissionDisplayGroup);
		public static readonly Permission UserPublicpropertiesW = new(() => PermissionLiterals.USER_PUBLICPROPERTIES_W, new Guid("D3CD283D-79B5-524F-9CD1-02CAE5D9B2D2"), 302, PermissionDisplayGroup.UserPermissionDisplayGroup);

		// PartnerPermissionDisplayGroup
		public static readonly Permission PartnerCreate = new(() => PermissionLiterals.PARTNER_CREATE, new Guid("03714D7E-9639-55F3-9B54-78547BB54AA0"), 303, PermissionDisplayGroup.PartnerPermissionDisplayGroup);
		public static readonly Permission PartnerDelete = new(() => PermissionLiterals.PARTNER_DELETE, new Guid("832B4156-C340-5126-AB75-0C627CED4590"), 304, PermissionDisplayGroup.PartnerPermissionDisplayGroup);
		public static readonly Permission PartnerEdit = new(() => PermissionLiterals.PARTNER_EDIT, new Guid("8B92D7BC-607C-567C-A03C-7775408DFC27"), 305, PermissionDisplayGroup.PartnerPermissionDisplayGroup);
		public static readonly Permission PartnerPrivatepropertiesR = new(() => PermissionLiterals.PARTNER_PRIVATEPROPERTIES_R, new Guid("F2D13623-249A-53D4-A4B2-C59B7D69BEE9"), 306, PermissionDisplayGroup.PartnerPermissionDisplayGroup);
		public static readonly Permission PartnerPrivatepropertiesW = new(() => PermissionLiterals.PARTNER_PRIVATEPROPERTIES_W, new Guid("F2AEF7AA-F7F6-5A77-8589-6EDAB36C60C4"), 307, PermissionDisplayGroup.PartnerPermissionDisplayGroup);
		public static readonly Permission PartnerPublicpropertiesR = new(() => PermissionLiterals.PARTNER_PUBLICPROPERTIES_R, new Guid("FD24AD77-0E18-55E1-895C-7D8146A71727"), 308, PermissionDisplayGroup.PartnerPermissionDisplayGroup);
		public static readonly Permission PartnerPublicpropertiesW = new(() => PermissionLiterals.PARTNER_PUBLICPROPERTIES_W, new Guid("8FDCD7E3-86F5-53D3-B89A-7163B9807358"), 309, PermissionDisplayGroup.PartnerPermissionDisplayGroup);
		public static readonly Permission PartnerView = new(() => PermissionLiterals.PARTNER_VIEW, new Guid("9E90EF01-E289-5E00-98E8-54E04C46A9F3"), 310, PermissionDisplayGroup.PartnerPermissionDisplayGroup);

		// ReportPermissionDisplayGroup
		public static readonly Permission AdvancedJobReport = new(() => PermissionLiterals.ADVANCED_QC_JOB_REPORT, new Guid("14809BCE-0FD5-5373-B0D8-CE731187E653"), 311, PermissionDisplayGroup.ReportPermissionDisplayGroup);
		public static readonly Permission AdvancedRecipeReport = new(() => PermissionLiterals.ADVANCED_RECIPE_REPORT, new Guid("E0932DD5-A61F-5701-95ED-CCB3D2E52B88"), 312, PermissionDisplayGroup.ReportPermissionDisplayGroup);
		public static readonly Permission AdvancedStandardReport = new(() => PermissionLiterals.ADVANCED_STANDARD_REPORT, new Guid("E7A747A0-7081-5856-99FD-F142DBB16B01"), 313, PermissionDisplayGroup.ReportPermissionDisplayGroup);
		public static readonly Permission RecipeReport = new(() => PermissionLiterals.RECIPE_REPORT, new Guid("D6147280-5DAF-5470-B856-CFAACB03DE5D"), 314, PermissionDisplayGroup.ReportPermissionDisplayGroup);
		public static readonly Permission RecipeReportFromDetailsView = new(() => PermissionLiterals.RECIPE_REPORT_FROM_DETAILS_VIEW, new Guid("A4BC55D6-5D9E-5CE9-BE4D-F5C150F17B44"), 315, PermissionDisplayGroup.ReportPermissionDisplayGroup);
		public static readonly Permission StandardReport = new(() => PermissionLiterals.STANDARD_REPORT, new Guid("F6FFF885-3F8F-59B8-A8EA-E7CF78ADC76E"), 316, PermissionDisplayGroup.ReportPermissionDisplayGroup);

		// ReportTemplatePermissionDisplayGroup
		public static readonly Permission CopyReportTemplate = new(() => PermissionLiterals.CopyReportTemplate, new Guid("96069445-1B8C-5B2E-A4DB-6B0EF49EEA70"), 317, PermissionDisplayGroup.ReportTemplatePermissionDisplayGroup);
		public static readonly Permission CutReportTemplate = new(() => PermissionLiterals.CutReportTemplate, new Guid("27558FBE-251B-527B-B28A-4A4C35C21157"), 318, PermissionDisplayGroup.ReportTemplatePermissionDisplayGroup);
		public static readonly Permission ExportReportTemplate = new(() => PermissionLiterals.ExportReportTemplate, new Guid("411F1629-974A-5AAF-8141-A6387B9123BD"), 319, PermissionDisplayGroup.ReportTemplatePermissionDisplayGroup);
		public static readonly Permission ImportReportTemplate = new(() => PermissionLiterals.ImportReportTemplate, new Guid("C0331560-5661-5F1C-850B-0E46DA9E4C76"), 320, PermissionDisplayGroup.ReportTemplatePermissionDisplayGroup);
		public static readonly Permission PasteReportTemplate = new(() => PermissionLiterals.PasteReportTemplate, new Guid("DF1577C3-04D4-5CCC-9A00-22E4343B4D74"), 321, PermissionDisplayGroup.ReportTemplatePermissionDisplayGroup);
		public static readonly Permission ReportTemplateEdit = new(() => PermissionLiterals.REPORT_TEMPLATE_EDIT, new Guid("081F587F-8404-5FA1-BD37-23CD7684C42C"), 322, PermissionDisplayGroup.ReportTemplatePermissionDisplayGroup);
		public static readonly Permission ReportTemplateViewUse = new(() => PermissionLiterals.REPORT_TEMPLATE_VIEW_USE, new Guid("8FCB293B-A8DD-5CFC-B6E9-914955972B64"), 323, PermissionDisplayGroup.ReportTemplatePermissionDisplayGroup);

		// ColorHubPermissionDisplayGroup
		public static readonly Permission ColorHubProductPushAllowed = new(() => PermissionLiterals.ColorHubProductPushAllowed, new Guid("5AD8B8B0-DD7F-5614-A9D1-5A1AF89B9D0B"), 324, PermissionDisplayGroup.ColorHubPermissionDisplayGroup);
		public static readonly Permission ColorHubRecipePushAllowed = new(() => PermissionLiterals.ColorHubRecipePushAllowed, new Guid("3148D86B-ABFA-50FA-90B6-26A1BE933016"), 325, PermissionDisplayGroup.ColorHubPermissionDisplayGroup);
		public static readonly Permission ColorHubRecipePushAndAssignAllowed = new(() => PermissionLiterals.ColorHubRecipePushAndAssignAllowed, new Guid("D0D4C042-445B-5799-8D7B-A8C785F08B1A"), 326, PermissionDisplayGroup.ColorHubPermissionDisplayGroup);
		public static readonly Permission ColorHubRecipePushAndForwardAllowed = new(() => PermissionLiterals.ColorHubRecipePushAndForwardAllowed, new Guid("45EF9370-BE32-5AE7-8096-AAC0C1E9DF89"), 327, PermissionDisplayGroup.ColorHubPermissionDisplayGroup);
		public static readonly Permission ColorHubSelectShadeAllowed = new(() => PermissionLiterals.ColorHubSelectShadeAllowed, new Guid("A5857BE3-8908-5FD0-9DFC-C05423B96C04"), 328, PermissionDisplayGroup.ColorHubPermissionDisplayGroup);
		public static readonly Permission ColorHubUsageAllowed = new(() => PermissionLiterals.ColorHubUsageAllowed, new Guid("C12C3E25-A6A0-5C4E-8302-20A4D7DBA222"), 329, PermissionDisplayGroup.ColorHubPermissionDisplayGroup);
		public static readonly Permission ProductionRecipeNewRecipeFromHubSettingsAllowed = new(() => PermissionLiterals.ProductionRecipeNewRecipeFromHubSettingsAllowed, new Guid("D35CD473-BD07-56AA-A313-501826CA04AF"), 330, PermissionDisplayGroup.ColorHubPermissionDisplayGroup);
		public static readonly Permission ProductionRecipeNewRecipeFromHubUsageAllowed = new(() => PermissionLiterals.ProductionRecipeNewRecipeFromHubUsageAllowed, new Guid("99DAAB24-38FF-5AA1-8940-6A7B0900CD66"), 331, PermissionDisplayGroup.ColorHubPermissionDisplayGroup);

		// DevicePermissionDisplayGroup
		public static readonly Permission AlralioCi4200 = new(() => PermissionLiterals.AlralioCi4200, new Guid("BD8C114B-A5FF-5668-AE9B-458CC02C216C"), 332, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission AlralioCi62 = new(() => PermissionLiterals.AlralioCi62PlusTen, new Guid("2E0FBBE7-67C0-5E1B-B2EF-536642401E45"), 333, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission AlralioCi64NonUv = new(() => PermissionLiterals.AlralioCi64NonUVPlusTen, new Guid("54EC1C87-7C03-54C5-A3A3-89E8CF39E6DA"), 334, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission AlralioCi64Uv = new(() => PermissionLiterals.AlralioCi64UVPlusTen, new Guid("5F38EA6D-F6F8-5412-908D-65928CA3DB7E"), 335, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission AlralioCi7510 = new(() => PermissionLiterals.AlralioCi7510, new Guid("A4EC6735-9A01-5C75-9B5B-A80B9C6E92DF"), 336, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission AlralioCi7610 = new(() => PermissionLiterals.AlralioCi7610, new Guid("5E32EE93-A88C-5862-8A6F-656964ADD08F"), 337, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission AlralioCi7810 = new(() => PermissionLiterals.AlralioCi7810, new Guid("0249C79A-C9D5-516C-8D84-5992B9F1D4D6"), 338, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission AlralioCi7861 = new(() => PermissionLiterals.AlralioCi7861, new Guid("576EFE3B-B09C-5E9F-A71C-324D20EB80F1"), 339, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission AlralioExact = new(() => PermissionLiterals.AlralioExact, new Guid("FA959A05-4C18-53D4-9A1E-88095785518B"), 340, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission AlralioExportAllowed = new(() => PermissionLiterals.AlralioExportPermission, new Guid("2C65CC0B-BBF6-518F-B0E7-B3E6023BA46A"), 341, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission ChangeDefaultLightAllowed = new(() => PermissionLiterals.CHANGE_DEFAULT_LIGHT_ALLOWED, new Guid("0340BB5B-BC30-5BD4-8793-7410EF051F0A"), 342, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission ConnectDeviceViaMeasurementHubAllowed = new(() => PermissionLiterals.ConnectDeviceViaMeasurementHubAllowed, new Guid("165F61A2-FBEC-5016-8666-34B760FFFDDB"), 343, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission DispenserConfigAllowed = new(() => PermissionLiterals.DISPENSER_CONFIG_ALLOWED, new Guid("4D3CCF29-D84E-5CFB-BD92-FF83E911FF28"), 344, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission EditCriticalInstrumentSettings = new(() => PermissionLiterals.EDIT_CRITICAL_INSTRUMENT_SETTINGS, new Guid("8822D251-E7B3-54E7-B979-64E7001711F5"), 345, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission InstrumentConfigAllowed = new(() => PermissionLiterals.INSTRUMENT_CONFIG_ALLOWED, new Guid("DEA3BAE2-342A-50A3-BE83-E173B4D5A030"), 346, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission KmCm3700APlus = new(() => PermissionLiterals.KM_CM3700APlus, new Guid("11E1325C-3E78-5B86-8D5E-71EDECABE471"), 347, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission LightEditor = new(() => PermissionLiterals.LIGHT_EDITOR, new Guid("D1A22D65-276C-5B82-A566-0641F8BB52F9"), 348, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission MeasureAllowed = new(() => PermissionLiterals.MEASURE_ALLOWED, new Guid("CBF1795B-275B-5F23-B1FC-6B33E376137F"), 349, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission MireMex = new(() => PermissionLiterals.MireMex, new Guid("54C76B12-DD3B-5D86-8F23-305CA92E0AC6"), 350, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission MultiangleAllowed = new(() => PermissionLiterals.MULTIANGLE_ALLOWED, new Guid("5BC31FEF-4658-5D0F-AC5F-69875BC94582"), 351, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission MultifluxAllowed = new(() => PermissionLiterals.MULTIFLUX_ALLOWED, new Guid("1E724104-C80A-5DBC-BE54-FFCCDE6DF0DE"), 352, PermissionDisplayGroup.DevicePermissionDisplayGroup);
		public static readonly Permission UseBalances = new(() => PermissionLiterals.USE_BALANCES, new Guid("E912BBD7-4249-5BD0-BE89-9027E22146F2"), 353, PermissionDisplayGroup.DevicePermissionDisplayGroup);

		// AddOnPermissionDisplayGroup
		public static readonly Permission B01Permission = new(() => CustomerPermissionLiterals.EvmeriaControl, new Guid("21A02482-2093-5D62-9777-47EFB4F4E839"), 354, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission BelvitoShopExportAllowed = new(() => PermissionLiterals.BelvitoShopExportPermission, new Guid("689AA1BF-6815-566B-BE25-DC026881FFF1"), 355, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission Cxf3ExportAllowed = new(() => PermissionLiterals.Cxf3ExportAllowed, new Guid("01DD9B63-87A5-5DCB-8AF0-0E8CA74FE7A1"), 356, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission Cxf3ImportAllowed = new(() => PermissionLiterals.CXF3_IMPORT_ALLOWED, new Guid("151440D2-1EA0-5752-90DD-9CD43FAE1BFF"), 357, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission CxfExportAllowed = new(() => PermissionLiterals.CxfExportAllowed, new Guid("2A276847-9215-5367-BFB9-9F6745566EF3"), 358, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission CxfImportAllowed = new(() => PermissionLiterals.CXF_IMPORT_ALLOWED, new Guid("A2178436-C8B5-57E7-8FE9-E5C8944A67E5"), 359, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission DcImportAllowed = new(() => PermissionLiterals.DC_IMPORT_ALLOWED, new Guid("8AD8065C-214F-5C28-8DD6-97F50941E6D7"), 360, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission DrGraphicsExportAllowed = new(() => PermissionLiterals.DrGraphicsExportPermission, new Guid("0CB039E5-243F-5627-9EFB-0571C8225657"), 361, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission EnterpriseExport = new(() => PermissionLiterals.ENTERPRISE_EXPORT, new Guid("44911A38-581F-5B59-8D3D-0C9B4FDA3E37"), 362, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission EnterpriseImport = new(() => PermissionLiterals.ENTERPRISE_IMPORT, new Guid("1FD83C7B-4BB0-5541-AF7E-2E5ED1F83FCF"), 363, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission FluidExportAllowed = new(() => PermissionLiterals.FluidExportPermission, new Guid("51B791E2-2CFB-5EB2-9B69-B3F001971E0C"), 364, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission GseExportAllowed = new(() => PermissionLiterals.GseExportPermission, new Guid("D536C9F2-1458-537C-8097-D5AEC3F38AD1"), 365, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission HeroExportAllowed = new(() => PermissionLiterals.HeroExportPermission, new Guid("0653C6AA-85D6-5403-B36E-E41508728E1E"), 366, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission IfrxImportAllowed = new(() => PermissionLiterals.IFRX_IMPORT_ALLOWED, new Guid("8D6C3AB4-DA6A-517E-8333-D3F058091F4B"), 367, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission IfsxImportAllowed = new(() => PermissionLiterals.IFSX_IMPORT_ALLOWED, new Guid("98793E1B-A759-5AEC-95BF-020E15D63B6B"), 368, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission ImatchImportAllowed = new(() => PermissionLiterals.IMATCH_IMPORT_ALLOWED, new Guid("6C05A9F3-0369-58DA-87F2-92C27A1C4531"), 369, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission InkMakerExportAllowed = new(() => PermissionLiterals.InkMakerExportPermission, new Guid("46D6BF26-27BB-5460-8414-83657DC6172D"), 370, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission InovexExportAllowed = new(() => PermissionLiterals.InovexExportPermission, new Guid("3FE83F82-576D-5852-A09A-B951F54E9A97"), 371, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission ItaltintoExportAllowed = new(() => PermissionLiterals.ItaltintoExportPermission, new Guid("7104D733-9A4E-56D3-9660-816B4D06AC68"), 372, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission LargoExportAllowed = new(() => PermissionLiterals.LargoExportPermission, new Guid("7C7FA87F-DE6A-5727-B2D1-8C59ED83010F"), 373, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission LmImportAllowed = new(() => PermissionLiterals.LM_IMPORT_ALLOWED, new Guid("A55918CB-DD8D-51BD-BEAD-D5E46CE5F474"), 374, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission PrismaProExportAllowed = new(() => PermissionLiterals.PrismaProExportPermission, new Guid("04E02492-6128-5B2F-B8C5-F2F814AD07EF"), 375, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission QtxImportAllowed = new(() => PermissionLiterals.QTX_IMPORT_ALLOWED, new Guid("9AAE00E7-3FFA-5728-94B7-4570F8AAC2E2"), 376, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission SelveRaExportAllowed = new(() => PermissionLiterals.SelveRaExportPermission, new Guid("EEDCEF0C-3E95-5410-85BD-61A6C5598A9E"), 377, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission SpectramagicnxImportAllowed = new(() => PermissionLiterals.SPECTRAMAGICNX_IMPORT_ALLOWED, new Guid("A4431F91-7417-5B7C-99C0-DB3D0EDC6B80"), 378, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission UsePelnenexQcjobStatushandling = new(() => CustomerPermissionLiterals.USE_PELNENEX_QCJOB_STATUSHANDLING, new Guid("E08B449D-7541-5FAE-9215-F987BB8A4A61"), 379, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission ValetechRexsonExportAllowed = new(() => PermissionLiterals.ValetechRexsonExportPermission, new Guid("B57FA34F-2A8C-56DA-8CDE-911AA6CD94A4"), 380, PermissionDisplayGroup.AddOnPermissionDisplayGroup);
		public static readonly Permission VivoDigiSwatchImportAllowed = new(() => CustomerPermissionLiterals.VivoDigiswatchImportAllowed, new Guid("DD79A4AA-38C1-57EA-9580-45DA2E56F268"), 381, PermissionDisplayGroup.AddOnPermissionDisplayGroup);

		// RalletecPermissionDisplayGroup
		public static readonly Permission SapqsisAllowed = new(() => PermissionLiterals.SAPQSIS_ALLOWED, new Guid("F911EA7A-53FB-54AE-B789-5A604701DFCC"), 382, PermissionDisplayGroup.RalletecPermissionDisplayGroup);

		// TalmeviaPermissionDisplayGroup
		public static readonly Permission ExternalQcConfigurationTalmeviaAllowed = new(() => CustomerPermissionLiterals.EXTERNAL_QC_CONFIGURATION_TALMEVIA_ALLOWED, new Guid("B7D366E6-0B3A-59DC-B11E-270066E10782"), 383, PermissionDisplayGroup.TalmeviaPermissionDisplayGroup);
		public static readonly Permission ExternalQcTalmeviaAllowed = new(() => CustomerPermissionLiterals.EXTERNAL_QC_TALMEVIA_ALLOWED, new Guid("ADBB6C1B-88BD-5F22-A57C-11D196D0361F"), 384, PermissionDisplayGroup.TalmeviaPermissionDisplayGroup);
		public static readonly Permission ExternalRecipeConfigurationTalmeviaAllowed = new(() => CustomerPermissionLiterals.EXTERNAL_RECIPE_CONFIGURATION_TALMEVIA_ALLOWED, new Guid("357E6871-98CC-5A18-BF6F-259FEA3E58DE"), 385, PermissionDisplayGroup.TalmeviaPermissionDisplayGroup);
		public static readonly Permission ExternalRecipeTalmeviaAllowed = new(() => CustomerPermissionLiterals.EXTERNAL_RECIPE_TALMEVIA_ALLOWED, new Guid("18F914B6-2A48-5517-9D4A-8D9874BBF328"), 386, PermissionDisplayGroup.TalmeviaPermissionDisplayGroup);
		public static readonly Permission ExternalRecipeTalmeviaBrinozoPermission = new(() => CustomerPermissionLiterals.EXTERNAL_RECIPE_TALMEVIA_BRINOZO, new Guid("D4F0E7BA-DDC5-5B3E-9CCE-11AF7F48AC1F"), 387, PermissionDisplayGroup.TalmeviaPermissionDisplayGroup);
		public static readonly Permission ExternalRecipeTalmeviaSchaanPermission = new(() => CustomerPermissionLiterals.EXTERNAL_RECIPE_TALMEVIA_SCHAAN, new Guid("796EE63A-4340-54DF-B93E-71C33F35B162"), 388, PermissionDisplayGroup.TalmeviaPermissionDisplayGroup);

		// DravavoPermissionDisplayGroup
		public static readonly Permission ExportStandardDravavoAllowed = new(() => CustomerPermissionLiterals.EXPORT_STANDARD_DRAVAVO_ALLOWED, new Guid("56BA84BE-47DC-5522-8D8F-82D166B9E5F5"), 389, PermissionDisplayGroup.DravavoPermissionDisplayGroup);
		public static readonly Permission ExternalQcConfigurationDravavoAllowed = new(() => CustomerPermissionLiterals.EXTERNAL_QC_CONFIGURATION_DRAVAVO_ALLOWED, new Guid("65F70478-F450-545A-9536-F0C45F6D6F62"), 390, PermissionDisplayGroup.DravavoPermissionDisplayGroup);
		public static readonly Permission ExternalQcDravavoAllowed = new(() => CustomerPermissionLiterals.EXTERNAL_QC_DRAVAVO_ALLOWED, new Guid("10794E13-FE20-5512-81B5-B13C90275600"), 391, PermissionDisplayGroup.DravavoPermissionDisplayGroup);

		// IxranoPermissionDisplayGroup
		public static readonly Permission ExternalQcConfigurationIxranoAllowed = new(() => CustomerPermissionLiterals.EXTERNAL_QC_CONFIGURATION_IXRANO_ALLOWED, new Guid("4C856A3A-05CB-5D26-84F5-7B2F17C29F70"), 392, PermissionDisplayGroup.IxranoPermissionDisplayGroup);

		// LanletixPermissionDisplayGroup
		public static readonly Permission ExternalRecipeConfigurationLanletixAllowed = new(() => CustomerPermissionLiterals.EXTERNAL_RECIPE_CONFIGURATION_LANLETIX_ALLOWED, new Guid("6F002E8D-FD65-59B2-930D-45852CA3B45F"), 393, PermissionDisplayGroup.LanletixPermissionDisplayGroup);
		public static readonly Permission ExternalRecipeLanletixAllowed = new(() => CustomerPermissionLiterals.EXTERNAL_RECIPE_LANLETIX_ALLOWED, new Guid("82E83984-996F-5EE1-AAD6-ADF4BC6DBAB5"), 394, PermissionDisplayGroup.LanletixPermissionDisplayGroup);

		// ColorMatrixPermissionDisplayGroup
		public static readonly Permission ColormatrixCalculateInitialRecipeAllowed = new(() => CustomerPermissionLiterals.COLORMATRIX_CALCULATE_INITIAL_RECIPE_ALLOWED, new Guid("E1612CBF-72F5-5292-B1FF-5F91E636BAD5"), 395, PermissionDisplayGroup.ColorMatrixPermissionDisplayGroup);
		public static readonly Permission ColormatrixCalculateRecipeAdjustmentAllowed = new(() => CustomerPermissionLiterals.COLORMATRIX_CALCULATE_RECIPE_ADJUSTMENT_ALLOWED, new Guid("EBAB5317-8134-552E-97CE-D0203260705B"), 396, PermissionDisplayGroup.ColorMatrixPermissionDisplayGroup);

		// BelveraPermissionDisplayGroup
		public static readonly Permission BelveraCalculateInitialRecipeAllowed = new(() => CustomerPermissionLiterals.BELVERA_CALCULATE_INITIAL_RECIPE_ALLOWED, new Guid("C97E77AF-9151-5E6C-B68D-94FF818CC1E4"), 397, PermissionDisplayGroup.BelveraPermissionDisplayGroup);

		// ProductTemplatePermissionDisplayGroup
		public static readonly Permission CopyProductTemplate = new(() => PermissionLiterals.CopyProductTemplate, new Guid("79457109-19A6-5FE2-B122-6A43CE3D339B"), 398, PermissionDisplayGroup.ProductTemplatePermissionDisplayGroup);
		public static readonly Permission CutProductTemplate = new(() => PermissionLiterals.CutProductTemplate, new Guid("5C882BB7-D140-5BF7-818D-61D8E7418E7F"), 399, PermissionDisplayGroup.ProductTemplatePermissionDisplayGroup);
		public static readonly Permission ExportProductTemplate = new(() => PermissionLiterals.ExportProductTemplate, new Guid("599294A5-6761-577C-91C5-E4817DAED6D8"), 400, PermissionDisplayGroup.ProductTemplatePermissionDisplayGroup);
		public static readonly Permission ImportProductTemplate = new(() => PermissionLiterals.ImportProductTemplate, new Guid("7098EBD6-22EF-550A-A936-02049FA0B1AF"), 401, PermissionDisplayGroup.ProductTemplatePermissionDisplayGroup);
		public static readonly Permission PasteProductTemplate = new(() => PermissionLiterals.PasteProductTemplate, new Guid("8BFDF80B-C142-55D9-86BB-1C8980BDB407"), 402, PermissionDisplayGroup.ProductTemplatePermissionDisplayGroup);
		public static readonly Permission ProductTemplateEdit = new(() => PermissionLiterals.ProductTemplateEdit, new Guid("1B1F2A1F-10EA-5B10-B2B8-0F903AF3FC27"), 403, PermissionDisplayGroup.ProductTemplatePermissionDisplayGroup);
		public static readonly Permission ProductTemplateLocalCalculationAllowed = new(() => PermissionLiterals.ProductTemplateLocalCalculationAllowed, new Guid("8845B6AC-D076-5F37-8006-7F1A2EC9356C"), 404, PermissionDisplayGroup.ProductTemplatePermissionDisplayGroup);
		public static readonly Permission ProductTemplateRemoteCalculationAllowed = new(() => PermissionLiterals.ProductTemplateRemoteCalculationAllowed, new Guid("2D9FB638-C9E3-5AD2-84F1-973772FE48C9"), 405, PermissionDisplayGroup.ProductTemplatePermissionDisplayGroup);
		public static readonly Permission ProductTemplateViewUse = new(() => PermissionLiterals.ProductTemplateViewUse, new Guid("C91F2594-6C7E-5D8C-947E-0DA71CC4FDB5"), 406, PermissionDisplayGroup.ProductTemplatePermissionDisplayGroup);

		// JalvoLioPermissionDisplayGroup
		public static readonly Permission JalvoLioNumberGenerator = new(() => CustomerPermissionLiterals.JalvoLioNumberGenerator, new Guid("30722754-1D6B-596A-A6DD-073F9D670493"), 407, PermissionDisplayGroup.JalvoLioPermissionDisplayGroup);

		// BelvatiaPermissionDisplayGroup
		public static readonly Permission BelvatiaSelveraExportPermission = new(() => CustomerPermissionLiterals.BelvatiaSelveraExportPermission, new Guid("0798A6AA-3DFB-58B2-BD23-FE400B18E40A"), 408, PermissionDisplayGroup.BelvatiaPermissionDisplayGroup);

		// ValdalioPermissionGroup
		public static readonly Permission ValdalioPermission = new(() => CustomerPermissionLiterals.ValdalioPermission, new Guid("E3C98663-1B20-53DB-9C11-12ABCE38B23E"), 409, PermissionDisplayGroup.ValdalioPermissionGroup);

		// SelvabexPermissionDisplayGroup
		public static readonly Permission SelvabexColorSearch = new(() => CustomerPermissionLiterals.SelvabexColorSearch, new Guid("7BED0974-D194-528A-8754-6860DC31F6E9"), 410, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);
		public static readonly Permission SelvabexColorantSet = new(() => CustomerPermissionLiterals.SelvabexColorantSet, new Guid("488092C2-DAB7-5D08-87DC-0629104AA335"), 411, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);
		public static readonly Permission SelvabexDigiSwatchImportAllowed = new(() => CustomerPermissionLiterals.SelvabexDigiswatchImportAllowed, new Guid("792C4B1F-986F-544A-B310-67E70F8756ED"), 412, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);
		public static readonly Permission SelvabexDirectColourSearch = new(() => CustomerPermissionLiterals.SelvabexDirectColourSearch, new Guid("5A1A976F-E973-5DD8-BBE8-36875E66B25C"), 413, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);
		public static readonly Permission SelvabexDirectNameSearch = new(() => CustomerPermissionLiterals.SelvabexDirectNameSearch, new Guid("FB78EE5A-39EB-5D70-84DF-F38F6160BD89"), 414, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);
		public static readonly Permission SelvabexDirectShadeSearch = new(() => CustomerPermissionLiterals.SelvabexDirectShadeSearch, new Guid("652E2E18-62BC-583F-89EF-7765DA3E65CD"), 415, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);
		public static readonly Permission SelvabexDivisionNarrowWeb = new(() => CustomerPermissionLiterals.SelvabexDivisionNarrowWeb, new Guid("B29301F4-9EBD-58D0-8CD6-B4B4D83503B2"), 416, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);
		public static readonly Permission SelvabexDivisionPaperAndBoard = new(() => CustomerPermissionLiterals.SelvabexDivisionPaperAndBoard, new Guid("47B9BD0C-24FC-5041-99E7-143013024E3D"), 417, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);
		public static readonly Permission SelvabexDownloadStatistics = new(() => CustomerPermissionLiterals.SelvabexDownloadStatistics, new Guid("4C0BEDA8-786A-5D2D-AB7C-48C35DE926F7"), 418, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);
		public static readonly Permission SelvabexEditDeltaESearchFilterAllowed = new(() => CustomerPermissionLiterals.SelvabexEditDeltaESearchFilterAllowed, new Guid("CCD1249D-F237-5185-BD16-A9C0EC99D4D7"), 419, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);
		public static readonly Permission SelvabexImperialThicknessUnitSearch = new(() => CustomerPermissionLiterals.SelvabexImperialThicknessUnitSearch, new Guid("058CB84A-C078-5FC2-82D1-F4B4B83E502A"), 420, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);
		public static readonly Permission SelvabexNonSequentialSearchFilterSelection = new(() => CustomerPermissionLiterals.SelvabexNonSequentialSearchFilterSelection, new Guid("7B518D37-26F6-5477-9110-99D56D9BE110"), 421, PermissionDisplayGroup.SelvabexPermissionDisplayGroup);

		// IxdevikPermissionDisplayGroup
		public static readonly Permission UseVerbaliQcjobNamingconvention = new(() => CustomerPermissionLiterals.USE_VERBALI_QCJOB_NAMINGCONVENTION, new Guid("BF452220-8865-53B1-B4B5-13532E3C1542"), 422, PermissionDisplayGroup.IxdevikPermissionDisplayGroup);
		public static readonly Permission UseVerbaliQcjobStatushandling = new(() => CustomerPermissionLiterals.USE_VERBALI_QCJOB_STATUSHANDLING, new Guid("173FA438-D437-5E53-93FA-C8C05687F5E7"), 423, PermissionDisplayGroup.IxdevikPermissionDisplayGroup);

		// ColorQualityPermissionDisplayGroup
		public static readonly Permission ColorQualityAutosaveDisabled = new(() => PermissionLiterals.ColorQualityAutosaveDisabled, new Guid("D3DA4DB7-3FF2-5A90-BDC3-4D3AFD85838C"), 424, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityChangeStateAllowed = new(() => PermissionLiterals.ColorQualityAllowChangeState, new Guid("4ACF62D8-53D7-5B70-8480-336E0ECD1B5A"), 425, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityCmykJobAllowed = new(() => PermissionLiterals.ColorQualityCmykJobAllowed, new Guid("E8840A94-AACF-5F6E-B919-56F741AAC7D9"), 426, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityCxf3ExportAllowed = new(() => PermissionLiterals.ColorQualityCxf3ExportAllowed, new Guid("593A4E80-4FF6-59D4-8624-25A964446E66"), 427, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityDeleteSequence = new(() => PermissionLiterals.ColorQualityDeleteSequence, new Guid("1B2D5DD7-7D8F-55F7-A80F-F9B92669173D"), 428, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityEdit = new(() => PermissionLiterals.ColorQualityEdit, new Guid("C7A4AFCB-C845-5B73-AD1A-EE00271735C7"), 429, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityEnableDisableSequence = new(() => PermissionLiterals.ColorQualityEnableDisableSequence, new Guid("E2BC0014-E6C5-56CB-9368-8217FEA158D3"), 430, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityFromTemplate = new(() => PermissionLiterals.NewColorQualityFromTemplate, new Guid("0126B97A-EC76-5BEB-B144-FD67C1F696AA"), 431, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityIndustrialJobAllowed = new(() => PermissionLiterals.ColorQualityIndustrialJobAllowed, new Guid("38AEC16A-5B2A-5896-B8C1-212AA9E59716"), 432, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityJobEditSetup = new(() => PermissionLiterals.ColorQualityJobEditSetup, new Guid("F873BE42-6F93-56A4-BE75-BE19036C0F14"), 433, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityJobPrivatePropertiesR = new(() => PermissionLiterals.ColorQualityJobPrivatePropertiesR, new Guid("2A5E747A-B602-5DA6-890D-41E7450AA1E8"), 434, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityJobPrivatePropertiesW = new(() => PermissionLiterals.ColorQualityJobPrivatePropertiesW, new Guid("854921A2-D620-5F4E-8D28-BD1647AD86CC"), 435, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityJobPublicPropertiesR = new(() => PermissionLiterals.ColorQualityJobPublicPropertiesR, new Guid("C181009C-B23E-56BE-AB50-AD6757176043"), 436, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityJobPublicPropertiesW = new(() => PermissionLiterals.ColorQualityJobPublicPropertiesW, new Guid("393FFEDE-2E6E-5E7C-8A47-F3FEF45CC531"), 437, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityMeasureProcessColorAllowed = new(() => PermissionLiterals.ColorQualityMeasureProcessColorAllowed, new Guid("2A145EE8-BFDA-50EC-903E-AC9648A4DF19"), 438, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityMeasureStandardAllowed = new(() => PermissionLiterals.ColorQualityMeasureStandardAndSpotColorAllowed, new Guid("CF09A273-26F0-5D7F-843A-49404BFFD20E"), 439, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityMeasureSubstrateAllowed = new(() => PermissionLiterals.ColorQualityMeasureSubstrateAllowed, new Guid("486D7B76-CBA8-5DE6-9571-E5115C63812F"), 440, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityQuickCorrectionJob = new(() => PermissionLiterals.ColorQualityQuickCorrectionJob, new Guid("302B50F2-9FA4-51E6-AF93-57147DFCB461"), 441, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityQuickJob = new(() => PermissionLiterals.ColorQualityQuickJob, new Guid("16AA004C-5343-5FA9-BE44-B06E29895A74"), 442, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityRecipeCorrectionAllowed = new(() => PermissionLiterals.ColorQualityRecipeCorrectionAllowed, new Guid("2D27148C-EAD6-53F1-836A-2705ADB50526"), 443, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityRename = new(() => PermissionLiterals.ColorQualityRename, new Guid("1B84DA93-1C79-539A-8F7E-6574FDCEAC00"), 444, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityReportTemplateEdit = new(() => PermissionLiterals.ColorQualityReportTemplateEdit, new Guid("4B90B50C-908E-5932-9CDD-DCB77440FB6D"), 445, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityReportTemplateViewUse = new(() => PermissionLiterals.ColorQualityReportTemplateViewUse, new Guid("75BCC2CB-7EF7-5F7C-A5BE-9100651301B4"), 446, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualitySamplePrivatePropertiesR = new(() => PermissionLiterals.ColorQualitySamplePrivatePropertiesR, new Guid("C6ECCE33-706C-5CCF-815A-71EDE494C887"), 447, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualitySamplePrivatePropertiesW = new(() => PermissionLiterals.ColorQualitySamplePrivatePropertiesW, new Guid("B339D062-31A1-50F7-B41D-BA129B1DA75D"), 448, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualitySamplePublicPropertiesR = new(() => PermissionLiterals.ColorQualitySamplePublicPropertiesR, new Guid("029DD3F3-340F-5CD3-905D-CEB2A0F64DD5"), 449, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualitySamplePublicPropertiesW = new(() => PermissionLiterals.ColorQualitySamplePublicPropertiesW, new Guid("67353E90-8AEE-55D6-AFFA-3FF46786D8A9"), 450, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualitySingleMultiJobAllowed = new(() => PermissionLiterals.ColorQualitySingleMultiJobAllowed, new Guid("C0AB4960-E27D-5534-98EB-A22B51209FD5"), 451, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityTargetPrivatePropertiesR = new(() => PermissionLiterals.ColorQualityTargetPrivatePropertiesR, new Guid("27A11AF8-D643-5483-84F2-78327B9C8705"), 452, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityTargetPrivatePropertiesW = new(() => PermissionLiterals.ColorQualityTargetPrivatePropertiesW, new Guid("5D7CB70D-B17A-508F-85ED-3010CB21B0F8"), 453, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityTargetPublicPropertiesR = new(() => PermissionLiterals.ColorQualityTargetPublicPropertiesR, new Guid("6DCB7B29-6974-57BC-9B69-18162D3B7384"), 454, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityTargetPublicPropertiesW = new(() => PermissionLiterals.ColorQualityTargetPublicPropertiesW, new Guid("6B1DA3B5-9475-5D3A-9EAC-750E8A6038FA"), 455, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityTemplateEdit = new(() => PermissionLiterals.ColorQualityTemplateEdit, new Guid("6991CD5A-8FA3-52F5-BEE2-A0661F5FA3FB"), 456, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityTemplateViewUse = new(() => PermissionLiterals.ColorQualityTemplateViewUse, new Guid("B0410F4E-0DBE-5F5A-A57D-E2A407C6F57A"), 457, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ColorQualityViewUse = new(() => PermissionLiterals.ColorQualityViewUse, new Guid("D619DB09-BDF3-5152-B810-FA0E5BC58014"), 458, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission CopyColorQuality = new(() => PermissionLiterals.CopyColorQuality, new Guid("26725B57-FB68-52D2-B424-79A6A5FF86C4"), 459, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission CopyColorQualityReportTemplate = new(() => PermissionLiterals.CopyColorQualityReportTemplate, new Guid("834AE0C7-271F-59CF-8D36-6965849A9924"), 460, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission CopyColorQualityTemplate = new(() => PermissionLiterals.CopyColorQualityTemplate, new Guid("61285E51-EEF9-5F0E-B603-22540698C72D"), 461, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission CutColorQuality = new(() => PermissionLiterals.CutColorQuality, new Guid("26F469B8-BDC0-539D-B24E-9BDA016F75C0"), 462, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission CutColorQualityReportTemplate = new(() => PermissionLiterals.CutColorQualityReportTemplate, new Guid("BC88FE78-4A4F-548C-9A1D-7EAF6A873BCF"), 463, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission CutColorQualityTemplate = new(() => PermissionLiterals.CutColorQualityTemplate, new Guid("5EBCDDA2-A0E6-5579-A7D8-83922CCD3D30"), 464, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission EditColorQualityJobVisibilitySettingsDuringJobExecutionAllowed = new(() => PermissionLiterals.EditColorQualityJobVisibilitySettingsDuringJobExecutionPermission, new Guid("DA8BFDF2-9ECF-5E94-B85A-5BF839164625"), 465, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission EditColorQualityMasterSettingsAllowed = new(() => PermissionLiterals.EditColorQualityMasterSettingsPermission, new Guid("D5FE7F4C-9D22-5BDD-9A8F-A61D9F29E6D4"), 466, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission EditColorQualityReportTemplateMasterSettingsAllowed = new(() => PermissionLiterals.EditColorQualityReportTemplateMasterSettingsPermission, new Guid("BA57383A-D15A-54C9-9190-DC3119B80AAC"), 467, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission EditColorQualitySettingsAllowed = new(() => PermissionLiterals.EditColorQualitySettingsPermission, new Guid("E5F2C675-95FA-57A2-B95D-7C56DEF759A2"), 468, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ExportColorQuality = new(() => PermissionLiterals.ExportColorQuality, new Guid("A464D750-97FF-56A7-ADEE-4587C64A59B5"), 469, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ExportColorQualityReportTemplate = new(() => PermissionLiterals.ExportColorQualityReportTemplate, new Guid("6CDAFD71-26FF-5D98-A4B8-9E0432AD88AA"), 470, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ExportColorQualityTemplate = new(() => PermissionLiterals.ExportColorQualityTemplate, new Guid("7956E8D7-9F01-5D07-B1E1-382B7DCD6212"), 471, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ImportColorQuality = new(() => PermissionLiterals.ImportColorQuality, new Guid("E0E3EC22-3785-5E29-A761-1B3664FC38C0"), 472, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ImportColorQualityReportTemplate = new(() => PermissionLiterals.ImportColorQualityReportTemplate, new Guid("BE224D8B-CD69-5074-A915-9885ECC3246E"), 473, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ImportColorQualityTemplate = new(() => PermissionLiterals.ImportColorQualityTemplate, new Guid("439A7418-93F5-58DE-8296-AFBBE4DBE61D"), 474, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission NewColorQuality = new(() => PermissionLiterals.NewColorQuality, new Guid("557FA9D7-9983-5243-ADDE-558FB06FD841"), 475, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission NewColorQualityFromBrandItem = new(() => PermissionLiterals.NewColorQualityFromBrandItem, new Guid("6FF34E72-C06C-548D-959C-2D5C553A8013"), 476, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission NewColorQualityReportTemplate = new(() => PermissionLiterals.NewColorQualityReportTemplate, new Guid("3CCA4538-B759-5F7D-9703-72061A694369"), 477, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission NewColorQualityTemplate = new(() => PermissionLiterals.NewColorQualityTemplate, new Guid("6F1C109A-CC35-5A7B-81C3-623E1E747840"), 478, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission PasteColorQuality = new(() => PermissionLiterals.PasteColorQuality, new Guid("0831C52F-E779-5182-A3D0-1A1428DE52C5"), 479, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission PasteColorQualityReportTemplate = new(() => PermissionLiterals.PasteColorQualityReportTemplate, new Guid("525A7DCC-DD3F-52FA-A424-B92E382C291F"), 480, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission PasteColorQualityTemplate = new(() => PermissionLiterals.PasteColorQualityTemplate, new Guid("DE8DD132-DE32-5A11-94FA-92C19F75BB5B"), 481, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission RepeatColorQualityJob = new(() => PermissionLiterals.RepeatColorQualityJob, new Guid("31DEF87F-1EA9-599E-A23A-DCEDE0CCD9B7"), 482, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission SaveColorQualityJobAsTemplate = new(() => PermissionLiterals.SaveColorQualityJobAsTemplate, new Guid("70B6F0EB-BBE6-54F0-AFA6-F426049BFF5C"), 483, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission SearchColorQualityAllowed = new(() => PermissionLiterals.SEARCH_COLORQUALITY_JOBS_ALLOWED, new Guid("9067702E-5235-51B5-A8C8-7C77EA91652D"), 484, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);
		public static readonly Permission ShowColorQualityFoldersInTemplateSelection = new(() => PermissionLiterals.ShowColorQualityFoldersInTemplateSelection, new Guid("E5584D8A-F85B-5B33-91F9-E6D56BA61742"), 485, PermissionDisplayGroup.ColorQualityPermissionDisplayGroup);

		// PriceCalculationPermissionDisplayGroup
		public static readonly Permission EditCostsAllowed = new(() => PermissionLiterals.EDIT_COSTS_ALLOWED, new Guid("AE763078-2986-5D2B-AD5E-47B8110FC00E"), 486, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);
		public static readonly Permission PriceCalculationCalculate = new(() => PermissionLiterals.PriceCalculationCalculate, new Guid("A3A65510-5086-54D4-891D-94C4A9A42BA8"), 487, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);
		public static readonly Permission PriceCalculationEdit = new(() => PermissionLiterals.PriceCalculationEdit, new Guid("DF76E143-386D-5936-8BCE-0938959E3E3D"), 488, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);
		public static readonly Permission PriceCalculationEditAllDealerMargins = new(() => PermissionLiterals.PriceCalculationEditAllDealerMargins, new Guid("DDCE553A-9499-51D1-9DF3-407E16E79E61"), 489, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);
		public static readonly Permission PriceCalculationEditCanPrices = new(() => PermissionLiterals.PriceCalculationEditCanPrices, new Guid("C47923A4-171B-539D-89B6-22E2C4D88441"), 490, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);
		public static readonly Permission PriceCalculationEditDealerMargin = new(() => PermissionLiterals.PriceCalculationEditDealerMargin, new Guid("810C581C-69E0-5735-BD43-EF8AABF444B0"), 491, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);
		public static readonly Permission PriceCalculationEditPriceGroups = new(() => PermissionLiterals.PriceCalculationEditPriceGroups, new Guid("84280204-2C11-579F-96AF-AFD1539D7F5D"), 492, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);
		public static readonly Permission PriceCalculationEditPriceList = new(() => PermissionLiterals.PriceCalculationEditPriceList, new Guid("CCFCD1CC-0DD2-52DA-9989-D55D5021DA06"), 493, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);
		public static readonly Permission PriceCalculationEditPrices = new(() => PermissionLiterals.PriceCalculationEditPrices, new Guid("3C92F4AA-4200-5B9B-AADE-CAB91BEA3BFC"), 494, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);
		public static readonly Permission PriceCalculationViewPurchasePrice = new(() => PermissionLiterals.PriceCalculationViewPurchasePrice, new Guid("401F8741-6F99-53A9-A830-10BCB626F7B2"), 495, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);
		public static readonly Permission ShowCost = new(() => PermissionLiterals.SHOW_COST, new Guid("7B79ACC8-AA6F-5887-914C-C8176E09EA38"), 496, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);
		public static readonly Permission UserGroupForPriceCalculationAllowed = new(() => PermissionLiterals.USER_GROUP_PRICE_CALCULATION_ALLOWED, new Guid("49B6839A-80A9-5B4A-B7B1-088DE8D88FD2"), 497, PermissionDisplayGroup.PriceCalculationPermissionDisplayGroup);

		// ColorRationalizationDisplayGroup
		public static readonly Permission ColorRationalizationViewUse = new(() => PermissionLiterals.ColorRationalizationViewUse, new Guid("0112B3AD-29CC-58F5-9597-66E61BEA7D57"), 498, PermissionDisplayGroup.ColorRationalizationDisplayGroup);

		// EvaluationPermissionDisplayGroup
		public static readonly Permission EvaluationPaintTemplateEdit = new(() => PermissionLiterals.EvaluationPaintTemplateEdit, new Guid("45F17009-DCBD-5B91-AEFB-0D287543CEE8"), 499, PermissionDisplayGroup.EvaluationPermissionDisplayGroup);
		public static readonly Permission EvaluationStatusArchived = new(() => PermissionLiterals.EvaluationStatusArchived, new Guid("CF0A89E4-7898-50A6-81DB-8E4E19B903E6"), 500, PermissionDisplayGroup.EvaluationPermissionDisplayGroup);
		public static readonly Permission EvaluationUsageAllowed = new(() => PermissionLiterals.EvaluationUsageAllowed, new Guid("786D2B60-3EF6-5D5B-937D-9275C6AEBF36"), 501, PermissionDisplayGroup.EvaluationPermissionDisplayGroup);

		// ColorantSetManagerPermissionDisplayGroup
		public static readonly Permission ColorantSetManagerUsageAllowed = new(() => PermissionLiterals.ColorantSetManagerUsageAllowed, new Guid("4C514291-4626-52B4-90B2-CE5B72909FA6"), 502, PermissionDisplayGroup.ColorantSetManagerPermissionDisplayGroup);

		// ProductionAssessmentPermissionDisplayGroup
		public static readonly Permission ProductionAssessmentOldUsageAllowed = new(() => PermissionLiterals.ProductionAssessmentOldUsageAllowed, new Guid("6D8E974D-AC2D-555C-8907-C5688FE47C5C"), 503, PermissionDisplayGroup.ProductionAssessmentPermissionDisplayGroup);
		public static readonly Permission ProductionAssessmentSelectMeasurementsAllowed = new(() => PermissionLiterals.ProductionAssessmentSelectMeasurementsAllowed, new Guid("27083590-B4FC-57B2-894F-706768FE22BD"), 504, PermissionDisplayGroup.ProductionAssessmentPermissionDisplayGroup);
		public static readonly Permission ProductionAssessmentSendResultsAllowed = new(() => PermissionLiterals.ProductionAssessmentSendResultsAllowed, new Guid("2DDC2CA8-55E2-544F-B735-71FDD752E8AC"), 505, PermissionDisplayGroup.ProductionAssessmentPermissionDisplayGroup);
		public static readonly Permission ProductionAssessmentSettingsEditAllowed = new(() => PermissionLiterals.ProductionAssessmentSettingsEditAllowed, new Guid("413133CE-51A3-537D-9BCD-045E96368567"), 506, PermissionDisplayGroup.ProductionAssessmentPermissionDisplayGroup);
		public static readonly Permission ProductionAssessmentUsageAllowed = new(() => PermissionLiterals.ProductionAssessmentUsageAllowed, new Guid("498E4F85-0261-5B08-B896-35893703C1B4"), 507, PermissionDisplayGroup.ProductionAssessmentPermissionDisplayGroup);
		public static readonly Permission ProductionAssessmentVisualAssessmentAllowed = new(() => PermissionLiterals.ProductionAssessmentVisualAssessmentAllowed, new Guid("CFEAA9A8-9088-5C8C-A93C-E55CCC3DADF1"), 508, PermissionDisplayGroup.ProductionAssessmentPermissionDisplayGroup);

		/// <summary>
		/// Runs after every permission above is built, so the index check sees the full catalogue.
		/// </summary>
		static Permission()
		{
			IdCheckAtTheEnd = new PermissionIntegerIdCheck();
		}
	}
}
