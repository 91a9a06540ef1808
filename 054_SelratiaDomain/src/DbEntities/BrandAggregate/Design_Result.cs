/*
 * Links a Design to a Result used as a template, storing the template's Oid and Sequence alongside
 * the two navigation references.
 */
#region

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tracking;

#endregion

namespace Selratia.Domain.DbEntities.BrandAggregate;

public class Design_Result : ModelBase, ICloneableDetailEntity
{
    private Guid designOid;

    private Guid resultTemplateOid;

    /// <summary>
    /// A copy of the template's Sequence taken by SetResultTemplate, not read live from Result.
    /// </summary>
    private int resultTemplateSequence;

    [ModelPropertyAttribute(PropertyAlias = "DeOi")]
    public Guid DesignOid
    {
        get => designOid;
        set => SetValuePersistent(ref designOid, value);
    }

    [ModelPropertyAttribute(PropertyAlias = "ReTeOi")]
    public Guid ResultTemplateOid
    {
        get => resultTemplateOid;
        set => SetValuePersistent(ref resultTemplateOid, value);
    }

    [ModelPropertyAttribute(PropertyAlias = "ReTeSe")]
    public int ResultTemplateSequence
    {
        get => resultTemplateSequence;
        set => SetValuePersistent(ref resultTemplateSequence, value);
    }

    #region Navigational Properties

    private Design design;

    [ReverseNavigationPropertyAttribute(PropertyAlias = "De")]
    public virtual Design Design
    {
        get => design;
        set => SetValue(ref design, value);
    }

    private Result result;

    [ReverseNavigationPropertyAttribute(PropertyAlias = "Re")]
    public virtual Result Result
    {
        get => result;
        set => SetValue(ref result, value);
    }

    #endregion

    public void SetDesign(Design newDesign)
    {
        Design = newDesign;
        if (newDesign != null)
        {
            DesignOid = newDesign.Oid;
        }
    }

    /// <summary>
    /// Oid and Sequence are copied together when the template is non-null; with null, Result is
    /// cleared but both copied values stay. Example: a template with Sequence 3 gives
    /// ResultTemplateSequence 3, and later changes to the template's Sequence are not seen until
    /// this is called again.
    /// </summary>
    public void SetResultTemplate(Result newResultTemplate)
    {
        Result = newResultTemplate;
        if (newResultTemplate != null)
        {
            ResultTemplateOid = newResultTemplate.Oid;
            ResultTemplateSequence = newResultTemplate.Sequence;
        }
    }

    /// <summary>
    /// Only the link's Oid is renewed. Design.CreateNewGuids does not visit Design_Result entries,
    /// so DesignOid is not repointed by it.
    /// </summary>
    public void CreateNewGuids(bool setTrackingStateAdded)
    {
        Oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
        if (setTrackingStateAdded)
        {
            TrackingState = TrackingState.Added;
        }
    }

    public void UncoupleItemsForExport()
    {
        //nothing to do here
    }
}
