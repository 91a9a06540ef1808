/*
 * Carries everything a combinatorics output step needs in one immutable object, linking the domain
 * entities involved with the first-shot results and with where recipes are written.
 */
using System.Collections.Generic;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Tuples
{
    public class CombinatoricsOutputData
    {
        /// <summary>
        /// No argument is validated; every reference, including the results list and both path
        /// strings, is stored as passed, so nulls and later changes to a caller's list show
        /// through.
        /// </summary>
        public CombinatoricsOutputData(Standard standard,
                                       Sample physicalSample,
                                       ColorantSet colorantSet,
                                       IReadOnlyList<IntermediateResult> firstShotIntermediateResults,
                                       Result templateRow,
                                       string destinationFolderPath,
                                       string recipeSavePathSchema)
        {
            Standard = standard;
            PhysicalSample = physicalSample;
            ColorantSet = colorantSet;
            FirstShotIntermediateResults = firstShotIntermediateResults;
            TemplateRow = templateRow;
            DestinationFolderPath = destinationFolderPath;
            RecipeSavePathSchema = recipeSavePathSchema;
        }

        public Standard Standard { get; }

        public Sample PhysicalSample { get; }

        public ColorantSet ColorantSet { get; }

        public IReadOnlyList<IntermediateResult> FirstShotIntermediateResults { get; }

        /// <summary>
        /// A single Result kept alongside the list, not derived from it.
        /// </summary>
        public Result TemplateRow { get; }

        public string DestinationFolderPath { get; }

        public string RecipeSavePathSchema { get; }

    }
}
