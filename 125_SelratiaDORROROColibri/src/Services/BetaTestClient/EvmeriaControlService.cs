/*
 * Connects the Evmeria Control recipe correction flow to IBetaService. CreateCxfRequest builds a
 * CxF request from the job, the samples, the substrate and the recipe, and picks an initial or a
 * follow-up request from the type of the recipe's last result. ProcessRequestAsync writes that
 * request into one memory stream and lets the correction handler write its answer into a second
 * one. It then reads the answer back as CxF. The configuration calls go straight to
 * IEvmeriaControlConfig, and the class keeps no state beyond its injected collaborators.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Selratia.Services.WebApi;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.Permissions;

namespace Selratia.DORRORO.Colibri.Services.BetaTestClient
{
    public class EvmeriaControlService : IBetaService
    {
        private readonly IEvmeriaControlRecipeRequestCreator evmeriaControlRecipeRequestCreator;
        private readonly ICxF3ExportSettingsFactory cxF3ExportSettingsFactory;
        private readonly IEvmeriaControlCorrectRecipeRequestHandler evmeriaControlCorrectRecipeRequestHandler;
        private readonly ICxF3StreamWriter cxF3StreamWriter;
        private readonly ICxF3StreamReader cxF3StreamReader;
        private readonly IEvmeriaControlConfig evmeriaControlConfig;

        public EvmeriaControlService(IEvmeriaControlRecipeRequestCreator evmeriaControlRecipeRequestCreator, ICxF3ExportSettingsFactory cxF3ExportSettingsFactory,
            IEvmeriaControlCorrectRecipeRequestHandler evmeriaControlCorrectRecipeRequestHandler, ICxF3StreamWriter cxF3StreamWriter, ICxF3StreamReader cxF3StreamReader, IEvmeriaControlConfig evmeriaControlConfig)
        {
            this.evmeriaControlRecipeRequestCreator = evmeriaControlRecipeRequestCreator;
            this.cxF3ExportSettingsFactory = cxF3ExportSettingsFactory;
            this.evmeriaControlCorrectRecipeRequestHandler = evmeriaControlCorrectRecipeRequestHandler;
            this.cxF3StreamWriter = cxF3StreamWriter;
            this.cxF3StreamReader = cxF3StreamReader;
            this.evmeriaControlConfig = evmeriaControlConfig;
        }

        /// <summary>
        /// Every reference argument must be non-null, while the two ink film thickness values are
        /// passed on as they are. The recipe must carry a LastSequenceResult, because its type,
        /// amount type and Oid feed the request.
        /// </summary>
        public CxF CreateCxfRequest(string jobId, string jobName, Sample targetSample, double targetSampleRelativeInkFilmThickness, Sample physicalSample, double physicalSampleRelativeInkFilmThickness, Substrate substrate, Recipe recipe)
        {
            Check.ArgumentNullCheck(jobId, nameof(jobId), nameof(CreateCxfRequest));
            Check.ArgumentNullCheck(jobName, nameof(jobName), nameof(CreateCxfRequest));
            Check.ArgumentNullCheck(targetSample, nameof(targetSample), nameof(CreateCxfRequest));
            Check.ArgumentNullCheck(physicalSample, nameof(physicalSample), nameof(CreateCxfRequest));
            Check.ArgumentNullCheck(substrate, nameof(substrate), nameof(CreateCxfRequest));
            Check.ArgumentNullCheck(recipe, nameof(recipe), nameof(CreateCxfRequest));
            
            // Fresh export settings are created on each call and passed to whichever branch runs.
            var exportSettings = this.cxF3ExportSettingsFactory.CreateCxF3ExportSettings();
            // A last result of type COLORMATCH_TEMPLATE produces an initial request labelled "...
            // 1st calculation". Every other result type falls through to a follow-up request
            // labelled "... correction".
            if (recipe.LastSequenceResult.GetResultType() == RESULT_TYPE.COLORMATCH_TEMPLATE)
            {
                // Both branches pass the same arguments except for the label and the creator
                // method: DeltaE2000 as delta type, the literal 3, the result Oid, both samples
                // with their thicknesses, the substrate and the export settings.
                return evmeriaControlRecipeRequestCreator.CreateInitialRequest("... 1st calculation", jobId, jobName,
                                                                   recipe.LastSequenceResult.GetAmountType().Enum,
                                                                   global::Selratia.DORRORO.Colibri.Domain.Constants.Enumerations.EvmeriaControlDeltaType.DeltaE2000,
                                                                   3, recipe.LastSequenceResult.Oid, targetSample, targetSampleRelativeInkFilmThickness,
                                                                   physicalSample, physicalSampleRelativeInkFilmThickness,
                                                                   substrate, exportSettings);
            }
            
            return evmeriaControlRecipeRequestCreator.CreateFollowUpRequest("... correction", jobId, jobName,
                                                                recipe.LastSequenceResult.GetAmountType().Enum,
                                                                global::Selratia.DORRORO.Colibri.Domain.Constants.Enumerations.EvmeriaControlDeltaType.DeltaE2000,
                                                                3, recipe.LastSequenceResult.Oid, targetSample, targetSampleRelativeInkFilmThickness,
                                                                physicalSample, physicalSampleRelativeInkFilmThickness,
                                                                substrate, exportSettings);
        }

        /// <summary>
        /// The request makes a round trip through memory. It is written to one MemoryStream, the
        /// handler reads it and writes its answer into another, and the answer is parsed from that
        /// second stream. Both streams are disposed only after the answer has been read.
        /// </summary>
        public async Task<CxF> ProcessRequestAsync(CxF request, IProgress<ProgressInformation> progress, CancellationToken ct)
        {
            Check.ArgumentNullCheck(request, nameof(request), nameof(ProcessRequestAsync));
            using Stream requestStream = new MemoryStream();
            cxF3StreamWriter.WriteToStream(requestStream, request);

            using Stream answerStream = new MemoryStream();
            // Progress reporting and cancellation are left to the handler. ConfigureAwait(false)
            // means the rest of the method does not resume on the caller's context.
            await this.evmeriaControlCorrectRecipeRequestHandler.CorrectRecipeAsync(requestStream, answerStream, progress, ct).ConfigureAwait(false);
            var cxFanswer = this.cxF3StreamReader.ReadFromStream(answerStream);
            return cxFanswer;
        }

        /// <summary>
        /// Delegates to IEvmeriaControlConfig, which rereads the settings file on every call.
        /// </summary>
        public void GetFromConfig(out int? port, out string connectionString, out string colibriUserId, out string colibriEncryptedPassword, out string recipeSaveDestinationPathOverride, out string recipeSavePathSchemaOverride, out int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted, out double? deltaEPenaltyWeightingOverride, out double? batchAdditionPenaltyWeightingOverride, out double? metamerismPenaltyWeightingOverride)
        {
            evmeriaControlConfig.GetFromConfig(out port, out connectionString, out colibriUserId, out colibriEncryptedPassword, out recipeSaveDestinationPathOverride, out recipeSavePathSchemaOverride, out numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted, out deltaEPenaltyWeightingOverride, out batchAdditionPenaltyWeightingOverride, out metamerismPenaltyWeightingOverride);
        }

        /// <summary>
        /// Overwrites the whole settings file through IEvmeriaControlConfig, so every value must be
        /// supplied, not only the changed ones.
        /// </summary>
        public void SetInConfig(int? port, string connectionString, string colibriUserId, string colibriEncryptedPassword, string recipeSaveDestinationPathOverride, string recipeSavePathSchemaOverride, int? numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted, double? deltaEPenaltyWeightingOverride, double? batchAdditionPenaltyWeightingOverride, double? metamerismPenaltyWeightingOverride)
        {
            evmeriaControlConfig.SetInConfig(port, connectionString, colibriUserId, colibriEncryptedPassword, recipeSaveDestinationPathOverride, recipeSavePathSchemaOverride, numberOfDaysWhenRecipeIsTooOldAndCanBeDeleted, deltaEPenaltyWeightingOverride, batchAdditionPenaltyWeightingOverride, metamerismPenaltyWeightingOverride);
        }

        /// <summary>
        /// A fixed value that is not read from the settings file.
        /// </summary>
        public int GetDefaultPort()
        {
            return 5123;
        }

        /// <summary>
        /// Returns whatever EvmeriaControlRequireSelratiaLicenseHandler.Permissions yields.
        /// </summary>
        public Permission[] GetRequiredPermissions()
        {
            return EvmeriaControlRequireSelratiaLicenseHandler.Permissions;
        }
    }
}
