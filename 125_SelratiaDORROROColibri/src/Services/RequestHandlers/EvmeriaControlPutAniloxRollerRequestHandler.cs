/*
 * Places an anilox roller on a printing press print unit. Whatever rollers currently occupy that
 * press and unit are ejected first by clearing their location and saving them. The incoming roller
 * is then inserted as new or updated in place, depending on whether a stored roller has its ID. A
 * null incoming roller means eject only. In both cases the caller gets back the first ejected
 * roller, converted to the control model, or null if the place was empty; the inserted or updated
 * roller is only logged.
 */
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Factory;
using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.DORRORO.Colibri.Domain.Exceptions;

namespace Selratia.DORRORO.Colibri.Services.RequestHandlers
{
    public class EvmeriaControlPutAniloxRollerRequestHandler : IEvmeriaControlPutAniloxRollerRequestHandler
    {

        private readonly IAniloxRollerFactory aniloxRollerFactory;
        private readonly IAniloxRollerRepository aniloxRollerRepository;
        private readonly IEvmeriaControlAniloxRollerFactory evmeriaControlAniloxRollerFactory;
        private readonly IColibriLoggerSingleton logger;

        public EvmeriaControlPutAniloxRollerRequestHandler(
            IColibriLoggerSingleton logger,
            IAniloxRollerRepository aniloxRollerRepository,
            IAniloxRollerFactory aniloxRollerFactory,
            IEvmeriaControlAniloxRollerFactory evmeriaControlAniloxRollerFactory)
            
        {
            this.logger = logger;
            this.aniloxRollerFactory = aniloxRollerFactory;
            this.aniloxRollerRepository = aniloxRollerRepository;
            this.evmeriaControlAniloxRollerFactory = evmeriaControlAniloxRollerFactory;  
        }


        /// <summary>
        /// A null, empty or whitespace-only press ID is rejected before any repository work, for
        /// both the null and the non-null path.
        /// </summary>
        public async Task<EvmeriaControlAniloxRoller?> PutAniloxRollerAsync(EvmeriaControlAniloxRoller? aniloxRoller, string printingPressId, int printUnit, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrWhiteSpace(printingPressId))
            {
                throw new UserFriendlyEvmeriaException($"Argument '{nameof(printingPressId)}' was empty: '{printingPressId}'.");
            }


            return aniloxRoller is null
              ? await PutNullAsync(printingPressId, printUnit, cancellationToken).ConfigureAwait(false)
              : await PutNotNullAsync(aniloxRoller, printingPressId, printUnit, cancellationToken).ConfigureAwait(false);
        }

        private async Task<EvmeriaControlAniloxRoller?> PutNotNullAsync(EvmeriaControlAniloxRoller aniloxRoller, string printingPressId, int printUnit, CancellationToken cancellationToken)
        {
            var aniloxRollerId = aniloxRoller.AniloxRollerId;
            // Unlike the press ID, only a null or empty roller ID is rejected, so a
            // whitespace-only ID passes this check.
            if (string.IsNullOrEmpty(aniloxRollerId))
            {
                throw new UserFriendlyEvmeriaException($"Property '{nameof(EvmeriaControlAniloxRoller.AniloxRollerId)}' was empty: '{aniloxRollerId}'.");
            }

            logger.DebugFormat("Received AniloxRoller '{0}'/'{1}' to be put on printing press ID '{2}' and print unit '{3}'",
                                aniloxRoller.Name, aniloxRollerId, printingPressId, printUnit);

            // Ejection runs before the insert or update, so the target place is freed before the
            // new roller is stored there.
            var ejected = await EjectAsync(printingPressId, printUnit, cancellationToken).ConfigureAwait(false);

            var aniloxRollers = await aniloxRollerRepository.GetAllAsync(cancellationToken).ConfigureAwait(false);
            // Lookup is by exact, case-sensitive ID against the full roller list, not by name or
            // location.
            var foundAniloxRollerById = aniloxRollers.FirstOrDefault(ar => ar.Id == aniloxRollerId);
            if (foundAniloxRollerById == null)
            {
                var inserted = await InsertAsync(aniloxRoller, printingPressId, printUnit, aniloxRollerId, cancellationToken).ConfigureAwait(false);
                logger.Debug(inserted);
            }
            else
            {
                var updated = await UpdateAsync(aniloxRoller, printingPressId, printUnit, foundAniloxRollerById, aniloxRollerId, cancellationToken).ConfigureAwait(false);
                logger.Debug(updated);
            }

            // When several rollers were ejected, only the first is reported back; the rest are
            // still ejected and saved.
            var first = ejected.FirstOrDefault();
            return first == null ? null : evmeriaControlAniloxRollerFactory.Create(first);
        }

