/*
 * Builds CxF3 request documents for the Colibri service from a target sample, a physical sample
 * and a substrate. The initial and follow-up requests share five tags from GetTags and differ only
 * in one added tag: a template id for the initial request and a recipe id for a follow-up. Both
 * then go through GetRequest. GetRequest obtains copies from the sample and substrate factories
 * and sets their roles and ink film thicknesses. It exports the three samples with the tags and
 * sets the description. It then retypes Standard objects as Target and writes the substrate factor
 * as an Absorbency attribute.
 */
using static Selratia.DORRORO.Colibri.Domain.Constants.Enumerations;
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.ImportExport.Dispensing;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.DORRORO.Colibri.Services.RequestCreators;

public class EvmeriaControlRecipeRequestCreator : IEvmeriaControlRecipeRequestCreator
{
    private readonly ICxF3Exporter cxF3Exporter;
    private readonly ISampleFactory sampleFactory;
    private readonly ISubstrateFactory substrateFactory;

    public EvmeriaControlRecipeRequestCreator(ICxF3Exporter cxF3Exporter, ISampleFactory sampleFactory,
        ISubstrateFactory substrateFactory)
    {
        this.cxF3Exporter = cxF3Exporter;
        this.sampleFactory = sampleFactory;
        this.substrateFactory = substrateFactory;
    }

    public CxF CreateInitialRequest(string description, string jobId, string jobName,
        AmountTypeEnum amountTypeEnum, EvmeriaControlDeltaType evmeriaControlDeltaType, int numRecipes,
        Guid colormatchTemplateOid, Sample targetSample, double targetSampleRelativeInkFilmThickness,
        Sample physicalSample, double physicalSampleRelativeInkFilmThickness, Substrate substrate,
        CxF3ExportSettings cxF3ExportSettings)
    {
        // GetTags returns a new list on every call, so adding the template id here does not affect
        // any other request.
        var tags = GetTags(jobId, jobName, evmeriaControlDeltaType, numRecipes);
        tags.Add(new KeyValuePair<string, string>("TemplateId", colormatchTemplateOid.ToString()));

        var request = GetRequest(description, amountTypeEnum,
            targetSample, targetSampleRelativeInkFilmThickness,
            physicalSample, physicalSampleRelativeInkFilmThickness,
            substrate, cxF3ExportSettings, tags);

        return request;
    }

    public CxF CreateFollowUpRequest(string description, string jobId, string jobName, 
        AmountTypeEnum amountTypeEnum, EvmeriaControlDeltaType evmeriaControlDeltaType, 
        int numRecipes, Guid recipeOid,
        Sample targetSample, double targetSampleRelativeInkFilmThickness,
        Sample physicalSample, double physicalSampleRelativeInkFilmThickness, 
        Substrate substrate, CxF3ExportSettings cxF3ExportSettings)
    {
        var tags = GetTags(jobId, jobName, evmeriaControlDeltaType, numRecipes);

        // A follow-up request identifies the earlier recipe instead of the colormatch template,
        // and the other five tags stay the same.
        tags.Add(new KeyValuePair<string, string>("ColibriRecipeId", recipeOid.ToString()));

        var request = GetRequest(description, amountTypeEnum, 
            targetSample, targetSampleRelativeInkFilmThickness,
            physicalSample, physicalSampleRelativeInkFilmThickness, substrate, cxF3ExportSettings, tags);

        return request;
    }

    private CxF GetRequest(string description, AmountTypeEnum amountTypeEnum, 
        Sample targetSample, double targetSampleRelativeInkFilmThickness,
        Sample physicalSample, double physicalSampleRelativeInkFilmThickness,
        Substrate substrateSample, CxF3ExportSettings cxF3ExportSettings, ICollection<KeyValuePair<string, string>> tags)
    {
        var targetSampleClone = sampleFactory.Clone(targetSample);

        // Target, Real and Backing mark the roles of the three samples in the export. The relative
        // ink film thickness is stored in each sample's transient field, not in a persisted one.
        targetSampleClone.SampleType = (int)SampleType.Target.EnumType;
        targetSampleClone.TransientInkFilmThickness = targetSampleRelativeInkFilmThickness;

        var physicalSampleClone = sampleFactory.Clone(physicalSample);

        physicalSampleClone.SampleType = (int)SampleType.Real.EnumType;
        physicalSampleClone.TransientInkFilmThickness = physicalSampleRelativeInkFilmThickness;

        var substrateClone = substrateFactory.CreateSubstrate(substrateSample);

        substrateClone.SampleType = (int)SampleType.Backing.EnumType;

        // The export order is fixed as target, physical sample, then substrate, and the tags are
        // passed into the exported document.
        var cxf3 = cxF3Exporter.Samples(cxF3ExportSettings, new IExportAbstractSample[]
        {
            new ExportSample(targetSampleClone, amountTypeEnum),
            new ExportSample(physicalSampleClone, amountTypeEnum),
            new ExportSubstrate(substrateClone)
        }, tags, null, null);

        cxf3.FileInformation.Description = description;

        // Every object the exporter writes as Standard is retyped as Target, whichever sample it
        // came from.
        foreach (var obj in cxf3.Resources.ObjectCollection.Where(i => 
                     i.ObjectType == CxF3ObjectType.Standard))
        {
            obj.ObjectType = CxF3ObjectType.Target;
        }

        // Without a substrate factor, no Absorbency attribute is written, and the request reader
        // then has no value to rescale.
        if (substrateClone.SubstrateFactor.HasValue)
        {
            foreach (var obj in cxf3.Resources.ObjectCollection.Where(i => 
                         i.ObjectType == CxF3ObjectType.Substrate))
            {
                if(obj.PhysicalAttributes == null)
                {
                    obj.PhysicalAttributes = new PhysicalAttributes();
                }

                // The whole array is replaced, so any custom attributes already on the object are
                // dropped. A factor of 40 is written as 0.4.
                obj.PhysicalAttributes.CustomAttributeValue = new[] { new CustomAttributeValue
                {
                    Label = "Absorbency",
                    Value = substrateClone.SubstrateFactor.Value / 100.0d
                } };
            }
        }

        return cxf3;
    }

    /// <summary>
    /// The delta type is written as its XML value and the recipe count as a decimal string, so 3
    /// becomes "3".
    /// </summary>
    private static List<KeyValuePair<string, string>> GetTags(string jobId, string jobName, 
        EvmeriaControlDeltaType evmeriaControlDeltaType, int numRecipes)
    {
        return new List<KeyValuePair<string, string>>
        {
            new ("FileType", "ColibriRequest"),
            new ("JobId", jobId),
            new ("JobName", jobName),
            new ("NoOfRecipes", numRecipes.ToString()),
            new ("DeltaType", evmeriaControlDeltaType.XmlValue),
        };
    }
}
