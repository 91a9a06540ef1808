/*
 * Bundles the capability interfaces needed to evaluate one job measurement into a single context
 * that raises property-change notifications. It adds the standard and sample names and whether the
 * result is on target. Limit lookup comes through the inherited ILimitProvider.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IJobMeasEvalContext :
    IAttributeContext,
    INotifyPropertyChanged,

    IHasEvaluationCondition,
    IHasFactsCondition,
    IHasSpectralData,
    IHasOverBlackSpectralData,
    ILimitProvider,
    IHasJobSettings,
    IHasJobMeas,
    IHasGloss,
    IHasSciSpectralData,
    IHasSceSpectralData
{

    string StandardName { get; }

    string SampleName { get; }

    bool IsOnTarget { get; }
}