        private async Task<EvmeriaControlAniloxRoller?> PutNullAsync(string printingPressId, int printUnit, CancellationToken cancellationToken)
        {
            logger.DebugFormat("Received null as AniloxRoller. We have to eject AniloxRoller(s) from printing press ID '{0}' and print unit '{1}'",
                                printingPressId, printUnit);

            var ejected = await EjectAsync(printingPressId, printUnit, cancellationToken).ConfigureAwait(false);

            var first = ejected.FirstOrDefault();
            return first == null ? null : evmeriaControlAniloxRollerFactory.Create(first);
        }

        /// <summary>
        /// Overwrites the stored roller's location, units, supplier data, lines, volume and
        /// modification date with the incoming values, saves it, and returns the saved roller in
        /// the control model.
        /// </summary>
        private async Task<EvmeriaControlAniloxRoller> UpdateAsync(EvmeriaControlAniloxRoller aniloxRoller, string printingPressId, int printUnit, AniloxRoller foundAniloxRollerById, string aniloxRollerId, CancellationToken cancellationToken)
        {
            logger.DebugFormat("Update existing anilox roller with ID '{0}'.", aniloxRollerId);

            // Unit strings are turned into unit objects by display name; an unknown string falls
            // back to a default instead of failing.
            var linesUnit = GetRollerLinesUnitOrDefault(aniloxRoller);
            var volumeUnit = GetRollerVolumeUnitOrDefault(aniloxRoller);

            foundAniloxRollerById.PrintUnitNumber = printUnit;
            foundAniloxRollerById.PrintingPressId = printingPressId;
            foundAniloxRollerById.Id = aniloxRollerId;
            foundAniloxRollerById.LinesUnitEnum = linesUnit.Enum;
            foundAniloxRollerById.VolumeUnitEnum = volumeUnit.Enum;
            foundAniloxRollerById.Supplier = aniloxRoller.Supplier;
            foundAniloxRollerById.SupplierId = aniloxRoller.SupplierId;
            foundAniloxRollerById.Lines = aniloxRoller.Lines;
            foundAniloxRollerById.Volume = aniloxRoller.Volume;
            // The modification date is taken from the incoming roller as sent; nothing here sets
            // it to the current time.
            foundAniloxRollerById.ModificationDate = aniloxRoller.ModificationDate;

            // The name is assigned only after every other field is set, from the roller's display
            // name property.
            foundAniloxRollerById.Name = foundAniloxRollerById.ConvenienceDisplayName;
            try
            {
                await aniloxRollerRepository.SaveAsync(foundAniloxRollerById, cancellationToken).ConfigureAwait(false);
                return evmeriaControlAniloxRollerFactory.Create(foundAniloxRollerById);
            }
            catch (Exception ex)
            {
                logger.Error("Could not update existing AniloxRoller", ex);
                // Rethrowing after logging lets the caller see the save failure, even though the
                // old roller has already been ejected by then.
                throw;
            }
        }

