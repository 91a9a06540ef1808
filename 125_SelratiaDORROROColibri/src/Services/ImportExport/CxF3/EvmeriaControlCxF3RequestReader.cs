/*
 * Reads a CxF3 request stream and builds a ColibriRequest from the parsed document and three
 * samples found in it: the target, the substrate and the physical (real) sample. The stream reader
 * and the converter are created once through the object factory in the constructor.
 * ExtractSamplesFromRequest converts the document into samples and picks the first sample of each
 * type. It then rescales the substrate's Absorbency custom attribute into the substrate factor
 * before the request is built.
 */
using Selratia.DORRORO.Colibri.Domain.Exceptions;
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using System;
using System.IO;
using System.Linq;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;

namespace Selratia.DORRORO.Colibri.Services.ImportExport.CxF3;

public class EvmeriaControlCxF3RequestReader : IEvmeriaControlCxF3RequestReader
{
    private readonly ICxF3StreamReader cxF3StreamReader;
    private readonly ICxf3ToA15Converter cxf3ToA15Converter;

    public EvmeriaControlCxF3RequestReader(IObjectFactory objectFactory)
    {
        this.cxF3StreamReader = objectFactory.Create<ICxF3StreamReader>();
        this.cxf3ToA15Converter = objectFactory.Create<ICxf3ToA15Converter>();
    }

    public ColibriRequest CreateRequestFromStream(Stream xmlStream, IProgress<ProgressInformation> progress = null)
    {
        var cxf3 = cxF3StreamReader.ReadFromStream(xmlStream);

        var (target, substrate, real) = ExtractSamplesFromRequest(cxf3, progress);

        var request = new ColibriRequest(cxf3, target, substrate, real);

        return request;
    }

    private Tuple<Standard, Substrate, Standard> ExtractSamplesFromRequest(CxF cxf3, IProgress<ProgressInformation> progress = null)
    {
        var samples = cxf3ToA15Converter.ReadSamples(cxf3, progress);

        // Only the first sample of each type is used. A type that is absent, or whose sample is
        // not of the cast type, yields null, and that null is passed into the request as it is.
        var target = samples.FirstOrDefault(s => s.GetSampleType() == SAMPLE_TYPE.Standard) as Standard;
        var substrate = samples.FirstOrDefault(s => s.GetSampleType() == SAMPLE_TYPE.SUBSTRATE) as Substrate;
        var real = samples.FirstOrDefault(s => s.GetSampleType() == SAMPLE_TYPE.Real) as Standard;

        if (substrate != null)
        {
            // The value comes from the first Substrate object's custom attribute labelled
            // Absorbency. If any step of the null-conditional chain is missing, the factor set by
            // the converter is left unchanged.
            var substrateNode = cxf3.Resources?.ObjectCollection?
                .FirstOrDefault(i => i.ObjectType == CxF3ObjectType.Substrate)?
                .PhysicalAttributes?.CustomAttributeValue?
                .FirstOrDefault(i => i.Label == "Absorbency");

            var absorbencyVal = substrateNode?.Value;

            if (absorbencyVal.HasValue)
            {
                // Absorbency is held as a fraction and the factor as a percentage, so 0.4 becomes
                // 40. This is the inverse of the division by 100 in
                // EvmeriaControlRecipeRequestCreator.
                substrate.SubstrateFactor = absorbencyVal * 100.0;
            }
        }

        return new Tuple<Standard, Substrate, Standard>(target, substrate, real);
    }
}
