/*
 * Turns the jetness dM value of the same context into a localized verbal statement about its
 * undertone. CalculateValue reads AttrJetnessDm, asks the injected assessment service for an enum
 * classification, and maps that enum to a display string. The mapping is public and static, so it
 * can be used without an attribute instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.Levels;
using Selratia.Localization.Abstractions;

using JetnessVerbalDmUndertoneAssessmentEnum =
    Selratia.Compute.Abstractions.Enums.JetnessVerbalDmUndertoneAssessmentEnum;


namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Jetness;

public class AttrJetnessVerbalDmUndertoneAssessment : AttributeCore<string>, IJobMeasEvalAttr
{

    private readonly IJetnessVerbalDmUndertoneAssessment _jetnessVerbalDmUndertoneAssessment;
    private AttrJetnessDm attrJetnessDm;

    public AttrJetnessVerbalDmUndertoneAssessment(IJetnessVerbalDmUndertoneAssessment jetnessVerbalDmUndertoneAssessment)
    {
        _jetnessVerbalDmUndertoneAssessment = jetnessVerbalDmUndertoneAssessment;
    }

    #region  ---core---

    protected override void InitDependencies()
    {
        attrJetnessDm = Context.GetOrCreateAttribute<AttrJetnessDm>();
        WatchDependencyChanges(attrJetnessDm);
    }
    
    protected override string CalculateValue()
    {
        // The dM value is read directly, so AttrJetnessDm must already have a result.
        var jetnessDm = attrJetnessDm.Value.Value;

        var verbalAssessment = _jetnessVerbalDmUndertoneAssessment.UndertoneAssessment(jetnessDm);

        return UndertoneAssessment(verbalAssessment);
    }

    #endregion
    
    public static string UndertoneAssessment(JetnessVerbalDmUndertoneAssessmentEnum jetnessVerbalDmUndertoneAssessmentEnum)
    {
        // Undefined maps to an empty string, and the yellow and blue undertones map to localized
        // resource strings. Any other enum value throws ArgumentOutOfRangeException, so a new enum
        // member needs its own case here.
        return jetnessVerbalDmUndertoneAssessmentEnum switch
        {
            JetnessVerbalDmUndertoneAssessmentEnum.Undefined => "",
            JetnessVerbalDmUndertoneAssessmentEnum.YellowUndertone => LiteralsResx.YELLOW_UNDERTONE,
            JetnessVerbalDmUndertoneAssessmentEnum.BlueUndertone => LiteralsResx.BLUE_UNDERTONE,
            _ => throw new ArgumentOutOfRangeException(nameof(jetnessVerbalDmUndertoneAssessmentEnum),
                jetnessVerbalDmUndertoneAssessmentEnum, null)
        };
    }
}
