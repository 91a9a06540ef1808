/*
 * Combines the two jetness values of the same context, Mc and My, into a single dM value through
 * the injected calculator. Both source attributes are watched, so a change to either one
 * recomputes dM. AttrJetnessVerbalDmUndertoneAssessment builds its verbal assessment on this
 * result.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Jetness;

public class AttrJetnessDm : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{

    private readonly IJetnessDmCalculator _jetnessDmCalculator;
    private AttrJetnessMc attrJetnessMc;
    private AttrJetnessMy attrJetnessMy;
  

    public AttrJetnessDm(IJetnessDmCalculator jetnessDmCalculator)
    {
        _jetnessDmCalculator = jetnessDmCalculator;
    }
   
    #region  ---core---
    protected override void InitDependencies()
    {
        attrJetnessMc = Context.GetOrCreateAttribute<AttrJetnessMc>();
        WatchDependencyChanges(attrJetnessMc);

        attrJetnessMy = Context.GetOrCreateAttribute<AttrJetnessMy>();
        WatchDependencyChanges(attrJetnessMy);
    }
    
    protected override AttrResultCompoundDouble CalculateValue()
    {
        // The inner values are read directly, so both source attributes must already hold a
        // result. Mc is passed to JetnessDm first and My second.
        var jetnessMC = attrJetnessMc.Value.Value;
        var jetnessMy = attrJetnessMy.Value.Value;
        
        var jetnessDm = _jetnessDmCalculator.JetnessDm(jetnessMC, jetnessMy);
        return CalcDoubleResultCompound(jetnessDm);
    }
    #endregion
}
