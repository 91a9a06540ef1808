/*
 * Builds the seed data for a newly created SQL Server database as lists of T-SQL statement
 * strings, with one public static member per table or concern. Nothing here opens a connection or
 * executes SQL; each member only returns text. Lookup rows (industries, sub-industries, roles,
 * user groups, spectrum conditions, status keys) are followed by link rows that name those keys
 * again. Wherever the tables enforce those references, the lookup lists have to run before the
 * link lists. Most row keys are literal GUIDs, while a few come from SequentialGuidCreator when a
 * string is built or from SQL newid() when it runs. The version statements and the info procedure
 * share Status keys, and the only shared C# state is the static folder-type array that
 * GetRootFolders reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Persistence.SqlServer.DropCreate {
    /// <summary>
    /// Holds no mutable state. Each member allocates a new list or array on every call, so a caller
    /// can modify or consume what it gets back without affecting later calls. Values from
    /// Domain.Constants and Permissions.Permission are spliced into the SQL text by string
    /// concatenation or formatting. The final text of every statement therefore depends on how
    /// those members turn into strings, and none of them passes through a parameter.
    /// </summary>
    public static class InitialData {
        /// <summary>
        /// Returns three statements, one row per industry, each keyed by an INDUSTRY_GUID constant
        /// placed between single quotes. The three rows share the same middle values (0, null,
        /// 1000) and differ in key, display name and final value. Plastics ends in 1, Inks in 0.005
        /// and Paints and Coatings in 0.05, passed through exactly as written.
        /// </summary>
        public static IList<string> GetIndustry() {
            // INSERT Industry SELECT without a column list fills the table's columns in their
            // declared order. The values after the key must therefore line up with the Industry
            // column order. Adding, removing or reordering a column in that table breaks these
            // statements, because nothing matches the values to columns by name.
            return new List<string> {
                "INSERT Industry SELECT '" + Domain.Constants.INDUSTRY_GUID.PLASTICS + "', 'Plastics', 0, null, 1000, 1 ",
                "INSERT Industry SELECT '" + Domain.Constants.INDUSTRY_GUID.INKS + "', 'Inks', 0, null, 1000, 0.005 ",
                "INSERT Industry SELECT '" + Domain.Constants.INDUSTRY_GUID.PAINTS_COATINGS + "', 'Paints and Coatings', 0, null, 1000, 0.05 "
            };
        }

        /// <summary>
        /// Returns fourteen statements, one per SUB_INDUSTRY_GUID constant, each giving the display
        /// name followed by 0 and null. The stored name does not always match the constant name.
        /// For example, the POLYOLEFINE constant is stored as Polyolefin and ENGINEERING_PLASTICS
        /// as Eng. Plastics, so any lookup by stored name has to use the quoted text, not the
        /// constant.
        /// </summary>
        public static IList<string> GetSubIndustry() {
            // Like the industry rows, these use positional INSERT ... SELECT, so the value order
            // must follow the SubIndustry column order. A sub-industry row carries no reference to
            // an industry. Which industry each one belongs to is recorded only by the link rows
            // built in GetIndustry_SubIndustry.
            return new List<string> {
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.AUTO_REFINISH + "', 'Auto Refinish', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.SCREEN + "', 'Screen', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.COIL_COATINGS + "', 'Coil Coatings', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.INDUSTRIAL_COATINGS + "', 'Industrial Coatings', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.UV_CURED + "', 'UV-Cured', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.GEL_COATS + "', 'Gel Coats', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.FLEXO + "', 'Flexo', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.GRAVURE + "', 'Gravure', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.OFFSET + "', 'Offset', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.DECORATIVE_TRADE_SALES + "', 'Decorative/Trade Sales', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.POLYOLEFINE + "', 'Polyolefin', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.ENGINEERING_PLASTICS + "', 'Eng. Plastics', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.PVC + "', 'PVC', 0, null ",
                "INSERT SubIndustry SELECT '" + Domain.Constants.SUB_INDUSTRY_GUID.FIBERS + "', 'FIBERS', 0, null "
            };
        }

        /// <summary>
        /// Builds the link rows that attach each sub-industry to one industry. Checked against
        /// GetSubIndustry, all fourteen sub-industries appear exactly once. Five sit under INKS
        /// (Screen, Flexo, Offset, Gravure, UV-Cured) and five under PAINTS_COATINGS (Coil
        /// Coatings, Gel Coats, Auto Refinish, Industrial Coatings, Decorative/Trade Sales). The
        /// other four sit under PLASTICS (Eng. Plastics, Polyolefin, PVC, Fibers). Both ends are
        /// taken from the same constants the two lookup methods use, so those statements have to
        /// run first wherever the link table enforces the references.
        /// </summary>
        public static IList<string> GetIndustry_SubIndustry() {
            // Unlike the two lookup methods, this one appends to the list one Add at a time, but
            // the result is the same kind of fresh List<string>. The order of the Adds only
            // decides the order of the statements. It does not change what they mean, because
            // every row carries its own fixed link key.
            List<string> arrList = new List<string>();
            // Each row holds a literal link key in braces, then the industry key, then the
            // sub-industry key, filled positionally into the Industry_SubIndustry columns. Traced
            // for this first row, the text becomes INSERT Industry_SubIndustry SELECT followed by
            // the literal link key, the PAINTS_COATINGS key and the COIL_COATINGS key, each in
            // single quotes. A new link row needs a new literal key, because copying the key from
            // a neighbouring line would give two rows the same key.
            arrList.Add("INSERT Industry_SubIndustry SELECT '{11C0C465-FF48-4B3C-8326-0D4328213891}', '" + Domain.Constants.INDUSTRY_GUID.PAINTS_COATINGS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.COIL_COATINGS + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{8384F722-8BED-4D46-81B4-140DFC6EF784}', '" + Domain.Constants.INDUSTRY_GUID.INKS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.SCREEN + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{359C1DE9-3CFF-40C8-9105-3C7F4F061C6A}', '" + Domain.Constants.INDUSTRY_GUID.PAINTS_COATINGS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.GEL_COATS + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{8010DE92-E226-4D44-B3DC-66AFE8BCF709}', '" + Domain.Constants.INDUSTRY_GUID.PAINTS_COATINGS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.AUTO_REFINISH + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{F123F83D-C1B6-48F0-9837-6996F0A80AB4}', '" + Domain.Constants.INDUSTRY_GUID.INKS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.FLEXO + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{50DAC12C-13E7-41F1-AAC4-6E0B762FFBED}', '" + Domain.Constants.INDUSTRY_GUID.PAINTS_COATINGS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.INDUSTRIAL_COATINGS + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{9CC98B2F-1B2C-4DF3-8C1A-7888BB50B0A7}', '" + Domain.Constants.INDUSTRY_GUID.PLASTICS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.ENGINEERING_PLASTICS + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{79B84F36-B5C7-4726-9A99-8F69071DBD6F}', '" + Domain.Constants.INDUSTRY_GUID.INKS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.OFFSET + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{A632497D-CDC9-4946-9E15-9B91A140E1AB}', '" + Domain.Constants.INDUSTRY_GUID.INKS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.GRAVURE + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{86341772-445D-44D8-8BD3-A34C80D5BA3A}', '" + Domain.Constants.INDUSTRY_GUID.INKS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.UV_CURED + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{A0178E65-E3DC-4785-8827-A86308650371}', '" + Domain.Constants.INDUSTRY_GUID.PLASTICS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.POLYOLEFINE + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{A5B4C5C4-73A1-4A49-8B3A-DDEC0D185CA6}', '" + Domain.Constants.INDUSTRY_GUID.PAINTS_COATINGS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.DECORATIVE_TRADE_SALES + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{DA90635B-F8E7-415C-941D-E91165086B5D}', '" + Domain.Constants.INDUSTRY_GUID.PLASTICS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.PVC + "' ");
            arrList.Add("INSERT Industry_SubIndustry SELECT '{DAB9E74D-5A0D-4808-8D8E-1ED9CD97D9B3}', '" + Domain.Constants.INDUSTRY_GUID.PLASTICS + "', '" + Domain.Constants.SUB_INDUSTRY_GUID.FIBERS + "' ");
            return arrList;
        }

        /// <summary>
        /// Seeds the five default roles, keyed by the DefaultRole constants that GetRole_Permission
        /// and the group-to-role method also use. Each row gives key, short name and description
        /// positionally. The QC roles use underscores in their short names (QC_Expert, QC_Standard)
        /// but spaces in their descriptions, so any lookup by short name has to use the underscored
        /// form.
        /// </summary>
        public static IList<string> GetRole() {
            // The DefaultRole members are Guid values, since
            // AddCopyClonePasteCutImportExportPermissions receives them as a Guid parameter.
            // Concatenation therefore calls Guid.ToString(), which gives the 36-character
            // hyphenated form in lower case without braces. Every statement in this class that
            // names a role writes its key in that same text form.
            return new List<string> {
                "INSERT Role SELECT '" + Domain.Constants.DefaultRole.Administrator + "', 'Administrator', 'Administrator' ",
                "INSERT Role SELECT '" + Domain.Constants.DefaultRole.Expert + "', 'Expert', 'Expert User' ",
                "INSERT Role SELECT '" + Domain.Constants.DefaultRole.Standard + "', 'Standard', 'Standard User' ",
                "INSERT Role SELECT '" + Domain.Constants.DefaultRole.QcExpert + "', 'QC_Expert', 'QC Expert User' ",
                "INSERT Role SELECT '" + Domain.Constants.DefaultRole.QcStandard + "', 'QC_Standard', 'QC Standard User' "
            };
        }

        /// <summary>
        /// Builds every role-to-permission link in one list, role by role, in the order
        /// Administrator, Expert, Standard, QcExpert, QcStandard. Each role section is a run of
        /// hand-written rows with literal link keys, followed by one call to
        /// AddCopyClonePasteCutImportExportPermissions. That call appends the shared copy, clone,
        /// cut, paste, import and export grants with generated keys. Counting the lines, the five
        /// roles have 164, 119, 82, 47 and 30 literal rows. Each helper call adds 60 more, so the
        /// list ends with 442 literal and 300 generated statements, 742 in all.
        /// </summary>
        public static IList<string> GetRole_Permission() {
            List<string> arrList = new List<string>();
            // Administrator section. Each row is an INSERT ... VALUES with three positional
            // values: link key, role key and permission Id. Traced, this row becomes INSERT
            // Role_Permission VALUES with the literal link key, the Administrator Guid in
            // lower-case hyphenated form and the AdminDbAllowed Id, each in single quotes. The
            // literal keys in this method are written in mixed styles, some braced and some in
            // lower case, and all are passed through as text unchanged.
            arrList.Add("INSERT Role_Permission VALUES('597920BD-6FC1-4989-83F7-B4F0050648FE', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AdminDbAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('55CDE1C5-8D18-473B-A70A-95E78286145D', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AdminUserAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1A113B4C-950A-4C4F-AE81-AD5503ADDCE3', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AdminGroupAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('{EADEDD45-596B-4643-B39A-FA250B2B580B}', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AdminRoleAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('{73EC42E9-83C8-4C6D-8E71-804946B52961}', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeFolderAccess.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D96DABE1-5235-48FC-8BEC-DF4D04F9518A', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.FolderDeleteAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8A9D5E8F-3D2A-4466-8E77-A38FAE361AE6', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.FolderRenameAllowed.Id + "')");
            // This key and the one before it differ only in their last characters, and several
            // neighbouring pairs below do the same. When you copy a line to grant another
            // permission, change the key as well as the permission, so the new row does not repeat
            // a key that is already in the list.
            arrList.Add("INSERT Role_Permission VALUES('8A9D5E8F-3D2A-4466-8E77-A38FAE361AF7', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.FolderCreateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('BD49E903-E6CB-4276-9387-844B469AABDE', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CatalogW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C17439FB-5646-4B78-9718-911B35EE7625', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AdminCatalogAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('B7D165BD-0F32-4002-BD80-19FA7F62D01C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CalibrationSubstrateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('0FE85808-F2C8-4CC9-A2BB-BB499260423A', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CalibrationSubstrateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('6410A71B-9A5F-48A4-A37D-E4E3150581BB', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ColorantsetW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('2759786C-2252-4EB6-AE97-911ABBF1B558', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeColorantsetAuxbinder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3E2A5950-1D74-4D98-8B9E-BEA81C3A6FA2', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AllowLeftoverWrite.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('F21776F6-1A97-4258-8D63-854D4CDC147F', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.LeftOverDeleteFromRecipe.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1133D8BD-5007-4E83-9CCC-962E8B9D05D0', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AdminColorantsetAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('6B89CC3B-73C5-4D52-AE21-17E276AA0343', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AdminCmTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D13C8F16-4EC2-45DE-8C00-C6D0FE0AF329', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CmTemplateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D5B04D03-42B3-4693-A803-CA5671583E90', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.BatchRecipeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('76C294AA-BA2A-458c-A877-E3EEE21B0047', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.BatchUpdateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('86C294AA-BA2A-458c-A877-E3EEE21B0047', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SaveBatchRecipeResultToFileAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('FF6B3EA5-7D65-4D95-AE2C-1C204F881190', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.StandardRw.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9B638BC4-9A3F-4663-B19E-68B3FD4C8990', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.StandardDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E7EC5ACF-800F-4A8D-9088-EEFA88BB1450', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.StandardTemplateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('FF7B3EA5-7D75-4D95-AE3C-1C214F881191', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CombineSamples.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E8FA59EE-4275-4293-9CB1-A5B9BAE0A815', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.EditExternalQcJobOptionsAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('52603A16-CB82-4055-8099-2C3F2163F130', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AdminStandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('ABC30510-4ACC-455F-9620-141B06041967', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.StandardR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('0FD92FDF-44C4-438E-BA8F-F0EC7C0ED40A', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.StandardTemplateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9E9FCA8A-9637-48AB-8DEC-41890E6293B7', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CorrectRecipeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('75BBA88D-14A4-4E2A-B131-6CAC330BFCCD', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ManualRecipeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4D844E72-B2A0-4DA5-A2C6-4584969E6A06', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeOpenMasterAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('06D3CF37-E1F3-45BF-9CBB-38CA5FC00541', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeOpenDevelopmentAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('991F0DF1-491C-475F-B644-E454EBFB481D', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeOpenInProductionAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('396CE970-8DA3-4FD6-935F-0DB90B4975C4', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeOpenProducedAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('F639F49B-DE6A-4D21-A6EF-5B7BB5A393C9', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeUnlockSequenceAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C2757EBF-0F5C-4D12-9E55-870DC8550285', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3C82A3CD-B4E1-4CC8-BCEE-EA26AF5687D2', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SearchRecipeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3C82A3CD-B4E1-4CC8-BCEE-EA26AF5687D3', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SearchSampleAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('910D7F0F-DBB4-4E0B-8269-5CA76856B0AC', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.TintingAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('5D7ACC7E-A079-430A-91FA-298AEC3BB375', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.TintingManualDispenseAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('73CEDAE3-51E9-4773-BFA9-26EF50BAB0EC', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.TintingChangeCansMatchingOptionsAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('71F91725-5A8D-4841-8AAF-6C10F26157EE', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.LabelConfigurationAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9FFD2E21-2CE4-4763-A300-D1698D5C660E', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.TintingDevelopmentAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('7D3FEE63-27AC-405A-8CDA-80BA68D2CFE3', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeCalculationFromTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1CBD9E19-677A-4A40-A985-F635CBA2718B', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.UserGroupForPriceCalculationAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E0AAF182-E750-4EC5-AD7C-91ECCCD5C441', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeCalculationFromDefaultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('11EFE49C-1A3B-44C1-91F3-5437C63178BF', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CmTemplateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('DFD3FE98-B396-4078-B11D-7BB5E0102938', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CatalogR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D7A46F84-8E08-4864-8460-AFD3B7A9391F', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ColorantsetR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('64B1EA7A-CEE1-4F7B-91F9-546C931A8620', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SubstrateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('112874D4-A6D7-4294-BD7D-C638C40AE0F2', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('95FB7D60-7457-4AD8-A784-A6A2A0DD4E60', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.BrowseWorkingDbAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A908CF8E-5655-49EC-9E8C-3D64495AA528', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.MeasureAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A908CF8E-5655-49EC-9E8C-3D64495AA529', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.MeasureAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('AF38545E-B4F4-4D05-AC73-9B93128DD04C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.InstrumentConfigAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3BF711B5-8384-4F28-B1BF-DC8C733EE760', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.DispenserConfigAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('63B4B7B7-6B73-4E1B-8C00-8C4D60C50EBB', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeSearchConfigAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A1F46F21-45B0-40b3-AE4C-1BC1EE650841', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.DcImportAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('5844836B-772F-4325-B435-78812207660C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.IfrxImportAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('83979FA6-1039-46BF-A716-5376D84CC90B', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.LmImportAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('83A79FA7-2039-46BF-A816-5576D84CC91B', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.QtxImportAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4BE8F989-A96C-45AB-B52E-24820FA4CCA4', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SpectramagicnxImportAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('34B5CE86-DC6B-4B57-85F9-C2F3FD48315B', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ImatchImportAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('DEEFE341-E281-4445-9B33-18624D56667D', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CxfImportAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('40AEA996-F0BA-4FCE-94DF-5766A5B70492', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.Cxf3ImportAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4E7E4F06-0369-4A77-907D-ADF01D8850CB', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('29641129-3F42-47FB-A63D-5DBA49E6844C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ShowRecipeFoldersInTemplateSelection.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('56D46854-2110-5E96-8CE1-D6D06C68194E', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CanR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('55D46854-2110-4E96-8CE1-D6D06C68194E', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CanW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A5DC81B3-9025-4436-8610-40DEA59BF296', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ProductionDataR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('95DC81B3-9025-4436-8600-40DEA59BF296', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ProductionDataW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('B99B4444-3556-4974-AE16-8C561148B05A', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SubstrateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3FEB5D0D-3B98-4F4D-BC62-71C5F0C69256', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.MultifluxAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3FEB5D0D-3B98-4F4D-BC62-71C5F0C69257', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.MultiangleAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('0C86ABB2-E153-4485-889A-D95E3419DA5C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RemoteConnectAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('855906E6-097B-4F49-AF58-96DA282A52CC', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobQc.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('39C6928D-2072-41a3-9841-30C21972536C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobCreateFromDefault.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D5C2694C-ADF4-4543-A748-065BA49B7DBD', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobCreateFromTemplate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('7B1F9836-CB3F-4ACE-B305-53D1BF3E2607', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ShowQcJobInTemplateSelection.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('866906E6-098B-4F59-AF68-96DA382A53CC', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SapqsisAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('955906E6-097B-4F49-AF58-96DA282A52CC', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.NewMasterstandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('815C1081-BF26-4C4E-AF9F-1DE89F205917', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.NewMasterstandardFromDefaultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A9D8CCF7-8768-47A7-AC1C-7D3C2F589517', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.NewMasterstandardFromTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('12DD8F2B-ED08-4B06-89EB-CAA645970E2E', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.WriteQcResultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('0BD0D1C4-D430-4F77-8C37-384EDE647EED', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ShowCost.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D2F7300A-AB72-A541-B1B3-F2552892942C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SearchForReferenceColor.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3CF8410A-AC31-B642-20B4-F3553992942C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AutoAdjustAfterSearch.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('25A9B9D1-3B30-4EE8-A20A-CA4209BE095D', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangePasswordAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('35A9B9D1-3B31-4EE8-A20A-CA4229BE095D', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeDefaultGroupAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('5CBEEF56-820A-492b-BC89-0E614313DFF0', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobEdit.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('6CBEEF56-820A-492b-BC89-0E624313DFF2', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.EditCostsAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('0AF8B8B4-7BD2-4F3E-8E60-8E06CD5A93E1', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ShowAllGroupsAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('7CBEEF56-820A-492b-BC89-0E634313DFF1', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.EditTintStrengthsAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8C86ABB2-E253-4485-889B-D95E3429DA5C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ConnectAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9C86ABB2-E353-4485-889C-D95E3439DA5C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CreateDbAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('AC86ABB2-E453-4485-889C-D95E3449DA5C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ExitApplicationAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('AC96ABB3-E463-4485-889C-D85E3549DA6C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.QcTemplateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('AC76ABB4-E473-4485-889C-D75E3649DA7C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.QcTemplateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('F125A7B3-2CC5-4D82-8A19-86604718BCE0', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8B466E55-14C5-4500-AEC6-7A7072E57979', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobPrivatepropertiesR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('BB0CBE9B-1ABE-4889-9C51-F08F6E0D3ECC', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobPublicpropertiesR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('DD528CAD-88AC-41D6-89BB-8B4470B1D284', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C84024C2-99E0-4AB9-8D4A-82AA689E2AF7', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.StandardCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('006B3EA5-8D65-4D95-AE3C-1C204F881190', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SampleSaveAsResult.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('2E379B5E-D207-467D-AD0F-068578B0E892', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.EnterpriseExport.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('B91716B1-CE29-420D-AABE-E21A93A2601E', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.EnterpriseImport.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('AA182678-054D-4147-9782-CA4215830CF6', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.CnwColibriLink.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3D041D96-7F35-4147-B67B-0C9044EE73F8', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.EditDefaultQcTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('5C22F5FA-8242-4Ad8-8397-90392E629661', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.EditDefaultCmTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('793E05C4-5937-47AF-8C48-76A7FEA12D0B', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.EditDefaultStandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('563EE3FC-0D4D-49D1-AD2F-C4669CF82717', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ReportTemplateViewUse.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('2F5BBA51-A565-484B-9657-271BDE5792BE', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ReportTemplateEdit.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3263C484-0D7B-4E7b-9EE5-316232B43807', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobReport.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('EF24FD23-32E7-4B4A-8543-929853FA2CE9', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AdvancedJobReport.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8BE67A3B-A99E-42F7-B904-3AA2A9B73A84', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.StandardReport.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D05D1B47-2904-4A5F-8139-4BF41887ABED', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AdvancedStandardReport.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E06F8C0B-8ED4-4B35-A5A4-9B0BA1CD6832', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeReport.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('407AEF55-93DB-46A5-AC4F-CE842AFAECC3', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.AdvancedRecipeReport.Id + "')");
            // The ChangeXxxFolder grants for the Administrator use a run of keys that share one
            // prefix and count up in the last hex digits. The Expert section uses the same prefix
            // with a different final group. The two runs stay apart only as long as those suffixes
            // differ, so new rows in either run need a suffix that is not used in the other.
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F390', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeSubstrateFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F391', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeCatalogFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F392', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeStandardFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F393', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeRecipeFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F394', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeTemplateFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F395', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeCalibrationsubstrateFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F396', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeBrandFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F397', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeCanFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F398', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeProducedFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F399', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeQcmethodFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F39A', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeColorantsetFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F39B', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeQcjobsFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F39C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeStandardtemplateFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F39D', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeReporttemplateFolder.Id + "')");
            // The visibility and status grants follow. The Expert section keeps the three
            // EditVisibility grants and SampleAdminStatus. It has none of the SampleStatus or
            // JobStatus rows that come after them here, and it has no ChangeColorQualityFolder row
            // either.
            arrList.Add("INSERT Role_Permission VALUES('CFC9B79C-4126-4224-8F5D-191987DBF60D', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RecipeEditVisibility.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('FB88ADED-A2F1-45B3-BC8C-0349CFEAFD34', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobEditVisibility.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1B1E5521-D79D-45D7-A900-768AA7337943', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SampleEditVisibility.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('707B0863-B03C-4924-AF8D-4EA3A9B38EBD', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SampleAdminStatus.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('FED6393A-3519-46BF-8521-AF17C7D6C54B', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeColorQualityFolder.Id + "')");
            // SampleStatusUndefined through JobStatusArchived appear only in this section. No
            // other role's literal rows name any of these eleven status permissions (six sample
            // states and five job states), and the shared helper does not add them either.
            arrList.Add("INSERT Role_Permission VALUES('1C72359F-2AF7-4DE2-BDF2-39DD730A3599', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SampleStatusUndefined.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D406258C-846F-4DB2-AF11-4110DBEAA367', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SampleStatusDevelopment.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9E5DF9AA-D0A8-4686-9C91-6CFC29CF72A1', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SampleStatusApproved.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('BBB27B83-C41C-4101-B345-AE6987CFA79C', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SampleStatusExpired.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('0F0217A8-6100-4354-93BE-C079FC7B5C78', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SampleStatusArchived.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('15C450D0-FFC9-4181-9E71-6D41F1E08A9B', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.SampleStatusHistorized.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('21DE9358-5E0C-4614-A2C5-C97D1A504833', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobStatusUndefined.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('FA1AE454-C08B-4618-884C-92C58B273130', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobStatusCreation.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1DE13BCC-2AB9-4E59-A478-FAC106B9D53B', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobStatusInProgress.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('5C6FCB5F-BC2D-4F5A-8547-2A2DAEFFE1AB', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobStatusCompleted.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1D2AA16A-32BA-47A9-90CE-CC4C4399A4E1', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.JobStatusArchived.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('0b76bfc0-1904-4db5-acf3-3380a8f3f593', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.LightEditor.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('660519e8-3f9a-4d8a-9ae8-064367633812', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeDefaultLightAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('6e96e1d3-cb62-4c8c-a287-4dd9dc6ede15', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.BrandView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('6ea0a24c-febc-4921-b931-949160ad5b2a', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.DesignView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('a65ee402-4518-4de0-a5ed-522bb31d3231', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.DesignEdit.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('a9abb0cf-dc83-4133-a0c2-c0e6ac574a09', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.BrandDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('ccfa702c-3f05-4f9f-b244-fb53f04610a0', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.ChangeCalculationModeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('d4d8215e-d80d-4d19-a642-cc32c0594d3b', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.BrandCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8c0b02db-6d4f-44b5-924b-9310e80aee2d', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.DesignDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8e490691-95d4-457d-a535-06c5b1f6c3fb', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.BrandEdit.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3e552d9c-4c2d-4656-bda1-06581e5f2fac', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.UploadSampleToSpectro.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('bd66aa75-f0f0-4e91-ad1c-ecb96d8547df', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.DesignCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('ef1d115e-8240-4f4b-b9d7-9878b185c393', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.EditCriticalInstrumentSettings.Id + "')");
            // RootFolderAccess is granted in this section only. No other role's literal rows name
            // it, and AddCopyClonePasteCutImportExportPermissions does not add it.
            arrList.Add("INSERT Role_Permission VALUES('40F46652-0531-4B57-80F9-E0FCA9F6DE28', '" + Domain.Constants.DefaultRole.Administrator + "', '" + Permissions.Permission.RootFolderAccess.Id + "')");
            // Appends the 60 shared grants for the Administrator with generated link keys. Because
            // the call follows the literal rows, these grants close the Administrator section.
            // Moving the call earlier would change only the order of statements, not the set of
            // rows.
            AddCopyClonePasteCutImportExportPermissions(arrList, Domain.Constants.DefaultRole.Administrator);
            // Expert section, with the same three-value layout under new literal keys. Compared
            // with the Administrator section, it leaves out AdminDbAllowed, AdminUserAllowed,
            // AdminGroupAllowed and AdminRoleAllowed, among others. It keeps the catalog,
            // colorant-set, template and standard administration grants (AdminCatalogAllowed,
            // AdminColorantsetAllowed, AdminCmTemplateAllowed, AdminStandardAllowed).
            arrList.Add("INSERT Role_Permission VALUES('375CA15D-4626-4A48-8D47-A24264C1BCFD', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.CatalogW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('0F62872B-A44D-434B-8CE3-0F781F55E4F2', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.AdminCatalogAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A166803D-6A2C-4EC4-B0B8-9A1B9FA6B74D', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.CalibrationSubstrateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('15C9627B-A275-4AC8-B822-60CE2238E5F9', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.CalibrationSubstrateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('F28366A4-BA2D-4F2E-A06A-C8AFD8D8022D', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ColorantsetW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('19C61C57-18AC-4AA0-B7D0-C446AE721211', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.AdminColorantsetAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('955CFB6F-932D-4BD3-90FC-2D120E064CE8', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.AdminCmTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('45FF830C-C438-40BB-938E-2C966D363562', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.CmTemplateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1EB28093-2673-42DD-9E8A-D54F701671F8', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.BatchRecipeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('2A6A8434-19A0-4bec-862F-945A13F33877', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.BatchUpdateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3A6A8434-19A0-4bec-862F-945A13F33877', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.SaveBatchRecipeResultToFileAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('83EC42E9-83C8-4C6D-8E71-804946B52961', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeFolderAccess.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E1FAAD65-D0AC-4fBD-8D76-2368ADA88F15', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.FolderDeleteAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C8C41E08-32F4-4ACD-AD76-E1AE4FFDB71F', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.FolderRenameAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C8C41E08-32F4-4ACD-AD76-E1AE4FFDB730', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.FolderCreateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('505196AF-6D80-4162-B4AA-628449329305', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.StandardRw.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('AE71B8E0-86BE-450A-B74A-C738F02E41E7', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.StandardDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('19B7A364-7168-44C2-BEF7-1E11F8B7FCA9', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.StandardTemplateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('515196AF-6D81-4262-B5AA-638449339305', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.CombineSamples.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('605A7203-BEBC-43A1-99D7-021E8091A404', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.AdminStandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('7B1F4AF1-DCEF-4492-9394-23B8F648BF49', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.StandardR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9E1302C7-61CF-4CC7-AF59-B703B1378361', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.StandardTemplateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('F76A84EE-8A90-4387-9AAD-89DEC229D6B9', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.CorrectRecipeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('866278DE-8928-45C8-8EA9-5BE7CFA71622', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ManualRecipeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('03CB6617-3D0F-42BC-8983-0D44B75FD23B', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeOpenMasterAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('25B80067-013A-4263-8C16-C5661555513E', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeOpenDevelopmentAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('DE0A3DD2-6A95-4B3C-8B8E-903017655D76', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeOpenInProductionAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('6395CBC3-B434-48B0-AB48-A4D663D19349', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeOpenProducedAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C53F09A7-4C3A-48E1-974C-8FAECE050D49', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeUnlockSequenceAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('809DD2BB-4D51-433C-88B0-62C8B232953B', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('B889B626-D696-4D80-BC6E-2CD550AA5B2C', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.SearchRecipeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('B889B626-D696-4D80-BC6E-2CD550AA5B2D', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.SearchSampleAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1B950048-208F-4FFF-8CA3-A04D4B6FA726', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.TintingAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('168AF536-62EE-4CD6-950A-54AEE1FB4800', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.TintingManualDispenseAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9CDBCB8C-2544-491F-A593-54E176968A5A', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.TintingChangeCansMatchingOptionsAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('556B2843-E59C-424D-89DE-8E3BD29C542F', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.LabelConfigurationAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('EDB4C052-8365-4B50-A86B-BAC671C59553', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.TintingDevelopmentAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('792E8B8E-60A4-46BB-A703-14B14426FF1C', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeCalculationFromTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('562ECBD1-11E6-46D4-A110-08B4281893E3', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.UserGroupForPriceCalculationAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C3619F7C-B125-48CD-A3A3-A95A008346EB', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeCalculationFromDefaultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('20B94C21-5AA1-450C-86DB-95C2FB016E65', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.CmTemplateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A8C2B666-BECA-48E8-A993-8C1DB79568EE', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.CatalogR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D9D309DC-B437-4C11-A0B3-1CE351F70612', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ColorantsetR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('06C8B872-FFEE-4056-80AA-84FEF69F0DA1', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.SubstrateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('5C4AC22E-BE51-44CA-A481-FEB137DC393D', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D555951A-B88D-49EE-B25C-550BF3FFE005', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.BrowseWorkingDbAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4A6C6DA2-1251-4C23-AA08-5FDD7579317E', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.MeasureAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4A6C6DA2-1251-4C23-AA08-5FDD7579317F', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.MeasureAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('43805BC4-C6C9-4FDA-B294-FF142C0069AD', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.InstrumentConfigAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('FFA2DDC7-E4D9-4D32-9833-ADC08DD23A9C', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.DispenserConfigAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('B04AE5BB-8AEA-4205-BAE9-8AD3E7D0EA41', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeSearchConfigAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('5A2261FF-5752-4B4B-BE27-8D7473F7755C', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C05183E3-B16B-4F34-8251-CCC031BDE11E', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ShowRecipeFoldersInTemplateSelection.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9C9554A9-031F-489A-85A4-009B4F63C8EE', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.CanR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8C9554A9-021F-489A-85A4-009B4F63C8EE', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.CanW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('72783075-F8D2-4E7A-A498-E0943E91FD3E', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ProductionDataR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('62783075-F8D2-4E6A-A498-E0943E90FD3E', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ProductionDataW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('37BD1353-75C6-4BCF-BE74-7031385E41F1', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.SubstrateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9D3B4662-BA5F-4127-8258-DAC09AA5B94B', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.MultifluxAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9D3B4662-BA5F-4127-8258-DAC09AA5B94C', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.MultiangleAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A5693522-F5AD-44F6-BE50-EF4F81B15C38', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RemoteConnectAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('BAC5F02D-B884-440F-9A8C-B1AFB053307E', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.JobQc.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('39C044C6-0A76-4EF1-B6E7-DDA50AB1D9A6', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.JobCreateFromDefault.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('F2B6F29A-FEAC-42CA-AEF3-7CF3D86C0C98', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.JobCreateFromTemplate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('20430008-C36B-4D8D-8A69-87EF9F71DFDD', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ShowQcJobInTemplateSelection.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('BAC6F12D-B984-441F-9A9C-B2AFB153307E', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.SapqsisAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('CAC5F02D-B884-440F-9A8C-B1AFB053307E', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.NewMasterstandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('58347000-33B5-42B2-8D81-2E59D7B576ED', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.NewMasterstandardFromDefaultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('22AD400D-87E6-44C4-8551-C1D719291893', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.NewMasterstandardFromTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A6B3EE73-3F02-4DD5-B35A-A3EA418618BF', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.WriteQcResultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('138C0EFA-DE45-4087-957F-5613E1042586', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ShowCost.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('DCF7380A-AB71-4541-B0B3-F2552B92942C', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.SearchForReferenceColor.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('ECF8480A-AC71-4642-B0B4-F3553B92942C', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.AutoAdjustAfterSearch.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('CF220FBA-4A9B-499B-8120-E0C04DF7F081', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangePasswordAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('CF330FBA-4A9B-499B-8121-E1C04DF7F081', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeDefaultGroupAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('F703EB16-E514-48bc-8CF5-AAB46C49B25F', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.JobEdit.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8C76ABB2-E254-4485-989B-D95E3529DA5C', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ConnectAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9C76ABB2-E354-4485-989C-D95E5439DA5C', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.CreateDbAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('AC76ABB2-E454-4485-989C-D95E5449DA5C', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ExitApplicationAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1125A7B3-2CC5-4D82-8A19-86604718BCE0', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.JobDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1B466E55-14C5-4500-AEC6-7A7072E57979', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.JobPrivatepropertiesR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1B0CBE9B-1ABE-4889-9C51-F08F6E0D3ECC', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.JobPublicpropertiesR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1D528CAD-88AC-41D6-89BB-8B4470B1D284', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.JobView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('184024C2-99E0-4AB9-8D4A-82AA689E2AF7', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.StandardCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('6B4BE608-589A-4319-9A3E-B3C25A2570ED', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.EnterpriseExport.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('022043D1-A9AB-4AF8-96D0-AF397A879E71', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.EnterpriseImport.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('81021C20-4792-4158-92AC-BDA75A205F36', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.EditDefaultCmTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E6E33E91-8A46-4936-92D5-5F1AE39CA4E6', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.EditDefaultStandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F490', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeSubstrateFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F491', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeCatalogFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F492', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeStandardFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F493', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeRecipeFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F494', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeTemplateFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F495', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeCalibrationsubstrateFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F496', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeBrandFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F497', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeCanFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F498', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeProducedFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F499', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeQcmethodFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F49A', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeColorantsetFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F49B', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeQcjobsFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F49C', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeStandardtemplateFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E847F993-976D-4823-BFE4-54BE5286F49D', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeReporttemplateFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('263C4A10-AED4-4473-BDB4-03CDA59429DF', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.RecipeEditVisibility.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E1D5629A-D62A-4897-A0E8-9D43EF0E483F', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.JobEditVisibility.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('6937F52F-6EC3-4C24-8815-B38938A38B65', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.SampleEditVisibility.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('CB8DD2A9-B3E6-492A-9539-2ED71D8CD134', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.SampleAdminStatus.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('0bc67811-8a37-477b-bb5b-81f69b1a195c', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.LightEditor.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('15e916ae-3717-4b35-b898-f67b1bc2bab1', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.DesignCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('2c5d55ac-f1a5-4f58-b254-adeea7e6fb73', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.EditCriticalInstrumentSettings.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('391eba2d-326f-4278-ab12-a935528a7bd9', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.DesignEdit.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3b999a8e-aa62-45c6-9fbc-60f37ce0952e', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.DesignView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('2812f093-74a8-42b5-aa99-becb0b50f736', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.BrandView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('63c2dd66-cfb9-41e6-9b67-04278e3bf567', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.BrandEdit.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('65c332e2-36b6-4c32-829a-69c91d56f2ca', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeCalculationModeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('70c1aef8-7bf7-4c69-a177-4b1ca8048632', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.BrandCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('7ebe27d0-e7a3-4e88-99cc-a08777f715bd', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.UploadSampleToSpectro.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('ca5c0883-d246-4d1c-9d0b-99b6ca6a7f71', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.ChangeDefaultLightAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('d8fb4026-55e8-478b-8c92-62e13bca7db3', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.BrandDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('b75ec881-2805-4fe9-a739-7e215627c805', '" + Domain.Constants.DefaultRole.Expert + "', '" + Permissions.Permission.DesignDelete.Id + "')");
            // Shared grants for Expert. The helper turns the Expert Guid into text itself, so the
            // role key in these generated rows reads the same as in the literal rows above.
            AddCopyClonePasteCutImportExportPermissions(arrList, Domain.Constants.DefaultRole.Expert);
            // Standard section. It keeps recipe, tinting, measuring and job grants and
            // AdminStandardAllowed. Unlike Expert, it leaves out catalog, colorant-set and
            // template administration (AdminCatalogAllowed, AdminColorantsetAllowed,
            // AdminCmTemplateAllowed) and CatalogW. It also has no JobDelete or
            // JobPrivatepropertiesR row, only JobPublicpropertiesR and JobView.
            arrList.Add("INSERT Role_Permission VALUES('A1D538F9-7D30-4844-9A5B-2AA3A0427208', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.StandardRw.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('93FB1D8C-228E-412D-A129-E93A9C0A74CA', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.StandardDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('83C24ABC-3DE9-421F-9365-BB345E6482F3', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.StandardTemplateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A2D538F9-7D31-4854-9A6B-2AA3A1427208', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.CombineSamples.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('B33571F8-8ECE-4A03-9172-1FD2ABFD32EF', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.AdminStandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1C71462D-AE95-4AA9-8899-57C7046F7D86', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.StandardR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D232267F-746F-4DE0-A933-90A35B8E73E5', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.StandardTemplateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('CC483C62-840E-488C-8804-EEF7E0213667', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.CorrectRecipeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('25B88E40-BC9D-4048-915E-BE13FE1CFD90', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ManualRecipeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3264AA86-D0D4-4C24-B6B6-CBC2A8363F44', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RecipeOpenMasterAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9825E242-9004-4BAF-9C39-BB3C80135F0D', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RecipeOpenDevelopmentAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4DA8199F-897E-46E4-B9A9-181F83345805', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RecipeOpenInProductionAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1D1B13D3-AC16-4026-8773-D005B1289E74', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RecipeOpenProducedAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('0B517C3E-ED71-4E8D-9283-90B981B691D0', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RecipeUnlockSequenceAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('F75A7E3C-9FB0-4EBF-983B-5669E9FC4010', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RecipeDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('FBC5F2D5-1617-49B0-BC9A-9C3376E164BC', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.SearchRecipeAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('FBC5F2D5-1617-49B0-BC9A-9C3376E164BD', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.SearchSampleAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('B83608D6-509D-467E-9D61-6B18F7D38E71', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.TintingAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4DDB225B-D340-4AEA-A7D8-70B8544B4FC7', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.TintingManualDispenseAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('DFDD6728-F85C-410E-8895-32D385C3667F', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.TintingChangeCansMatchingOptionsAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('F5F00FE9-8240-4952-9FC3-6AB4252E3E39', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.LabelConfigurationAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('6EB3581B-BA11-437C-9DFB-A574E4F1E449', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.TintingDevelopmentAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1AAC4A3E-6B35-4A14-BED8-676145E8FC0E', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RecipeCalculationFromTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('07156B5D-FAEE-4984-9899-540C7097540C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.UserGroupForPriceCalculationAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('149E25D5-C821-4DB9-BC7D-EC8564DF3EBE', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RecipeCalculationFromDefaultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('6B147EC7-A515-43EA-8586-A9D61DCD53AC', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.CmTemplateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('0E66D567-BD23-4083-B024-B49309ED37E5', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.CatalogR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('DFA0DD0B-A6E1-45A3-800E-1E1A3B2354C0', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ColorantsetR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1FFD9D50-B3C5-4B37-8691-19C336D1623F', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.SubstrateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('35807B55-D271-479B-92B4-387C16D8461C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RecipeR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('76EBFF77-D4E7-4528-94A7-6F1627C0C56F', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.BrowseWorkingDbAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8ECD6CE4-C3A7-42F5-B6F5-C88E637448D4', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.MeasureAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8ECD6CE4-C3A7-42F5-B6F5-C88E637448D5', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.MeasureAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('883A3682-11B2-47A0-8D26-E9540CEB2B44', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.InstrumentConfigAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('FE9B727C-E555-4FFF-B21E-5E13C9286E97', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.DispenserConfigAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('5BFACB09-21CB-4541-BEEB-3C805C244615', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RecipeSearchConfigAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('CF2B652C-C3D2-4F01-A50F-A362702C99F1', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RecipeW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1A9A872D-49A0-460A-974D-5D37E8F87CB9', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ShowRecipeFoldersInTemplateSelection.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('B47FF458-58CB-4C3C-8911-E8295FAE9830', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.CanR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('B37FF458-58CB-4C3C-8811-E8295FAE9830', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.CanW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3E42C152-A5B9-4D03-B67C-21BE889A9D0C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ProductionDataR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('2E42C151-A5B9-4D03-B67C-21BE888A9D0C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ProductionDataW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('7FFA15C2-37BB-4E48-9598-D4D07921DD9F', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.SubstrateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8543542B-3A44-46DF-90D9-49AB370DDC50', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.MultifluxAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8543542B-3A44-46DF-90D9-49AB370DDC51', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.MultiangleAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C7657FF8-676A-4275-ADE8-41ACF2769144', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.RemoteConnectAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E7D40B40-5D04-4038-AF97-5A4B06D3E9A5', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.JobQc.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('82AD413E-1F37-42BE-8557-007F5B38B5AE', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.JobCreateFromDefault.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('18EE6DB1-5D55-4291-8E20-94456A764D95', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.JobCreateFromTemplate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('747CC6DB-5BEB-4CFF-BDBC-E95ACD15D220', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ShowQcJobInTemplateSelection.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E8D41B40-5D14-4138-AF98-5A4B16D4E9A5', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.SapqsisAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('F7D40B40-5D04-4038-AF97-5A4B06D3E9A5', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.NewMasterstandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4D3A502E-0A99-4035-9343-78670A658B66', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.NewMasterstandardFromDefaultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('BEC5113B-82E2-415E-9B77-AE193FCF4725', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.NewMasterstandardFromTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('3601FB56-9AB2-4E3C-8C13-10491791858B', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.WriteQcResultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('CCF6780A-AA71-4340-B0B1-F1556B92942C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ShowCost.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('CCF7780A-AA71-4341-B0B1-F2556B92942C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.SearchForReferenceColor.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('CCF8780A-AA71-4342-B0B1-F3556B92942C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.AutoAdjustAfterSearch.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C68FFAA6-0A22-4689-ACC8-754627DCFF4C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ChangePasswordAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C68FFAA6-1A33-4689-ACC9-754627DCFF5C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ChangeDefaultGroupAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A5D6D7CD-733A-47CA-AB32-E60ABCE7115C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.JobEdit.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8A76ABB2-D254-4485-989B-095E35293A5C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ConnectAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9A76ABB2-D354-4485-989C-095E5433DA5C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.CreateDbAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('AA76ABB2-D454-4485-989C-095E54493A5C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ExitApplicationAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('{93EC42E9-83C8-4C6D-8E71-804946B52961}', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.ChangeFolderAccess.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8CD7473E-D3C7-4A6A-8D1F-1C4B87F641AF', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.FolderDeleteAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('42373177-74C2-483F-8C8C-9FFCB6D88B2B', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.FolderRenameAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('42373177-74C2-483F-8C8C-9FFCB6D88B3C', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.FolderCreateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('2B0CBE9B-1ABE-4889-9C51-F08F6E0D3ECC', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.JobPublicpropertiesR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('2D528CAD-88AC-41D6-89BB-8B4470B1D284', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.JobView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('17C19412-7A63-467f-B04E-3C5D232EAFA4', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.EnterpriseExport.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('CBD07F3D-4660-4FF0-9874-49D7AD798CAE', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.EnterpriseImport.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9F25F63F-89F1-4143-A671-BAA2E3E3FC4E', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.EditDefaultStandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('148339b1-6ce8-4b55-867a-e73d2c7c9179', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.DesignCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('21844cb4-1d11-4d08-9b9c-dfe692543ce2', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.UploadSampleToSpectro.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('2987e33f-ad96-458d-970e-d8be8642d306', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.BrandDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('7ed04846-1d44-49a4-ac08-74b0b943a394', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.BrandCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('a36a1291-7554-458a-9d0d-cad69d57cbb2', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.BrandEdit.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('c63e4c70-793d-4647-a6f7-8afa24d32b05', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.DesignView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('d9587f67-bc6e-435c-bff7-144a5ba4bf15', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.BrandView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('da69c184-778a-4413-a4d0-d8b20fd91262', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.DesignDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('f254fbe8-3926-4bd7-a23b-226f293d0736', '" + Domain.Constants.DefaultRole.Standard + "', '" + Permissions.Permission.DesignEdit.Id + "')");
            // Shared grants for Standard. Standard receives the same 60 copy, clone, cut, paste,
            // import and export permissions as the two roles before it, so those operations are
            // not what separates these roles.
            AddCopyClonePasteCutImportExportPermissions(arrList, Domain.Constants.DefaultRole.Standard);
            // QcExpert section, a shorter list covering measuring, samples, standards, QC
            // templates and jobs. It includes SampleApprove and SampleCreate, which appear only in
            // the two QC sections, and JobAccessrightsR, which appears only here. The
            // Administrator section names none of these three, so the Administrator role does not
            // hold them through its own rows.
            arrList.Add("INSERT Role_Permission VALUES('34B237E2-BE4D-4abf-A6C9-4164B321FA3B', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.MeasureAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('34B237E2-BE4D-4abf-A6C9-4164B321FA3C', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.MeasureAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('53ACBD51-A971-45e0-9CD3-E005A69476AE', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.SampleApprove.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('5FACD964-CBEC-429a-8AF2-999D91F83441', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.BrowseWorkingDbAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('08E21625-334D-45d7-8314-061D10E6975D', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.ChangeFolderAccess.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A6676264-65C4-4545-A119-F2AABE6E08D9', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.FolderDeleteAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9C3C9662-5087-43AC-A8EC-3440AF171DE6', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.FolderRenameAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('9C3C9662-5087-43AC-A8EC-3440AF171DF7', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.FolderCreateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('082DDE88-CCA4-4c8d-B380-9DADD96F7193', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.ChangePasswordAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('AAC31383-DF68-4039-ABA6-28AC1F538458', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.JobAccessrightsR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C9BEC4B3-1A26-4d6c-A1CD-3A53BDB6DB8F', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.InstrumentConfigAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4A48C16D-FAC9-4e7b-A7FC-5667358E0060', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.ConnectAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('F9C1DE62-F330-49dd-9A43-23EBE950E3FF', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.RemoteConnectAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C7ED4996-5030-4665-AFD6-BA720045D71D', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.NewMasterstandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('C899650C-1F24-450B-8A8D-32D658026063', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.NewMasterstandardFromDefaultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('7DC6B6B7-103F-49C3-B7EF-86BE265D32C1', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.NewMasterstandardFromTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E4EE052E-A65B-4bc0-9843-1889EAB74E40', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.SampleCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('66ADF341-AE52-48be-A37F-8161FFBEF397', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.JobDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('26D299BF-92F3-4acc-B973-869A789C5AE9', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.StandardDelete.Id + "')");
            // AdminDbAllowed is granted to QcExpert as well as to the Administrator. The Expert
            // and Standard sections do not list it.
            arrList.Add("INSERT Role_Permission VALUES('527EA422-C0A8-455d-B27B-DF3F0083B905', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.AdminDbAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('00C9FB19-E02C-475b-8085-D4BD06E4DB1C', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.JobEdit.Id + "')");
            // EditExternalQcJobOptionsAllowed is granted here and in the Administrator section
            // only.
            arrList.Add("INSERT Role_Permission VALUES('D9FA59EE-3175-4293-9CA1-A5B9BAE0A814', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.EditExternalQcJobOptionsAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('EFA0D4A5-1DC7-4651-8096-24EA420505FC', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.AdminStandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('41823A35-EF8B-4360-8E85-807CCF00B7F0', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.ExitApplicationAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('53D11B53-8BDF-4eca-915C-DF6CB9E2A7E9', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.CatalogW.Id + "')");
            // QcTemplateW is held by Administrator and QcExpert only. QcStandard below gets
            // QcTemplateR but not the write grant, and Expert and Standard get neither.
            arrList.Add("INSERT Role_Permission VALUES('458E5EB4-BCE5-4750-B3B3-E1A1600089D0', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.QcTemplateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('B3BFFA4C-4D7F-4aed-9142-3E575B81C3EB', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.StandardRw.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('06DAA4E6-644C-45B6-9794-D1527C004DBA', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.StandardTemplateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('124C6644-8483-46e0-A5C3-771D914CFF90', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.SubstrateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('7EE21839-0E01-47ec-B74B-DAB0A74BA851', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.CatalogR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8FA522DD-6AA0-4145-B90B-E6477C0EE449', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.QcTemplateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A0C57AB3-4C89-4e31-8540-211E9BDAC315', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.StandardR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E5101396-978E-4FB1-A8F1-80872380924A', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.StandardTemplateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('06E0C425-4EDB-41b4-AFC2-4F1A1319DD6A', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.SubstrateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('47CAB791-ECFA-4098-A0CC-4CDDB17F7F1D', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.WriteQcResultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('82D66847-F243-4FAF-83D4-BC894F2EA404', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.EditDefaultQcTemplateAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('51C9121D-9181-464D-ABFD-E2CD7A8D395E', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.EditDefaultStandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('FE7B02E7-2F8C-49CE-8A84-90F0F7EF5EAF', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.JobEditVisibility.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('575DAF40-42DE-4776-B6FF-F8E3EB043F7E', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.ChangeColorQualityFolder.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('490c73d3-f9b6-4738-bb51-3047742aac9f', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.UploadSampleToSpectro.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4c3fbf24-d745-4f72-8fef-51efb0bea389', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.DesignCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4dda803c-3126-493b-8c5f-0146f9c2b9d2', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.BrandView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('5286a56c-4f7b-4cae-a09f-8683bdce9f80', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.DesignView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('24aa912f-e7ce-4ba3-b838-543725fb41ba', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.BrandEdit.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('7b7dc251-9eba-46c6-af9f-7fe1e41cabdb', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.DesignDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('cce8747a-a377-4a05-9764-7ddf2362b9df', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.BrandCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('f5f1a4c6-f877-4249-92c2-a4dff177673d', '" + Domain.Constants.DefaultRole.QcExpert + "', '" + Permissions.Permission.BrandDelete.Id + "')");
            // Shared grants for QcExpert. The call comes after the QcExpert literal rows and
            // before the QcStandard section, so the generated rows sit between the two QC sections
            // in the returned list.
            AddCopyClonePasteCutImportExportPermissions(arrList, Domain.Constants.DefaultRole.QcExpert);
            // QcStandard section, the shortest at 30 literal rows. Besides SampleApprove and
            // SampleCreate, it keeps measuring, connection, standard and substrate grants. It
            // leaves out the folder management that QcExpert holds (ChangeFolderAccess,
            // FolderDeleteAllowed, FolderRenameAllowed, FolderCreateAllowed) and has no JobDelete
            // row.
            arrList.Add("INSERT Role_Permission VALUES('4CDB0E9F-F28C-4255-AF0F-E6DFF3E0B3AE', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.MeasureAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4CDB0E9F-F28C-4255-AF0F-E6DFF3E0B3AF', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.MeasureAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('29412C75-79DD-4e4a-9C1D-BCA98F784F96', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.SampleApprove.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('DE155BE6-6F2D-423a-871B-80DC85ABFC37', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.BrowseWorkingDbAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('557EE412-EB77-4787-85D6-7AFA5FCC303C', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.ChangePasswordAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('D70DBFC4-2575-4379-9B00-BD37F5EEC626', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.ConnectAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('333438DB-25DD-444b-9026-6E8BCB24412C', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.RemoteConnectAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('2A7F3E7E-B606-4845-BC0A-A9FDB0218347', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.SampleCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('1E3E25BB-1D04-42b8-ADB2-968E89AAEC31', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.JobEdit.Id + "')");
            // AdminStandardAllowed is one of the grants that every role section in this method
            // contains, from Administrator through QcStandard.
            arrList.Add("INSERT Role_Permission VALUES('8F589677-419A-4f93-A2D1-BCA65C7D6752', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.AdminStandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('5DA61BE5-3DC9-435c-9198-76C2DD38B855', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.ExitApplicationAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('38CBCB34-858F-4ca0-AC04-5671D2102B49', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.StandardRw.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4AAEEA20-2C06-4BFF-AC3C-292B747ADF40', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.StandardDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('94FE8594-7152-4D44-89E0-9C66CB504098', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.StandardTemplateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('A5EE2080-BFC8-40e5-950D-D1D5CE16452F', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.SubstrateW.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('E2356000-0668-4b31-B970-793276938F0C', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.CatalogR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('AA840F4D-DC8B-4312-A6C9-109FE2BBD460', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.QcTemplateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('4F233990-A1B8-4649-91A8-4C4FB2474E7A', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.StandardR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('AC51F6BB-A4D0-4D34-97F8-FE12C8B17059', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.StandardTemplateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('8AF28CC7-AF81-49b9-9610-D33A582663D1', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.SubstrateR.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('24AA7013-E4C4-4dd9-ABB8-031B16AA5AEB', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.WriteQcResultAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('6964B318-2E79-4A31-A780-AF4296D25D58', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.EditDefaultStandardAllowed.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('44059e40-9fa5-4d39-9ed0-1be8e02b4293', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.DesignCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('ba75d6c7-7100-4de8-a549-f3d728d9247b', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.BrandView.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('bbd7309b-c254-43c2-a50f-9c4c9032fd76', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.BrandEdit.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('72559324-b98e-4bfa-8ea8-dd58b7162c0e', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.UploadSampleToSpectro.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('c16f1637-8a8f-4af1-ba8b-1c5626285394', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.DesignDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('cbb50203-9771-46f5-afc6-cf6cc3740578', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.BrandDelete.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('e205880d-f79c-4b7d-a7fb-36020862e48a', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.BrandCreate.Id + "')");
            arrList.Add("INSERT Role_Permission VALUES('f97cb3e0-8d24-4178-ab22-e4537383e4bd', '" + Domain.Constants.DefaultRole.QcStandard + "', '" + Permissions.Permission.DesignView.Id + "')");
            // The last helper call uses the QcStandard Guid and ends the final role section. After
            // it, the list holds all five sections back to back with no separator statement
            // between them.
            AddCopyClonePasteCutImportExportPermissions(arrList, Domain.Constants.DefaultRole.QcStandard);
            return arrList;
        }

        /// <summary>
        /// Appends one Role_Permission row for each of 60 permission Ids, all for the same role.
        /// The list is modified in place and nothing is returned, so the caller's list grows by
        /// exactly 60 entries per call. The set is the same for every role: 14 copy, 9 clone, 3
        /// cut, 14 paste, 9 import and 11 export grants.
        /// </summary>
        private static void AddCopyClonePasteCutImportExportPermissions(IList<string> arrList, Guid roleOid) {
            // The calls run in a fixed order, so each role's generated rows appear in the same
            // permission order. The link key for each row comes from AddPermission rather than
            // from a literal.
            AddPermission(arrList, roleOid, Permissions.Permission.CopyCalibrationSubstrate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyCatalog.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyColorQuality.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyColorQualityTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyColorantSet.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyColormatchTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyQcJob.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyQcTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyRecipe.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyReportTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyStandard.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyStandardTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopySubstrate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CopyColorQualityReportTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CloneCalibrationSubstrate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CloneCatalog.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CloneColormatchTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CloneQcJob.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CloneQcTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CloneRecipe.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CloneStandard.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CloneStandardTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CloneSubstrate.Id);
            // Cut is granted for only the three color-quality kinds, and clone for nine kinds. The
            // operations do not cover the same object kinds, so adding a kind to one group here
            // does not add it to the others.
            AddPermission(arrList, roleOid, Permissions.Permission.CutColorQuality.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CutColorQualityTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.CutColorQualityReportTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteCalibrationSubstrate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteCatalog.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteColorQuality.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteColorQualityTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteColorantSet.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteColormatchTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteQcJob.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteQcTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteRecipe.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteReportTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteStandard.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteStandardTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteSubstrate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.PasteColorQualityReportTemplate.Id);
            // Import covers nine kinds. ColorQuality, ColorQualityTemplate, QcTemplate,
            // ReportTemplate and StandardTemplate have copy and paste grants above but no import
            // grant here.
            AddPermission(arrList, roleOid, Permissions.Permission.ImportCalibrationSubstrate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ImportCatalog.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ImportColorantSet.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ImportColormatchTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ImportQcJob.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ImportRecipe.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ImportStandard.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ImportSubstrate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ImportColorQualityReportTemplate.Id);
            // Export covers eleven kinds: the nine import kinds plus ColorQuality and
            // ColorQualityTemplate.
            AddPermission(arrList, roleOid, Permissions.Permission.ExportCalibrationSubstrate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ExportCatalog.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ExportColorQuality.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ExportColorQualityTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ExportColorantSet.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ExportColormatchTemplate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ExportQcJob.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ExportRecipe.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ExportStandard.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ExportSubstrate.Id);
            AddPermission(arrList, roleOid, Permissions.Permission.ExportColorQualityReportTemplate.Id);
        }

        /// <summary>
        /// Formats one Role_Permission statement for a role and a permission and appends it to the
        /// given list. The link key comes from SequentialGuidCreator.NewGuid() at the moment the
        /// string is built, so unlike the literal keys in GetRole_Permission it is not written in
        /// source. roleOid is a Guid and permissionOid a string, so only the role goes through
        /// Guid.ToString().
        /// </summary>
        private static void AddPermission(IList<string> arrList, Guid roleOid, string permissionOid) {
            // Traced for the Administrator and CopyCatalog, the text is INSERT Role_Permission
            // VALUES with the new key, the Administrator Guid in lower-case hyphenated form and
            // the CopyCatalog Id, each in single quotes. The layout matches the literal rows, so
            // generated and hand-written rows fill the same three columns positionally.
            arrList.Add("INSERT Role_Permission VALUES('" + SequentialGuidCreator.NewGuid().ToString() + "', '" + roleOid + "', '" + permissionOid + "')");
        }

        /// <summary>
        /// Seeds the built-in administrator user under the BuiltInAdministrator key, with the name
        /// Administrator and a password value written into the statement. The IF NOT EXISTS guard
        /// checks that key first, so running the statement against a database that already has this
        /// user inserts nothing and raises no key error.
        /// </summary>
        public static IList<string> GetColibriUser() {
            List<string> arrList = new List<string>();
            // Unlike the positional inserts earlier, this one names its three columns, so a change
            // in column order does not affect it. Any other column of the user table must accept a
            // default or null. The key constant appears twice, once in the existence check and
            // once in the inserted values, and both places must keep the same constant.
            arrList.Add("IF NOT EXISTS (SELECT * FROM ColibriUser WHERE ColibriUser_OID = '" + Domain.Constants.COLIBRI_USER.BuiltInAdministrator + "') INSERT ColibriUser (ColibriUser_OID, Name, Password) VALUES ('" + Domain.Constants.COLIBRI_USER.BuiltInAdministrator + "', 'Administrator', '<ADMIN_PASSWORD_HASH>') ");
            return arrList;
        }

        /// <summary>
        /// Seeds four user groups (Default, Administrator, Expert and Standard), each guarded by IF
        /// NOT EXISTS on its USER_GROUP key, so reruns skip groups that already exist. There are no
        /// separate QC groups. The QC roles are attached to the Expert and Standard groups by the
        /// group-to-role statements below.
        /// </summary>
        public static IList<string> GetColibriUserGroup() {
            List<string> arrList = new List<string>();
            // The group type is the integer value of the DEFAULT member of the group-type enum. It
            // is cast in C# and concatenated without quotes, so it reaches SQL as a numeric
            // literal. All four groups get that same type.
            arrList.Add("IF NOT EXISTS (SELECT * FROM ColibriUserGroup WHERE ColibriUserGroup_OID = '" + Domain.Constants.USER_GROUP.Default + "') INSERT ColibriUserGroup (ColibriUserGroup_OID, Name, Type) VALUES('" + Domain.Constants.USER_GROUP.Default + "', 'Default', " + ((int)Domain.Constants.COLIBRIUSERGROUP_TYPE.DEFAULT) + ")");
            arrList.Add("IF NOT EXISTS (SELECT * FROM ColibriUserGroup WHERE ColibriUserGroup_OID = '" + Domain.Constants.USER_GROUP.Administrator + "') INSERT ColibriUserGroup (ColibriUserGroup_OID, Name, Type) VALUES('" + Domain.Constants.USER_GROUP.Administrator + "', 'Administrator', " + ((int)Domain.Constants.COLIBRIUSERGROUP_TYPE.DEFAULT) + ")");
            arrList.Add("IF NOT EXISTS (SELECT * FROM ColibriUserGroup WHERE ColibriUserGroup_OID = '" + Domain.Constants.USER_GROUP.Expert + "') INSERT ColibriUserGroup (ColibriUserGroup_OID, Name, Type) VALUES('" + Domain.Constants.USER_GROUP.Expert + "', 'Expert', " + ((int)Domain.Constants.COLIBRIUSERGROUP_TYPE.DEFAULT) + ")");
            arrList.Add("IF NOT EXISTS (SELECT * FROM ColibriUserGroup WHERE ColibriUserGroup_OID = '" + Domain.Constants.USER_GROUP.Standard + "') INSERT ColibriUserGroup (ColibriUserGroup_OID, Name, Type) VALUES('" + Domain.Constants.USER_GROUP.Standard + "', 'Standard', " + ((int)Domain.Constants.COLIBRIUSERGROUP_TYPE.DEFAULT) + ")");
            return arrList;
        }

        /// <summary>
        /// Attaches roles to groups. The Administrator group gets the Administrator role, the
        /// Expert group gets Expert and QcExpert, the Standard group gets Standard and QcStandard,
        /// and the Default group gets Standard. These six plain inserts are the only place in this
        /// class where roles and groups are joined. They name the group keys seeded above and the
        /// role keys seeded by GetRole.
        /// </summary>
        public static IList<string> GetColibriUserGroup_Role() {
            List<string> arrList = new List<string>();
            arrList.Add("INSERT ColibriUserGroup_Role VALUES('C11781AD-D724-4945-82A2-5CF3E033C458', '" + Domain.Constants.USER_GROUP.Administrator + "', '" + Domain.Constants.DefaultRole.Administrator + "')");
            arrList.Add("INSERT ColibriUserGroup_Role VALUES('778E73C2-8559-411A-AAEE-BB68403E14C2', '" + Domain.Constants.USER_GROUP.Expert + "', '" + Domain.Constants.DefaultRole.Expert + "')");
            // The Expert group gets a second row for QcExpert. The two rows share the group key
            // but have distinct link keys, which is how one group carries two roles.
            arrList.Add("INSERT ColibriUserGroup_Role VALUES('F75F3BBE-FD34-4ec9-9BF1-CC62125A0B03', '" + Domain.Constants.USER_GROUP.Expert + "', '" + Domain.Constants.DefaultRole.QcExpert + "')");
            arrList.Add("INSERT ColibriUserGroup_Role VALUES('4D79071F-44AE-441E-83FE-DD90276B61EA', '" + Domain.Constants.USER_GROUP.Standard + "', '" + Domain.Constants.DefaultRole.Standard + "')");
            arrList.Add("INSERT ColibriUserGroup_Role VALUES('AEBA1F62-6E99-4216-8363-945CD6B7E908', '" + Domain.Constants.USER_GROUP.Standard + "', '" + Domain.Constants.DefaultRole.QcStandard + "')");
            // The Default group carries the Standard role, the same role the Standard group has,
            // through its own link key.
            arrList.Add("INSERT ColibriUserGroup_Role VALUES('5D89181F-54AE-541E-93FE-DE90375B51EA', '" + Domain.Constants.USER_GROUP.Default + "', '" + Domain.Constants.DefaultRole.Standard + "')");
            return arrList;
        }

        /// <summary>
        /// Places the built-in administrator user in two groups, Default and Administrator. Through
        /// the group-to-role rows, that pairs the user with the Standard role via Default and the
        /// Administrator role via the Administrator group. Both rows refer to the user key and
        /// group keys seeded by the two methods above.
        /// </summary>
        public static IList<string> GetColibriUserGroup_User() {
            List<string> arrList = new List<string>();
            // This row uses INSERT ... SELECT with a braced key, and the next uses INSERT ...
            // VALUES with an unbraced key. Both forms insert one row positionally, so the three
            // values follow the same column order in each.
            arrList.Add("INSERT ColibriUserGroup_User SELECT '{95C90B1E-173E-4366-959E-CB5D8F08837E}', '" + Domain.Constants.USER_GROUP.Default + "', '" + Domain.Constants.COLIBRI_USER.BuiltInAdministrator + "' ");
            arrList.Add("INSERT ColibriUserGroup_User VALUES('FE0A8E29-7D59-46C7-8A6A-99A69DF4C72D', '" + Domain.Constants.USER_GROUP.Administrator + "', '" + Domain.Constants.COLIBRI_USER.BuiltInAdministrator + "')");
            return arrList;
        }

        /// <summary>
        /// Returns six statements that drop and recreate a stored procedure reporting version data
        /// and server details. Its final SELECT reads Status by key. Flags comes back as Version,
        /// unconverted. SchemaVersion, StoredProceduresVersion, DboSchemaVersionStatus, Major,
        /// Minor, Build and Revision are each converted to INT through VARCHAR(MAX). A key with no
        /// Status row yields NULL in its column, while a stored value that is not an integer makes
        /// CONVERT raise an error. The procedure returns 324, the same literal that
        /// GetVersionStatus writes as the SchemaVersion value.
        /// </summary>
        public static IList<string> GetDatabaseInfo() {
            List<string> arrList = new List<string>();
            // Checks sysobjects with OBJECTPROPERTY IsProcedure, so the drop runs only when a
            // procedure of that name exists. Without the check, the DROP would fail on a new
            // database. Without the drop, the following CREATE would fail on a database that
            // already has the procedure.
            arrList.Add("if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[usp_Colibri_Info]') and OBJECTPROPERTY(id, N'IsProcedure') = 1)  drop procedure [dbo].[usp_Colibri_Info] ");
            // SQL Server stores the QUOTED_IDENTIFIER and ANSI_NULLS settings that are in force
            // when a procedure is created and applies them every time it runs. These two
            // statements, placed before the CREATE, therefore decide how the procedure body
            // behaves no matter what the caller's session settings are later.
            arrList.Add("SET QUOTED_IDENTIFIER ON");
            arrList.Add("SET ANSI_NULLS OFF");
            // CREATE PROCEDURE must be the first statement of its batch, which is why it is its
            // own entry; its lines are joined with Environment.NewLine. It declares @mdf,
            // @version, @level and @edition, presets each to '-', and fills each inside BEGIN TRY
            // with an empty BEGIN CATCH. Any lookup that raises an error therefore leaves '-' in
            // place instead of aborting the procedure. The file path comes from
            // master.dbo.sysaltfiles through sp_executesql with an OUTPUT parameter, and the other
            // three values come from SERVERPROPERTY.
            arrList.Add("CREATE PROCEDURE [dbo].[usp_Colibri_Info] AS " + Environment.NewLine + "DECLARE @mdf nvarchar(260)" + Environment.NewLine + "SET @mdf = '-'" + Environment.NewLine + "BEGIN TRY" + Environment.NewLine + "EXEC SP_EXECUTESQL N'SELECT @mdf = filename from master.dbo.sysaltfiles WHERE name = DB_NAME()', N'@mdf nvarchar(260) OUTPUT', @mdf OUTPUT" + Environment.NewLine + "END TRY" + Environment.NewLine + "BEGIN CATCH" + Environment.NewLine + "END CATCH" + Environment.NewLine + "DECLARE @version sql_variant" + Environment.NewLine + "SET @version = '-'" + Environment.NewLine + "BEGIN TRY" + Environment.NewLine + "SET @version = (SELECT  SERVERPROPERTY('productversion'))" + Environment.NewLine + "END TRY" + Environment.NewLine + "BEGIN CATCH" + Environment.NewLine + "END CATCH" + Environment.NewLine + "DECLARE @level sql_variant" + Environment.NewLine + "SET @level = '-'" + Environment.NewLine + "BEGIN TRY" + Environment.NewLine + "SET @level = (SELECT  SERVERPROPERTY('productlevel'))" + Environment.NewLine + "END TRY" + Environment.NewLine + "BEGIN CATCH" + Environment.NewLine + "END CATCH" + Environment.NewLine + "DECLARE @edition sql_variant" + Environment.NewLine + "SET @edition = '-'" + Environment.NewLine + "BEGIN TRY" + Environment.NewLine + "SET @edition = (SELECT  SERVERPROPERTY('edition'))" + Environment.NewLine + "END TRY" + Environment.NewLine + "BEGIN CATCH" + Environment.NewLine + "END CATCH" + Environment.NewLine + "SELECT (SELECT StatusValue FROM Status WHERE StatusKey='" + Domain.Constants.STATUS.Flags + "') AS Version,CONVERT(INT, CONVERT(VARCHAR(MAX),(SELECT StatusValue FROM Status WHERE StatusKey='" + Domain.Constants.STATUS.Major + "'))) AS Major,CONVERT(INT, CONVERT(VARCHAR(MAX),(SELECT StatusValue FROM Status WHERE StatusKey='" + Domain.Constants.STATUS.Minor + "'))) AS Minor,CONVERT(INT, CONVERT(VARCHAR(MAX),(SELECT StatusValue FROM Status WHERE StatusKey='" + Domain.Constants.STATUS.Build + "'))) AS Build,CONVERT(INT, CONVERT(VARCHAR(MAX),(SELECT StatusValue FROM Status WHERE StatusKey='" + Domain.Constants.STATUS.Revision + "'))) AS Revision,CONVERT(INT, CONVERT(VARCHAR(MAX),(SELECT StatusValue FROM Status WHERE StatusKey='" + Domain.Constants.STATUS.SchemaVersion + "'))) AS DBVersion,CONVERT(INT, CONVERT(VARCHAR(MAX),(SELECT StatusValue FROM Status WHERE StatusKey='" + Domain.Constants.STATUS.StoredProceduresVersion + "'))) AS ProceduresVersion,CONVERT(INT, CONVERT(VARCHAR(MAX),(SELECT StatusValue FROM Status WHERE StatusKey='" + Domain.Constants.StatusKey.DboSchemaVersionStatus + "'))) AS ColibriDboVersion,@mdf as MdfPath, @version as ProductVersion, @level as ProdcutLevel, @edition as Edition return " + 324);
            // Sets QUOTED_IDENTIFIER OFF and ANSI_NULLS ON for the rest of the session after the
            // CREATE. This does not touch the settings stored with the procedure, which keep the
            // values set just before it was created.
            arrList.Add("SET QUOTED_IDENTIFIER OFF");
            arrList.Add("SET ANSI_NULLS ON");
            return arrList;
        }

        /// <summary>
        /// Seeds nine spectrum-condition rows, each a measuring mode and a geometry code taken from
        /// the GeometryType constants. Eight rows are in Reflectance mode, one
        /// (GEOMETRY_TRANSMISSION) is in Transmission mode, and the last uses the Wildcard
        /// geometry. Each insert is guarded by IF NOT EXISTS on its literal key and names its three
        /// columns, so reruns skip existing rows and column order does not matter.
        /// </summary>
        public static IList<string> GetSlotSpectrumConditions() {
            return new List<string> {
                "IF NOT EXISTS (SELECT * FROM SpectrumConditions WHERE SpectrumConditions_OID = '{9D124FFE-1F2E-44AA-910D-B77E1E705DCF}') INSERT SpectrumConditions (SpectrumConditions_OID, Mode, Geometry) VALUES ('{9D124FFE-1F2E-44AA-910D-B77E1E705DCF}', 'Reflectance', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8.Code + "')",
                "IF NOT EXISTS (SELECT * FROM SpectrumConditions WHERE SpectrumConditions_OID = '{14B19A9A-635A-46a8-9337-A7552CF5F8C5}') INSERT SpectrumConditions (SpectrumConditions_OID, Mode, Geometry) VALUES ('{14B19A9A-635A-46a8-9337-A7552CF5F8C5}', 'Reflectance', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE.Code + "')",
                "IF NOT EXISTS (SELECT * FROM SpectrumConditions WHERE SpectrumConditions_OID = '{28C0DF3E-1639-4C23-A984-893069B17191}') INSERT SpectrumConditions (SpectrumConditions_OID, Mode, Geometry) VALUES ('{28C0DF3E-1639-4C23-A984-893069B17191}', 'Reflectance', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_45_0.Code + "')",
                "IF NOT EXISTS (SELECT * FROM SpectrumConditions WHERE SpectrumConditions_OID = '{E9BCBA89-75A3-4BD9-8F45-380CA3BD1D5C}') INSERT SpectrumConditions (SpectrumConditions_OID, Mode, Geometry) VALUES ('{E9BCBA89-75A3-4BD9-8F45-380CA3BD1D5C}', 'Transmission', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_TRANSMISSION.Code + "')",
                "IF NOT EXISTS (SELECT * FROM SpectrumConditions WHERE SpectrumConditions_OID = '{A1F19CDE-6BCE-4080-9B3A-799025124303}') INSERT SpectrumConditions (SpectrumConditions_OID, Mode, Geometry) VALUES ('{A1F19CDE-6BCE-4080-9B3A-799025124303}', 'Reflectance', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA3_Circular.Code + "')",
                "IF NOT EXISTS (SELECT * FROM SpectrumConditions WHERE SpectrumConditions_OID = '{76620DF0-06BA-4413-B795-31856349D1CD}') INSERT SpectrumConditions (SpectrumConditions_OID, Mode, Geometry) VALUES ('{76620DF0-06BA-4413-B795-31856349D1CD}', 'Reflectance', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA4_Circular.Code + "')",
                "IF NOT EXISTS (SELECT * FROM SpectrumConditions WHERE SpectrumConditions_OID = '{45F1A8E3-2990-4dcb-ABD4-D178565BBBE1}') INSERT SpectrumConditions (SpectrumConditions_OID, Mode, Geometry) VALUES ('{45F1A8E3-2990-4dcb-ABD4-D178565BBBE1}', 'Reflectance', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA5_Planar.Code + "')",
                "IF NOT EXISTS (SELECT * FROM SpectrumConditions WHERE SpectrumConditions_OID = '{60C3CAB7-64BB-475b-9681-CC6E2DB56BB5}') INSERT SpectrumConditions (SpectrumConditions_OID, Mode, Geometry) VALUES ('{60C3CAB7-64BB-475b-9681-CC6E2DB56BB5}', 'Reflectance', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA6_Planar.Code + "')",
                "IF NOT EXISTS (SELECT * FROM SpectrumConditions WHERE SpectrumConditions_OID = '{5658CEA9-8512-4468-AA8B-D3ACDD4E228E}') INSERT SpectrumConditions (SpectrumConditions_OID, Mode, Geometry) VALUES ('{5658CEA9-8512-4468-AA8B-D3ACDD4E228E}', 'Reflectance', '" + Spectrometer.Abstractions.Constants.GeometryType.Wildcard.Code + "')"
            };
        }

        /// <summary>
        /// Seeds nine slots, one per spectrum condition above, in the same order. The second value
        /// in each row is the literal key of the matching SpectrumConditions row, and the third
        /// repeats that row's geometry code. The two methods must stay in step: changing a key or
        /// geometry in one list but not the other leaves a slot pointing at a different or absent
        /// condition. GetSlotSpectrumConditions has to run first wherever the slot table enforces
        /// that reference.
        /// </summary>
        public static IList<string> GetSlot() {
            // Unlike the spectrum conditions, these use positional INSERT ... SELECT inside the
            // guard, so the five values follow the Slot column order. The last two values are 1
            // and a number that counts from 1 to 9 in list order.
            return new List<string> {
                "IF NOT EXISTS (SELECT * FROM Slot WHERE Slot_OID = '{2B9477D0-74ED-4222-A541-779C1B46E7CE}') INSERT Slot SELECT '{2B9477D0-74ED-4222-A541-779C1B46E7CE}', '{9D124FFE-1F2E-44AA-910D-B77E1E705DCF}', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8.Code + "', 1, 1",
                "IF NOT EXISTS (SELECT * FROM Slot WHERE Slot_OID = '{EA9C55DF-9AA1-4566-B995-3EBC885291E9}') INSERT Slot SELECT '{EA9C55DF-9AA1-4566-B995-3EBC885291E9}', '{14B19A9A-635A-46a8-9337-A7552CF5F8C5}', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE.Code + "', 1, 2",
                "IF NOT EXISTS (SELECT * FROM Slot WHERE Slot_OID = '{C578B10C-C7E9-4966-99D5-3AEF9B79CB3C}') INSERT Slot SELECT '{C578B10C-C7E9-4966-99D5-3AEF9B79CB3C}', '{28C0DF3E-1639-4C23-A984-893069B17191}', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_45_0.Code + "', 1, 3",
                "IF NOT EXISTS (SELECT * FROM Slot WHERE Slot_OID = '{818D6742-0A83-4843-ACA2-BE5BA47E21AF}') INSERT Slot SELECT '{818D6742-0A83-4843-ACA2-BE5BA47E21AF}', '{E9BCBA89-75A3-4BD9-8F45-380CA3BD1D5C}', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_TRANSMISSION.Code + "', 1, 4",
                "IF NOT EXISTS (SELECT * FROM Slot WHERE Slot_OID = '{5A93C2EA-5CF2-4f46-A8E8-B1092ED5A99C}') INSERT Slot SELECT '{5A93C2EA-5CF2-4f46-A8E8-B1092ED5A99C}', '{A1F19CDE-6BCE-4080-9B3A-799025124303}', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA3_Circular.Code + "', 1, 5",
                "IF NOT EXISTS (SELECT * FROM Slot WHERE Slot_OID = '{E3E24BAF-02D4-4f8d-BB1C-2BB831344461}') INSERT Slot SELECT '{E3E24BAF-02D4-4f8d-BB1C-2BB831344461}', '{76620DF0-06BA-4413-B795-31856349D1CD}', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA4_Circular.Code + "', 1, 6",
                "IF NOT EXISTS (SELECT * FROM Slot WHERE Slot_OID = '{62EEBA77-1D6F-4692-AB42-5DDA7691EB88}') INSERT Slot SELECT '{62EEBA77-1D6F-4692-AB42-5DDA7691EB88}', '{45F1A8E3-2990-4dcb-ABD4-D178565BBBE1}', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA5_Planar.Code + "', 1, 7",
                "IF NOT EXISTS (SELECT * FROM Slot WHERE Slot_OID = '{73262673-C9B4-4ec0-A7E9-D7CA50B4B5DB}') INSERT Slot SELECT '{73262673-C9B4-4ec0-A7E9-D7CA50B4B5DB}', '{60C3CAB7-64BB-475b-9681-CC6E2DB56BB5}', '" + Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA6_Planar.Code + "', 1, 8",
                "IF NOT EXISTS (SELECT * FROM Slot WHERE Slot_OID = '{DE7AF896-538E-4d08-978A-F188F291793C}') INSERT Slot SELECT '{DE7AF896-538E-4d08-978A-F188F291793C}', '{5658CEA9-8512-4468-AA8B-D3ACDD4E228E}', '" + Spectrometer.Abstractions.Constants.GeometryType.Wildcard.Code + "', 1, 9"
            };
        }

        /// <summary>
        /// Seeds the Status key-value table with 29 inserts that name the StatusKey and StatusValue
        /// columns and carry no existence guard. The first value is built by
        /// StdIlluminantObserver.ArrayToIdListString from InitialDefaults, so it follows whatever
        /// those defaults hold. The rest are literal text: a boolean string, one empty value, a
        /// single timestamp literal repeated under a run of keys that differ only in their last
        /// digits, and a final numeric string.
        /// </summary>
        public static IList<string> GetStatus() {
            // The literal keys here are written in braces, and the key built from
            // STATUS.COLORANTSET_CHANGE has braces added around it by the concatenation, matching
            // them. GetVersionStatus, by contrast, appends its STATUS constants with no added
            // braces.
            return new List<string> {
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{A2194F4A-97A8-458D-BE53-17DAF18EB25F}', '" + Domain.Constants.StdIlluminantObserver.ArrayToIdListString(Domain.Constants.StdIlluminantObserver.InitialDefaults) + "');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{7EF1A7E2-1203-4866-B052-C43CAFD3E2C3}', 'true');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{9636709C-529D-43C2-9E91-66F30DBE9B2C}', '');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9300}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9301}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9302}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9303}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9304}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9305}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9306}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9307}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9308}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9309}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9310}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9311}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9312}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9313}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9314}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9315}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9316}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9317}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9318}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9320}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9321}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9322}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9323}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{224C4DEB-85BA-4db8-A0B3-03F1FC8C9325}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{" + Domain.Constants.STATUS.COLORANTSET_CHANGE + "}', '2009-01-01 00:00:00');",
                "INSERT INTO Status (StatusKey, StatusValue) VALUES ('{E1473920-EC2E-46A1-BE6D-6E599EB42C39}', '3');"
            };
        }

        /// <summary>
        /// Writes the version data that the procedure from GetDatabaseInfo reads back, as eight
        /// upsert statements, one per Status key. The schema and stored-procedure values are the
        /// literals 324 and 457, and Major, Minor, Build and Revision come from
        /// IVersionHelper.Version at call time. Flags and DboSchemaVersionStatus both get one dbo
        /// version number. That number is the backup's version when backup info carrying one is
        /// passed, and the current application version otherwise.
        /// </summary>
        public static IList<string> GetVersionStatus(Domain.Tuples.DboSchemaVersionInfo dboSchemaVersionInfoFromBackup) {
            var statements = new List<string>();
            // The version helper is resolved through the service locator when this method runs, so
            // the Major through Revision values depend on whatever implementation is registered at
            // that moment. It is resolved once and then read in each of the four statements that
            // use it.
            var vh = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Services.IVersionHelper>();
            // Each statement is an upsert in one string: the UPDATE sets the value for the key,
            // then if(@@ROWCOUNT = 0) runs the INSERT. Traced on a database whose Status table has
            // no SchemaVersion row, the UPDATE touches 0 rows and the row is inserted with value
            // 324. Run again, the UPDATE touches 1 row and the INSERT is skipped. This is why
            // these keys, unlike the ones in GetStatus, can be written repeatedly without a
            // duplicate insert.
            statements.Add(new StringBuilder("UPDATE Status SET StatusValue = '")
                .Append(324)
                .Append("' WHERE StatusKey = '")
                .Append(Domain.Constants.STATUS.SchemaVersion)
                .Append("';if(@@ROWCOUNT = 0)BEGIN INSERT Status (StatusKey, StatusValue) VALUES ('")
                .Append(Domain.Constants.STATUS.SchemaVersion)
                .Append("', '")
                .Append(324)
                .Append("')END")
                .ToString());
            // Same pattern for the stored-procedure version key with the literal 457. The integer
            // is appended between single quotes, so Status stores it as text, and the info
            // procedure turns it back into a number with CONVERT(INT, ...).
            statements.Add(new StringBuilder("UPDATE Status SET StatusValue = '")
                .Append(457)
                .Append("' WHERE StatusKey = '")
                .Append(Domain.Constants.STATUS.StoredProceduresVersion)
                .Append("';if(@@ROWCOUNT = 0)BEGIN INSERT Status (StatusKey, StatusValue) VALUES ('")
                .Append(Domain.Constants.STATUS.StoredProceduresVersion)
                .Append("', '")
                .Append(457)
                .Append("')END")
                .ToString());
            // Major, Minor, Build and Revision follow in four statements that differ only in the
            // property and Status key they use. Each property is read twice, once for the UPDATE
            // and once for the INSERT, and both reads go to the same helper instance.
            statements.Add(new StringBuilder("UPDATE Status SET StatusValue = '")
                .Append(vh.Version.Major)
                .Append("' WHERE StatusKey = '")
                .Append(Domain.Constants.STATUS.Major)
                .Append("';if(@@ROWCOUNT = 0)BEGIN INSERT Status (StatusKey, StatusValue) VALUES ('")
                .Append(Domain.Constants.STATUS.Major)
                .Append("', '")
                .Append(vh.Version.Major)
                .Append("')END")
                .ToString());
            statements.Add(new StringBuilder("UPDATE Status SET StatusValue = '")
                .Append(vh.Version.Minor)
                .Append("' WHERE StatusKey = '")
                .Append(Domain.Constants.STATUS.Minor)
                .Append("';if(@@ROWCOUNT = 0)BEGIN INSERT Status (StatusKey, StatusValue) VALUES ('")
                .Append(Domain.Constants.STATUS.Minor)
                .Append("', '")
                .Append(vh.Version.Minor)
                .Append("')END")
                .ToString());
            statements.Add(new StringBuilder("UPDATE Status SET StatusValue = '")
                .Append(vh.Version.Build)
                .Append("' WHERE StatusKey = '")
                .Append(Domain.Constants.STATUS.Build)
                .Append("';if(@@ROWCOUNT = 0)BEGIN INSERT Status (StatusKey, StatusValue) VALUES ('")
                .Append(Domain.Constants.STATUS.Build)
                .Append("', '")
                .Append(vh.Version.Build)
                .Append("')END")
                .ToString());
            statements.Add(new StringBuilder("UPDATE Status SET StatusValue = '")
                .Append(vh.Version.Revision)
                .Append("' WHERE StatusKey = '")
                .Append(Domain.Constants.STATUS.Revision)
                .Append("';if(@@ROWCOUNT = 0)BEGIN INSERT Status (StatusKey, StatusValue) VALUES ('")
                .Append(Domain.Constants.STATUS.Revision)
                .Append("', '")
                .Append(vh.Version.Revision)
                .Append("')END")
                .ToString());
            // If the backup info is null, or its dbo version is null, the null-conditional chain
            // falls back to CurrentAppVersion.VersionNumber. Passing null therefore records the
            // application's current version. Passing backup info that carries a dbo version
            // records that version under both keys below instead.
            var version = dboSchemaVersionInfoFromBackup?.ColibriDboVersion?.VersionNumber
                          ?? Domain.Constants.DatabaseVersionConstants.CurrentAppVersion.VersionNumber;
            // Writes the chosen version under STATUS.Flags. The info procedure returns this key as
            // its Version column without an INT conversion, so it comes back as it was stored.
            statements.Add(new StringBuilder("UPDATE Status SET StatusValue = '")
                .Append(version)
                .Append("' WHERE StatusKey = '")
                .Append(Domain.Constants.STATUS.Flags)
                .Append("';if(@@ROWCOUNT = 0)BEGIN INSERT Status (StatusKey, StatusValue) VALUES ('")
                .Append(Domain.Constants.STATUS.Flags)
                .Append("', '")
                .Append(version)
                .Append("')END")
                .ToString());
            // Writes the same version under DboSchemaVersionStatus, which the procedure returns
            // converted to INT. Once these statements have run, both keys hold equal text.
            statements.Add(new StringBuilder("UPDATE Status SET StatusValue = '")
                .Append(version)
                .Append("' WHERE StatusKey = '")
                .Append(Domain.Constants.StatusKey.DboSchemaVersionStatus)
                .Append("';if(@@ROWCOUNT = 0)BEGIN INSERT Status (StatusKey, StatusValue) VALUES ('")
                .Append(Domain.Constants.StatusKey.DboSchemaVersionStatus)
                .Append("', '")
                .Append(version)
                .Append("')END")
                .ToString());
            return statements;
        }

        /// <summary>
        /// The list is still allocated and returned rather than null, so callers can iterate the
        /// result without a null check. Iterating it yields no statements.
        /// </summary>
        public static IList<string> GetReportSettings() {
            List<string> arrList = new List<string>();
            // The ReportTemplate ids and compressed templates are in no file of this tree, so nothing is seeded here (statement kept below).
            // arrList.Add("IF NOT EXISTS (SELECT * FROM ReportSettings WHERE ReportSettings_OID = '" + Domain.Constants.ReportTemplate.DefaultJobReportTemplateOid + "') INSERT INTO ReportSettings (ReportSettings_OID, Name, ReportType, ReportSettingsSharedBlob, ReportDesign) VALUES ('" + Domain.Constants.ReportTemplate.DefaultJobReportTemplateOid + "', 'Default Job Report', " + ((int)Domain.Constants.ReportTypeEnum.JobReport) + ", '" + Domain.Constants.ReportTemplate.DefaultJobReportTemlateCompressedString + "', null);");
            // arrList.Add("IF NOT EXISTS (SELECT * FROM ReportSettings WHERE ReportSettings_OID = '" + Domain.Constants.ReportTemplate.DefaultStandardReportTemplateOid + "') INSERT INTO ReportSettings (ReportSettings_OID, Name, ReportType, ReportSettingsSharedBlob, ReportDesign) VALUES ('" + Domain.Constants.ReportTemplate.DefaultStandardReportTemplateOid + "', 'Default Standard Report', " + ((int)Domain.Constants.ReportTypeEnum.StandardReport) + ", '" + Domain.Constants.ReportTemplate.DefaultStandardReportTemlateCompressedString + "', null);");
            // The recipe template is stored with the ReportType.OrderType value, not a separate
            // recipe type.
            // arrList.Add("IF NOT EXISTS (SELECT * FROM ReportSettings WHERE ReportSettings_OID = '" + Domain.Constants.ReportTemplate.DefaultRecipeReportTemplateOid + "') INSERT INTO ReportSettings (ReportSettings_OID, Name, ReportType, ReportSettingsSharedBlob, ReportDesign) VALUES ('" + Domain.Constants.ReportTemplate.DefaultRecipeReportTemplateOid + "', 'Default Recipe Report', " + ((int)Domain.Constants.ReportTypeEnum.RecipeReport) + ", '" + Domain.Constants.ReportTemplate.DefaultRecipeReportTemplateCompressedString + "', null);");
            return arrList;
        }

        /// <summary>
        /// Returns a new, empty list rather than null, so iterating the result runs no statements
        /// against the Image table.
        /// </summary>
        public static IList<string> GetImage() {
            List<string> arrList = new List<string>();
            // The ReportTemplate ids and compressed templates are in no file of this tree, so nothing is seeded here (statement kept below).
            // arrList.Add("IF NOT EXISTS (SELECT * FROM Image WHERE Image_OID = '" + Domain.Constants.ReportTemplate.DefaultReportImageOid + "') INSERT INTO Image (Image_OID, Sequence, MimeType, Width, Height, PixelFormat, Source, Data, Remarks, PreviewX, PreviewY, PreviewWidth, PreviewHeight, Hashkey) VALUES ('" + Domain.Constants.ReportTemplate.DefaultReportImageOid + "', 0, 'image/png', 203, 27, 2498570, null, 0x89504E470D0A1A0A0000000D49484452000000CB0000001B0806000000D2C57B1C000000017352474200AECE1CE90000000467414D410000B18F0BFC61050000000970485973000017120000171201679FD252000007DB49444154785EED9C078C554514862F0B08220A8BC0C2AE5244455141C45DEC0D4BC028D8126B1463C1DEBBC692D88D35C69AA0C4DEA2D8A35162EF852045137563142C28880A8A8AFFF77CB3397B9CBBFB9EFB2061337FF205B873DEBDEFCE9D7FEECC997964656873314DBC64D84824C575907855BC28A8B7C74517B14235B97A48B6A8B63E9B553322D146CAD104B1CCB1A3488AEB2AE1EB6B35B14295CC5239CAD16EC23FFCAD44525CE7095B573F896E62852A99A57294A36496F294CCD2CE2847CBDB2CFB8867C42382F1FD83A2BF585995CCD2CE2847CBDB2C570B7FFE61626555324B3BA31C8D15F6E14325CD7286B0E7FE43D4899555C92CED8C3C6D220E10E3C5600E489B0AFBF021CF2CEB8ABDC4FE222FBD5C55FC33E80261CF8D5986880E22A60DC47E45F87B4CFE1A5E1B8A7D05F7CAFDB5A44E6263C170F160B18D68C9CCE598A5A3E02DBAA7E0DC3B88D63A0A7B6FBE8E06099E5B55D12C9DF4B0D7143D458F44D9F4135D0B356B44C37957D887FC97B8461C2268C0B6CC9B85B598E7858D8117C4AEE259F1B1F8507C22681C88B9CA77C27EE66F31534C17178A20AEC9DA858D8587C51E82B2708D1962A2F03A52BC29FC39F85C3F61D55D9C2F66091FBF5830BFDA5D78956216FECDBD719F36169688A704F7E43549706F1F08BE33EB3888E7C7DA4EB85ECFA259C6E861CF17F3C4DC44D9FC22E8CC9B74A6F00FCC82695A320BC3B4DF852D6F8D63058A95591E1588C6C0F788C5E471A9B0BA5BC4E202C34510E6FF5CC4E23CD709ABD6CCB299F84CD8983C6E1156D70A5BBE54DCE98EFD22AA8B6699A087BD2CD1266E567D16B493DORRORO55D2A5B0BB496E081C5625AE25081BC093D2CF031548995B5C6D92288061D8BB10C15686DB150C462F2B85204C5CC121625FB88EF852D6F0D0C127491B065B10EE467D1A368967191879F280FDA6041BCCA7D65C3CB2236AC0A6C29103D5FAC9C6102C394BC861186480CB56286992F1608DE40E7168F7918363E2116996396730462BE112B7F47D0C86F13988338F498C88B7F52E41929CCD118BAD9E398258C7B270B5B1660E8C875F3EA6BA440178B5839500F18852162DF64968A51300B0FD757380DC16E651925BE123E2E34AC1F852F3B5A04D508C6D53EE664817A08BF3D04F3D40B3ECB9BEB5761CBE17011C484F67DE163185EA21B852F9B22AC9818D3FBD3F3FB58384204F1E6795BF898EB058ABD59108689BD858F1341CC9B5E133E0643239F0C01EA8BEFC7DA149F2701D1E3A69E83B2C5750DC92C6DA7601626BBBEE249E37A9175F271342E1ABA3F4EEFE84576C7BF3D4E1541A7085B462C8D163177B065708FF0C2BC7F0A1B7792406F097B9C37D67F321C459178B0B170BFF05A4FF8EB31C146A70B7B3C98858EC71E87587D51B74CF26D1C6F6A7496B0C78137593375EB50954DEB332C9BDB7F54324BDB29982536BC69105EF4A43E8E6334187FDCF692568DC2C66190203F6CC12C9C1B31B1B765709888C967D54E1088A19E3D8E79F27494B0B110CBAA214C60E33E12C89B3F98659CB0C7E17811D3A7C2C6F176477E4D8ACC2169F0669AD8AD4FB66CAD2DB2197D4724B3B49D82594843DA8A071A8BD72EC2C7D1FBF572C7E02EE1459CEF294B35CBF6C296415376C268A0F0D73851203F449B2BF2C45A8A8D059F9142B1B7E5EB029D26ECF16016E679F638F8E120A2BEFCD03318D1BF597E13745C4D1AD8B14B36A76644F66DFF51D9CC9A64960A50300B93465BF1F0B5B05B4D1807C792006132EBE72C8CC9C31A0A62B8C39E2F1B03A59A6575E1D3D234909D4510C3C1E7848D018643E801E1CB6C8609AD2A48EF0E103E1613DAEBF19D581FF271C154FE8D1DCCC2E77CF68AFA62113788EFF190B031103A215F57D445583CCEBA77E898BDD27B58F67BDDE86C7ADFE1AC3E27B3B49D8259D01C612B1FC8D3B3BEC143CBCBCE846CD81D22564E63BA4FC4CE0FA59A05E565A7C884319FF8D21CB3846C586C6F1BB0F04732820939C39E90B42013188B9F2AEE1579EB2FA305F2F78359C28FBFC810DAB2008BB6CCC5FCF02BB09D403E758C59D61105F5AEEA9C35F61B997D29F49093592A4393595825B6955F2A619D25D61397423966614B8B2D2F15BBCEF2B488C558C2D699F5057381584C1E741A412DADB3B08DC727065AC30ED55A344BAFAA4ED96C99A4B1DF66C92C95A3C92CC837564FACE1309708FA3F86A341055D2E7CB9DFF375A0F031AD7189086278134BC95AD81717C4FDC5D2E23178835A5D267C8CFDA524E79E277C4C0C7EAE6015DBA1DDD4B1F494591A6B46660BFAD767336AD230AC4234330BE277E3ECD9F20F822D2264A4187A7C6320A56BB5AD880D5FC83C9120E04FFB799B4860CDC59691396B1A871BB1DBE00DE1AFC1FEB3BD050B7BF63CB14C13F389D8BAD117C2EF0D238971BBF841F878DE0EEC3123ADEE45CADA7E0FF6966156AB5A71AB880D7399D7B08EC3C64A2F9207F6DC3C17921B05B1AB72C2AAD5D96FB50DD93C4DF065983D230F3F511E37FC5BBBCD455D8F11AC9A037B988218737736E4ED08C644C7083E4FE30EF29FB73B67D9CE62CB20EFFCC85EC3BEE14826D873E4ED3CA6E1B2B933DC27F7DCD27F2841028178B287C4B353396FB733E2BAF67B409ED610D4138B8A9C9B37684BBFE529A9AEC677ADCE96D435644BEB468F5D585BBF4CFC299626CA86BABBA258AD49ED55F5AB74CFA6540FC9A6AE3974F003BDD61B20D64E94CDBA820EADF03B0D7AD95512ED96A40A89C9225BC56727128928F8039F64EF093FB94C2412CDC12785092B694FF2F88944E2BFC81FD9A47F00EE7A1056A2F3E0BF0000000049454E44AE426082, null, null, null, null, null, 'n0wjKgtFg15Gu+uEW2e1Lg==');");
            return arrList;
        }

        /// <summary>
        /// Also returns an allocated empty list. Like the two methods above, it adds no statements
        /// to the database build.
        /// </summary>
        public static IList<string> GetImageRelation() {
            List<string> arrList = new List<string>();
            // The ReportTemplate ids and compressed templates are in no file of this tree, so nothing is seeded here (statement kept below).
            // arrList.Add("IF NOT EXISTS (SELECT * FROM ImageRelation WHERE Foreign_Key_OID = '" + Domain.Constants.ReportTemplate.DefaultJobReportTemplateOid + "') INSERT INTO ImageRelation (ImageRelationOID, Image_OID, Foreign_Key_OID, Foreign_Key_Table) VALUES ('" + SequentialGuidCreator.NewGuid().ToString() + "', '" + Domain.Constants.ReportTemplate.DefaultReportImageOid + "', '" + Domain.Constants.ReportTemplate.DefaultJobReportTemplateOid + "', 'ReportSettings');");
            // arrList.Add("IF NOT EXISTS (SELECT * FROM ImageRelation WHERE Foreign_Key_OID = '" + Domain.Constants.ReportTemplate.DefaultStandardReportTemplateOid + "') INSERT INTO ImageRelation (ImageRelationOID, Image_OID, Foreign_Key_OID, Foreign_Key_Table) VALUES ('" + SequentialGuidCreator.NewGuid().ToString() + "', '" + Domain.Constants.ReportTemplate.DefaultReportImageOid + "', '" + Domain.Constants.ReportTemplate.DefaultStandardReportTemplateOid + "', 'ReportSettings');");
            // arrList.Add("IF NOT EXISTS (SELECT * FROM ImageRelation WHERE Foreign_Key_OID = '" + Domain.Constants.ReportTemplate.DefaultRecipeReportTemplateOid + "') INSERT INTO ImageRelation (ImageRelationOID, Image_OID, Foreign_Key_OID, Foreign_Key_Table) VALUES ('" + SequentialGuidCreator.NewGuid().ToString() + "', '" + Domain.Constants.ReportTemplate.DefaultReportImageOid + "', '" + Domain.Constants.ReportTemplate.DefaultRecipeReportTemplateOid + "', 'ReportSettings');");
            return arrList;
        }

        /// <summary>
        /// Reads additional seed statements from an SQL script embedded in this assembly and splits
        /// it into individual statements with BackupRestore.SqlScriptReader, obtained from the
        /// service locator. GetManifestResourceStream(Type, string) adds the namespace of
        /// InitialData in front of the given name. The script therefore has to be embedded under
        /// that namespace with the name InitialData.sql.
        /// </summary>
        public static IList<string> GetCustomInitData() {
            Type ownerType = typeof(InitialData);
            // The using block disposes the stream once the block ends, so all reading of the
            // script has to happen inside it.
            using (Stream stream = ownerType.Assembly.GetManifestResourceStream(ownerType, "InitialData.sql")) {
                var scriptsList = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<BackupRestore.SqlScriptReader>().ReadStreamIntoSqlScripts(stream);
                // Copying into a new List enumerates the scripts while the stream is still open.
                // If ReadStreamIntoSqlScripts returns a lazily evaluated sequence, returning it
                // directly would postpone the reading until after the using block had disposed the
                // stream.
                return new List<string>(scriptsList);
            }
        }

        /// <summary>
        /// A property rather than a method, but it still builds a new one-element list on every
        /// get. The single statement inserts a counter row whose key comes from SQL newid() when it
        /// executes, with the three counters set to 0. It has no existence guard, so each execution
        /// inserts another row with a new key.
        /// </summary>
        public static IList<string> CounterId {
            get {
                return new List<string> {
                    "INSERT CounterID (CounterID_OID,Folder_ID, ColibriUserGroup_ID, Sample_ID)VALUES((newid()),0, 0, 0)"
                };
            }
        }

        /// <summary>
        /// The folder types that get a root folder from GetRootFolders, in the order their
        /// statements are generated. There are 18 entries, and each supplies RootFolderOid, Enum
        /// and DisplayName to the statements. Adding a folder type here adds three statements to
        /// GetRootFolders' output. The field is readonly, so the array reference is fixed, but its
        /// elements are not protected by that. Nothing in this class changes them.
        /// </summary>
        static readonly Domain.Constants.FolderType[] FolderTypesForDb = new Domain.Constants.FolderType[] { Domain.Constants.FolderType.Backing,
                Domain.Constants.FolderType.Standard, Domain.Constants.FolderType.StandardTemplate, Domain.Constants.FolderType.Catalog, Domain.Constants.FolderType.CalibrationBacking,
                Domain.Constants.FolderType.Template, Domain.Constants.FolderType.Result, Domain.Constants.FolderType.ColorantSet, Domain.Constants.FolderType.ProductTemplate,
                Domain.Constants.FolderType.Brand, Domain.Constants.FolderType.Can, Domain.Constants.FolderType.ProductionData, Domain.Constants.FolderType.ColorQuality,
                Domain.Constants.FolderType.ColorQualityTemplate, Domain.Constants.FolderType.ColorQualityReportTemplate, Domain.Constants.FolderType.QcJobFolder, Domain.Constants.FolderType.QcTemplateFolder,
                Domain.Constants.FolderType.ReportTemplate};

        /// <summary>
        /// Creates a root folder for each type in FolderTypesForDb and gives the Administrator and
        /// Default groups access to it. Each folder yields three statements in a fixed order: the
        /// Folder insert first, then the two UserGroup_Folder rows that reference it. Within the
        /// list, a folder's insert therefore always comes before its access rows. With 18 folder
        /// types, the list holds 54 statements.
        /// </summary>
        public static IList<string> GetRootFolders() {
            List<string> arrList = new List<string>();
            foreach (var folderType in FolderTypesForDb) {
                // The Folder insert names nineteen columns and fills five of them: key, type,
                // name, a fixed creation timestamp and the literal 'Folder' as Discriminator. All
                // others are null, Parent_Folder_OID included. {0} takes RootFolderOid, {1} the
                // integer value of Enum, and {2} DisplayName. The display name is placed inside
                // single quotes as it is, so it must not contain an apostrophe.
                arrList.Add(
                    string.Format(
                        "INSERT INTO [Folder] ([Folder_OID], [FolderType], [Name], [Memo], [CreationDate], [ModificationDate], [ID], [Status], [Passed], [Slot_OID], [ColibriUser], [StrategyCode], [RecordStatus], [MeasurePolicy], [QCMethodName], [ColorPreview], [Parent_Folder_OID], [SharedBlob_OID], [Discriminator]) " +
                            "VALUES('{0}', {1}, '{2}', null, CAST(N'2020-09-01 00:00:00.000' AS DateTime), null, null, null, null, null, null, null, null, null, null, null, null, null, 'Folder')",
                        folderType.RootFolderOid, (int)folderType.Enum, folderType.DisplayName));
                // Gives the Administrator group access to this root folder with Type 0. The row
                // key comes from newid() when the statement runs. The group key is the
                // USER_GROUP.Administrator constant seeded by the group statements earlier, so
                // those must run first wherever the reference is enforced.
                arrList.Add(
                        string.Format(
                            "INSERT INTO UserGroup_Folder (ColibriUserGroup_Folder_OID, ColibriUserGroup_OID, Folder_OID, Type, EMailNotification) VALUES(newid(), '{0}', '{1}', 0, '')",
                            Domain.Constants.USER_GROUP.Administrator, folderType.RootFolderOid));

                // Same grant for the Default group. No row is written for the Expert or Standard
                // groups, so their access to these root folders does not come from this method.
                arrList.Add(
                    string.Format(
                            "INSERT INTO UserGroup_Folder (ColibriUserGroup_Folder_OID, ColibriUserGroup_OID, Folder_OID, Type, EMailNotification) VALUES(newid(), '{0}', '{1}', 0, '')",
                            Domain.Constants.USER_GROUP.Default, folderType.RootFolderOid));
            }
            return arrList;
        }

        /// <summary>
        /// Returns a one-element array, not a list like the other members, holding a single insert
        /// into dbo.Settings for the user name Administrator with a settings type of
        /// SettingsType.User. The row key and the Oi value inside the JSON come from two separate
        /// SequentialGuidCreator.NewGuid() calls. The fag value is the USER_GROUP.Default key.
        /// </summary>
        public static string[] GetSettingsData() {
            // In the interpolated pieces, doubled braces produce literal JSON braces, while single
            // braces mark holes. Traced, the blob becomes a JSON object with $id 1, fag set to the
            // Default group key and Oi set to a newly created key, all wrapped in single quotes.
            // The integer value of SettingsType.User is also written between quotes.
            return new[] { 
                $"INSERT INTO [dbo].[Settings] ([Oid] ,[UserName],[DeviceId],[SettingsBlob],[SettingsType])  " +
                $"VALUES  ('{SequentialGuidCreator.NewGuid()}'," +
                        "'Administrator'," +
                        "''," +
                        $"'{{\"$id\":\"1\",\"fag\":\"{Domain.Constants.USER_GROUP.Default}\",\"Oi\":\"{SequentialGuidCreator.NewGuid()}\"}}'," +
                        $"'{(int) Domain.Constants.SettingsType.User}') " };
        }

    }
}
