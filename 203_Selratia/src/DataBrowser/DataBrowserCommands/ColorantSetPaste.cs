/*
 * Pastes a colorant set from a clipboard string. It checks write permission, decompresses the
 * datasets packed into the string and, when the set already exists, asks through
 * duplicatePasteHandler which folder to keep. It then saves suppliers, expert-system data, the
 * colorant set and samples through one shared transaction. The transaction starts null and is
 * passed by ref to each save, which can set it. It is committed after the last save, or rolled
 * back when any step throws, in which case errorHandler receives the exception. A cancelled or
 * failed paste returns null.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using System;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Data.ColorantSet;
using Selratia.Data.Recipe;
using Selratia.DataLayer.SharedBlob;
using Selratia.Framework.Architecture;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.Compressors;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class ColorantSetPaste
    {
        private readonly IColibriLogger logger;
        private readonly IObjectFactory objectFactory;

        public ColorantSetPaste(IColibriLogger logger, IObjectFactory objectFactory)
        {
            this.logger = logger;
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// clipboardXml holds '|'-separated segments. Segments 1 to 4 are required compressed
        /// datasets (colorant set list, expert system, colorant set, samples), and segment 5 holds
        /// suppliers; segment 0 is not read. A string with too few segments throws inside the try
        /// and ends in errorHandler and null.
        /// </summary>
        public ColorantSetListDS.ColorantSetRow? PasteColorantSet(string clipboardXml, System.Guid targetNodeOid, OverrideYesAllYesNoQuestion duplicatePasteHandler, OverrideFatalError errorHandler)
        {
            Check.ArgumentStringIsNotNullOrWhiteSpace(clipboardXml, nameof(clipboardXml), nameof(PasteColorantSet));

            // The permission check runs before the try block, so a missing ColorantsetW permission
            // throws to the caller instead of reaching errorHandler.
            if (!objectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permissions.Permission.ColorantsetW))
            {
                throw new Domain.Exceptions.NotEnoughPermissionsException();
            }

            Domain.Interfaces.Persistence.IClassicTransaction? transaction = null;

            try
            {
                // Split string
                string[] allInformation = clipboardXml.Split('|');
                ColorantSetListDS colorantSetListDsWeLookAt = StreamCompressor.DeCompressToDataSet<ColorantSetListDS>(allInformation[1]);
                // The same segment is decompressed into two separate datasets. The first is saved
                // with its expert groups cleared, before the colorant set and samples; the second
                // is saved in full after them.
                ExpertSystemAdminDS expertSystemDsOld = StreamCompressor.DeCompressToDataSet<ExpertSystemAdminDS>(allInformation[2]);
                ExpertSystemAdminDS expertSystemDs = StreamCompressor.DeCompressToDataSet<ExpertSystemAdminDS>(allInformation[2]);
                ColorantSetBO colorantSetDsWeCreate = StreamCompressor.DeCompressToDataSet<ColorantSetBO>(allInformation[3]);

                SampleDS sampleDs = StreamCompressor.DeCompressToDataSet<SampleDS>(allInformation[4]);
                // Relations are repaired and an undefined bandpass correction state is filled in
                // before the samples are saved below.
                sampleDs.FixRelations();
                sampleDs.GuessBandpassCorrectionStateIfUndefined();

                // Non-null when a colorant set with the pasted OID is already in the colorant set
                // list; only then is the user asked what to do.
                ColorantSetListDS.ColorantSetRow? colorantSetRow = ColorantSets.GetColorantSetList().ColorantSet.FindByColorantSet_OID(colorantSetListDsWeLookAt.ColorantSet[0].ColorantSet_OID);

                SupplierDS supplierDs;
                try
                {
                    // A missing or unreadable supplier segment is not fatal: it is logged at debug
                    // level and an empty SupplierDS is saved instead.
                    supplierDs = StreamCompressor.DeCompressToDataSet<SupplierDS>(allInformation[5]);
                }
                catch (Exception e)
                {
                    logger.Debug(e);
                    supplierDs = new SupplierDS();
                }

                colorantSetDsWeCreate.ColorantSet[0]!.Folder_OID = targetNodeOid;
                colorantSetListDsWeLookAt.ColorantSet[0].Folder_OID = targetNodeOid;

                // colorant set already exists in database
                if (colorantSetRow is not null)
                {
                    // A null answer counts as No, so the existing row's folder is kept. Cancel
                    // returns before anything is saved, so no transaction exists yet to roll back.
                    switch (duplicatePasteHandler.Invoke(LiteralsResx.COLORANTSET_MOVE_EXISTING)
                            ?.Button ?? ButtonAnswerEnum.No)
                    {
                        case ButtonAnswerEnum.Yes:
                        case ButtonAnswerEnum.All:
                            // moveToCurrentFolder == true
                            colorantSetDsWeCreate.ColorantSet[0]!.Folder_OID = targetNodeOid;
                            colorantSetListDsWeLookAt.ColorantSet[0].Folder_OID = targetNodeOid;
                            break;
                        case ButtonAnswerEnum.No:
                            // moveToCurrentFolder == false
                            colorantSetDsWeCreate.ColorantSet[0]!.Folder_OID = colorantSetRow.Folder_OID;
                            colorantSetListDsWeLookAt.ColorantSet[0].Folder_OID = colorantSetRow.Folder_OID;
                            break;
                        case ButtonAnswerEnum.Cancel:
                            logger.Info("Canceled Paste ColorantSets");
                            return null;
                        default:
                            throw new Exception("Not handled ButtonAnswerEnum case");
                    }
                }

                // Default properties come from the first sub-industry link only, and are skipped
                // when the set has none.
                if (colorantSetListDsWeLookAt.SubIndustry_ColorantSet.Count > 0)
                {
                    colorantSetDsWeCreate.SetDefaultProperties(colorantSetListDsWeLookAt.SubIndustry_ColorantSet[0]
                        .SubIndustry_OID);
                }

                Suppliers.SaveSupplier(supplierDs, ref transaction);

                // Remove ColorantsetGroups
                expertSystemDsOld.ColorantSet_ExpertGroup.Clear();
                ExpertSystem.SaveExpertSystemForAdministration(expertSystemDsOld, ref transaction);
                ColorantSets.SaveColorantSet(colorantSetDsWeCreate, ref transaction);
                InplaceBlobber.Instance.RemoveMissingBlobs(sampleDs.Sample);
                Samples.SaveSamples(sampleDs, ref transaction);
                ExpertSystem.SaveExpertSystemForAdministration(expertSystemDs, ref transaction);
                transaction?.Commit();
                // Returns the list row with its Folder_OID set to the folder chosen above.
                return colorantSetListDsWeLookAt.ColorantSet[0];
            }
            catch (Exception exception)
            {
                transaction?.Rollback();
                errorHandler(exception);
                return null;
            }
        }
    }
}
