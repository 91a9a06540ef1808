/*
 * Computes DIN99 LabCh from the CIE coordinates in AttrCieCoordinatesDto and two weighting factors
 * read through the inherited GetParameter. AttrL99, AttrA99, AttrB99, AttrC99 and AttrH99 each
 * read one component of this single value.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.DIN99;

public class AttrLabCh99 : AttrWithParameters<LabChDto, ParametersDinE99> , IJobMeasEvalAttr
{
    private IColibriLogger log;
    private IDin99CoordinateCalculator din99CoordinateCalculator;
    private AttrCieCoordinatesDto attrCieCoordinatesDto = null!;

    public AttrLabCh99(IColibriLogger log, IDin99CoordinateCalculator din99CoordinateCalculator)
    {
        this.log = log;
        this.din99CoordinateCalculator = din99CoordinateCalculator;
    }
    
    protected override void InitDependencies()
    {
        attrCieCoordinatesDto = Context.GetOrCreateAttribute<AttrCieCoordinatesDto>();
        WatchDependencyChanges(attrCieCoordinatesDto);
    }

    protected override LabChDto CalculateValue()
    {
        // If no parameter object is available, both factors below fall back to NaN.
        var parameters = GetParameter();

        // cie may be null here and is passed on to the calculator unchecked.
        var cie = attrCieCoordinatesDto?.Value;

        // Log warning if parameters are NaN
        var kCh99 = parameters?.Din99ParameterKch ?? double.NaN;
        var kE99 = parameters?.Din99ParameterKe ?? double.NaN;
        
        // The warning fires when either factor is NaN, whether the parameter object is missing or
        // the property itself holds NaN. The calculation is not skipped, so the calculator still
        // receives the NaN values.
        if (double.IsNaN(kCh99) || double.IsNaN(kE99))
        {
            log.WarnFormat("AttrLabCh99: Parameters NaN: kCh99={0}, kE99={1}", kCh99, kE99);
        }
        
        return din99CoordinateCalculator.Din99LabChFromCieLabCh(cie, kCh99, kE99);
    }

}
