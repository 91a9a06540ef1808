/*
 * Models a substrate as a root sample with an optional technology and substrate factor, both
 * written through SetValuePersistent. TechnologyType is not stored but marked Transient and
 * derived from Technology. The standards collection is a reverse navigation. It and the absorbency
 * definitions are created empty on first access.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Domain.DbEntities.SampleAggregate;

public class Substrate : AbstractSample, IRoot, IPreviewSubstrate
{
    [ModelProperty(PropertyAlias = "Te")]
    public SAMPLE_TECHNOLOGY? Technology
    { 
        get => technology;
        set => SetValuePersistent(ref technology, value);
    }

    [Transient(PropertyAlias = "TeTy")]
    public SampleTechnologyType TechnologyType => SampleTechnologyType.FromEnumOrDefault(Technology);

    [ModelProperty(PropertyAlias = "SuFa")]
    public double? SubstrateFactor
    {
        get => substrateFactor;
        set => SetValuePersistent(ref substrateFactor, value);
    }

    [ReverseNavigationProperty(PropertyAlias = "Stds")]
    public virtual ManualTrackingCollection<Sample> Standards => standards ??= [];

    [ModelProperty(PropertyAlias = "ThDe")]
    public virtual ManualTrackingCollection<AbsorbencyDefinition> AbsorbencyDefinitions => absorbencyDefinitions ??= [];
    
    private SAMPLE_TECHNOLOGY? technology;
    private double? substrateFactor;

    private ManualTrackingCollection<Sample>? standards;
    private ManualTrackingCollection<AbsorbencyDefinition>? absorbencyDefinitions;
}