        /// <summary>
        /// Creates and saves a new roller through the factory with the incoming ID, units and
        /// values at the given press and unit, and returns it in the control model.
        /// </summary>
        private async Task<EvmeriaControlAniloxRoller> InsertAsync(EvmeriaControlAniloxRoller aniloxRoller, string printingPressId, int printUnit, string aniloxRollerId, CancellationToken cancellationToken)
        {
            logger.DebugFormat("Could not find an AniloxRoller with ID '{0}'. Insert new AniloxRoller.", aniloxRollerId);

            var linesUnit = GetRollerLinesUnitOrDefault(aniloxRoller);
            var volumeUnit = GetRollerVolumeUnitOrDefault(aniloxRoller);

            // Missing supplier values are passed as empty strings rather than null.
            var newOne = aniloxRollerFactory.CreateWithGeneratedName(aniloxRollerId ?? global::Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid().ToString().Substring(1, 6), 
                                                                      linesUnit,
                                                                      aniloxRoller.Lines,
                                                                      volumeUnit,
                                                                      aniloxRoller.Volume,
                                                                      aniloxRoller.Supplier ?? "",
                                                                      aniloxRoller.SupplierId ?? "",
                                                                      printingPressId,
                                                                      printUnit);
            try
            {
                await aniloxRollerRepository.SaveAsync(newOne, cancellationToken).ConfigureAwait(false);
                return evmeriaControlAniloxRollerFactory.Create(newOne);
            }
            catch (Exception ex)
            {
                logger.Error("Could not save new AniloxRoller", ex);
                throw;
            }
        }

        /// <summary>
        /// Matches the incoming volume unit text against each known unit's display name; a null or
        /// unknown text such as "xyz" yields cubic centimeters per square meter.
        /// </summary>
        private static RollerVolumeUnit GetRollerVolumeUnitOrDefault(EvmeriaControlAniloxRoller aniloxRoller)
        {
            return RollerVolumeUnit.AllRollerVolumeUnits.FirstOrDefault(vu => vu.DisplayName == aniloxRoller.VolumeUnit) ?? RollerVolumeUnit.CubicCentimeterPerSquareMeter;
        }

        /// <summary>
        /// Same lookup for the lines unit; no match yields lines per centimeter.
        /// </summary>
        private static RollerLinesUnit GetRollerLinesUnitOrDefault(EvmeriaControlAniloxRoller aniloxRoller)
        {
            return RollerLinesUnit.AllRollerLinesUnits.FirstOrDefault(lu => lu.DisplayName == aniloxRoller.LinesUnit) ?? RollerLinesUnit.LinesPerCentimeter;
        }

        /// <summary>
        /// Finds every roller at the given press and print unit, clears its location, saves the
        /// changes, and returns those rollers.
        /// </summary>
        private async Task<IList<AniloxRoller>> EjectAsync(string printingPressId, int printUnit, CancellationToken cancellationToken)
        {
            var aniloxRollers = await aniloxRollerRepository.GetAllAsync(cancellationToken).ConfigureAwait(false);
            // A roller matches only if both its print unit number and its press ID equal the
            // requested ones.
            var foundAniloxRollerByPlace = aniloxRollers.Where(ar => ar.PrintUnitNumber == printUnit && ar.PrintingPressId == printingPressId).ToArray();
            // More than one roller at a place is logged as an error, but all of them are still
            // ejected.
            if (foundAniloxRollerByPlace.Length > 1)
            {
                logger.ErrorFormat("Found '{0} instead of one AniloxRoller in PrintUnit '{1}' PrintingPressId '{2}'.",
                    foundAniloxRollerByPlace.Length,
                    printUnit,
                    printingPressId);
            }

            foreach (var aniloxRoller in foundAniloxRollerByPlace)
            {
                aniloxRoller.PrintUnitNumber = null;
                aniloxRoller.PrintingPressId = null;
            }

            try
            {
                // All changed rollers are saved together first; if that save throws, each is
                // retried alone.
                await aniloxRollerRepository.SaveAsync(foundAniloxRollerByPlace, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.Error("Error during update of existing anilox rollers. Retry separately.", ex);

                bool failedAgain = false;
                foreach (var roller in foundAniloxRollerByPlace)
                {
                    try
                    {
                        await aniloxRollerRepository.SaveAsync(roller, cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception ex2)
                    {
                        // A failed single save does not stop the loop, so the other rollers are
                        // still attempted.
                        failedAgain = true;
                        logger.ErrorFormat("Could not update existing anilox roller '{0}'/'{1}'! Reason: {2}.",roller?.Id ?? "", roller?.Name ?? "", ex2);
                    }
                }

                if (failedAgain)
                {
                    // The rethrown exception is the one from the batch save, not from a single
                    // retry; if every single save succeeds, the batch error is only logged and
                    // ejection continues.
                    throw;
                }
            }

            // The rollers are returned with their press and unit already cleared.
            return foundAniloxRollerByPlace;
        }
    }
}
