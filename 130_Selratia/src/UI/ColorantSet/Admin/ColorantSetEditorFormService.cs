/*
 * Loads a colorant set and resolves a spectrum condition. It runs the optical-data calculator for
 * the non-volumetric case and, when both the set and the user allow it, for the volumetric case,
 * then saves the set. The calculation runs on a thread-pool task, and repository calls are awaited
 * with ConfigureAwait(false), so the method does not resume on the caller's synchronization
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using Selratia.Localization.Abstractions;

namespace Selratia.UI.ColorantSet.Admin
{
    public class ColorantSetEditorFormService
    {
        /// <summary>
        /// Dependencies are resolved from ObjectFactory when the service is constructed, so each
        /// instance holds its own repositories, calculator and logger.
        /// </summary>
        private readonly IColorantSetRepository colorantSetRepository = ObjectFactory.Create<IColorantSetRepository>();
        private readonly ISpectrumConditionRepository spectrumConditionRepository = ObjectFactory.Create<ISpectrumConditionRepository>();
        private readonly IOpticalDataCalculator opticalDataCalculator = ObjectFactory.Create<IOpticalDataCalculator>();
        private readonly IColibriLogger log = ObjectFactory.CreateLogger(typeof(ColorantSetEditorFormService));

        /// <summary>
        /// Recalculates the non-volumetric optical data and, when allowed, the volumetric data,
        /// then saves the set. Calculation and save problems come back as warnings instead of
        /// exceptions. Cancellation still propagates.
        /// </summary>
        public async System.Threading.Tasks.Task<IList<ColibriWarning>> CalculateAllOpticalDataAsync(Guid colorantSetOid, Guid spectrumConditionOid, CancellationToken cancellationToken)
        {
            // The background calculation and the catch block both add to this list, so warnings
            // gathered before a failure stay in it next to the error warning.
            var warnings = new List<ColibriWarning>();

            try
            {
                log.DebugFormat("Try to calculate all optical data of ColorantSet ({0}).", colorantSetOid);

                // Retrieve colorant set
                var colorantSet = await colorantSetRepository.GetSingleAsync(colorantSetOid, cancellationToken).ConfigureAwait(false);

                // Retrieve spectrum condition
                var spectrumCondition = colorantSet.CollectSpectrumConditions().FirstOrDefault(s => s.Oid == spectrumConditionOid);
                // The set's own spectrum conditions are searched first, and the repository is
                // queried only when none of them matches the OID. A condition found in neither
                // place throws, and the catch below turns that into a warning.
                if (spectrumCondition == null)
                {
                    spectrumCondition = await spectrumConditionRepository.GetSingleAsync(spectrumConditionOid, cancellationToken).ConfigureAwait(false);
                }
                if (spectrumCondition == null)
                {
                    throw new ApplicationException("Spectrum condition not found.");
                }

                // Volumetric calculation needs both the set's mode flag and the user's permission.
                // The check runs on the calling thread before the background work starts.
                var hasVolumetricPermission = colorantSet.GetOptDatMode().VolumetricEnabled && ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.VolumetricCalculationAllowed);

                // The token only keeps the task from starting if it is already cancelled. The
                // calculator receives no token, so a pass that has started runs to its end. The
                // non-volumetric pass runs first, and the volumetric pass then works on the same
                // colorant set object.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    warnings.AddRange(opticalDataCalculator.NewCalculateAllOpticalData(colorantSet, false, spectrumCondition));

                    if (hasVolumetricPermission)
                    {
                        warnings.AddRange(opticalDataCalculator.NewCalculateAllOpticalData(colorantSet, true, spectrumCondition));
                    }
                }, cancellationToken).ConfigureAwait(false);

                
                log.DebugFormat("Calculated all optical data of ColorantSet ({0}).", colorantSetOid);

                // A save that affects zero rows does not throw; it is reported as a warning that
                // carries the set's name and OID.
                var rowChangedCount = await colorantSetRepository.SaveAsync(colorantSet, cancellationToken).ConfigureAwait(false);

                log.DebugFormat("Saving of calculated optical data in ColorantSet '{0}' ({1}) affected {2} row(s).", colorantSet.Name, colorantSet.Oid, rowChangedCount);
                if (rowChangedCount == 0)
                {
                    warnings.Add(new ColibriWarning
                    {
                        Name = LiteralsResx.ErrorDuringOpticalDataCalculation,
                        Description = $"Saving of calculated optical data in ColorantSet '{colorantSet.Name}' ({colorantSet.Oid}) affected {
                            rowChangedCount} row(s).",
                    });
                }
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                // An AggregateException is passed through GetSingleInnerExceptionIfPossible, and
                // any other exception is used as it is. The warning's description joins the
                // exception's string form and its stack trace.
                var exception = ex is AggregateException aggregate ? aggregate.GetSingleInnerExceptionIfPossible() : ex;
                log.Error(exception);
                {
                    warnings.Add(new ColibriWarning
                    {
                        Name = LiteralsResx.ErrorDuringOpticalDataCalculation,
                        Description = exception + exception.StackTrace
                    });
                }
            }

            return warnings;
        }
    }
}
