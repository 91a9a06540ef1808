namespace Selratia.Domain.DbEntities.JobAggregate;

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Framework.SequentialGuids;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

/// <summary>
/// Links a standard with one measurement attempt of a result template, identified by its Oid and
/// Sequence together, and keeps the design, result and passed state the template had when
/// feasibility was evaluated.
/// </summary>
public class Feasibility : ModelBase, ICloneableDetailEntity, IDeletable
{
    /// <summary>
    /// Foreign key and primary key in one item referring to the referenced standard which is used for feasibility evaluation.
    /// </summary>
    [ModelProperty(PropertyAlias = "SaOi")]
    public Guid StandardOid
    {
        get => standardOid;
        set => SetValuePersistent(ref standardOid, value, nameof(StandardOid));
    }

    /// <summary>
    /// Foreign key and primary key in one item referring to the referenced result template from which measuring attempt shall be used for feasibility evaluation.
    /// This is the Oid of the result for which the measurement attempt shall be set as design-measurement set
    /// </summary>
    [ModelProperty(PropertyAlias = "ReTeOi")]
    public Guid ResultTemplateOid
    {
        get => resultTemplateOid;
        set => SetValuePersistent(ref resultTemplateOid, value, nameof(ResultTemplateOid));
    }

    /// <summary>
    /// Foreign key and primary key in one item referring to the referenced result template's measurement attempt sequence which shall be used for feasibility evaluation.
    /// This defines the Sequence value in the property design measurement set.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReTeSe")]
    public int ResultTemplateSequence
    {
        get => resultTemplateSequence;
        set => SetValuePersistent(ref resultTemplateSequence, value, nameof(ResultTemplateSequence));
    }

    /// <summary>
    /// Foreign key referring to the designOid which was set to the result template at the time of the evaluation of the feasibility
    /// </summary>
    [ModelProperty(PropertyAlias = "DeOi")]
    public Guid? DesignOid
    {
        get => designOid;
        set => SetValuePersistent(ref designOid, value, nameof(DesignOid));
    }

    /// <summary>
    /// Creation date.
    /// </summary>
    [ModelProperty(PropertyAlias = "CrDa")]
    public DateTime CreationDate
    {
        get => this.creationDate;
        set => SetValuePersistent(ref this.creationDate, value, nameof(CreationDate));
    }

    /// <summary>
    /// The creator user name.
    /// </summary>
    [ModelProperty(PropertyAlias = "Cr")]
    public string Creator
    {
        get => this.creator;
        set => SetValuePersistent(ref this.creator, value, nameof(Creator));
    }

    /// <summary>
    /// Last modification date.
    /// </summary>
    [ModelProperty(PropertyAlias = "MoDa")]
    public DateTime ModificationDate
    {
        get => this.modificationDate;
        set => SetValuePersistent(ref this.modificationDate, value, nameof(ModificationDate));
    }

    /// <summary>
    /// The last modified / modificator user name.
    /// </summary>
    [ModelProperty(PropertyAlias = "Mo")]
    public string Modifier
    {
        get => this.modifier;
        set => SetValuePersistent(ref this.modifier, value, nameof(Modifier));
    }

    /// <summary>
    /// Foreign key referring to the resultOid which was set to the result template at the time of the evaluation of the feasibility
    /// This is the Oid of the result for which the measurement attempt shall be set as design-measurement set
    /// </summary>
    [ModelProperty(PropertyAlias = "ReOi")]
    public Guid? ResultOid
    {
        get => this.resultOid;
        set => SetValuePersistent(ref this.resultOid, value, nameof(ResultOid));
    }

    /// <summary>
    /// Foreign key referring to the resultsSequence which was set to the result template at the time of the evaluation of the feasibility
    /// This defines the Sequence value in the property design measurement set.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReSe")]
    public int? ResultSequence
    {
        get => this.resultSequence;
        set => SetValuePersistent(ref this.resultSequence, value, nameof(ResultSequence));
    }

    /// <summary>
    /// Foreign key referring to the passed state which was set to the result template at the time of the evaluation of the feasibility, cast <see cref="PassedEnum"/>> at appropriate place in code to this simple type.
    /// </summary>
    [ModelProperty(PropertyAlias = "Pa")]
    public int? Passed
    {
        get => passed;
        set => SetValuePersistent(ref this.passed, value, nameof(Passed));
    }

    /// <summary>
    /// Navigation to referenced design object of This foreign key (not guaranteed to be filled!). 
    /// </summary>
    [ReverseNavigationProperty(PropertyAlias = "De")]
    public virtual Design Design
    {
        get => this.design;
        set => SetValue(ref this.design, value, nameof(Design));
    }

    /// <summary>
    /// Navigation to referenced result object of This foreign key (not guaranteed to be filled!).
    /// </summary>
    [ReverseNavigationProperty(PropertyAlias = "Re")]
    public virtual Result Result
    {
        get => this.result;
        set => SetValue(ref this.result, value, nameof(Result));
    }

    /// <summary>
    /// Navigation to referenced result template object of this foreign key (not guaranteed to be filled!).
    /// </summary>
    [ReverseNavigationProperty(PropertyAlias = "ReTe")]
    public virtual Result ResultTemplate
    {
        get => this.resultTemplate;
        set => SetValue(ref this.resultTemplate, value, nameof(ResultTemplate));
    }

    /// <summary>
    /// Navigation to referenced breakdown object of this foreign key (not guaranteed to be filled!).
    /// </summary>
    [ReverseNavigationProperty(PropertyAlias = "Br")]
    public virtual Breakdown Breakdown
    {
        get => this.breakdown;
        set => SetValue(ref this.breakdown, value, nameof(Breakdown));
    }

    /// <summary>
    /// Set new runtime guid for all primary keys / foreign keys that are Guid. InterfaceName? (see<see cref="PatchesChartAccess.EnsureOidsAreUsed"/>)
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        // Only this Oid and the Breakdown are renewed. StandardOid, ResultTemplateOid, DesignOid
        // and ResultOid keep pointing at the original entities.
        Oid = SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }

        // trigger cloning of related entities Breakdown
        Breakdown?.CreateNewGuids(setTrackingStateAdded);

        //ChildEntities nicht vorhanden
        //ChildEntityLists nicht vorhanden
        //DetailLists nicht vorhanden
        //DatabaseIgnoredLists nicht vorhanden
        //RelatedEntityLists nicht vorhanden
        //Trackings nicht vorhanden
    }

    /// <summary>
    /// Eliminate all foreign keys that are Guid. Name (see <see cref="PatchesChartAccess.EnsureOidsAreNotUsed"/>)
    /// </summary>
    public void UncoupleItemsForExport()
    {
        // trigger uncoupling of related entities Breakdown
        Breakdown?.UncoupleItemsForExport();
    }

    /// <summary>
    /// Mark item for database deletion. Name (see <see cref="ColorQualityAccess.SetDeletedSetToTrackingStateDeletedRecursive"/>)
    /// </summary>
    public void SetTrackingStateToDeleted()
    {
        // Marks only this entity; Breakdown and the navigation targets are not marked deleted.
        TrackingState = TrackingState.Deleted;
    }

    private Guid standardOid;
    private Guid resultTemplateOid;
    private int resultTemplateSequence;
    private Guid? designOid;
    private DateTime creationDate;
    private string creator;
    private DateTime modificationDate;
    private string modifier;
    private Guid? resultOid;
    private int? resultSequence;
    private int? passed;
    private Design design;
    private Result result;
    private Result resultTemplate;
    private Breakdown breakdown;
}
