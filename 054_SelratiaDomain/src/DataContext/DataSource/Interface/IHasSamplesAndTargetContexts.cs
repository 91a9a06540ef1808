using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    // we are dealing with a job context (not a sample)
    // the attribute context will then find attributes for every sample & target in this job context
    // (and assure thay will be cleaned up on context dispose (otherwise we will flood the memory with names))
    // because this is our main attribute context - AttributeContext will be the samplecontext, hence it is readonly!
    // I did not want to introduce another name
    public interface IHasSamplesAndTargetContexts : IHasSamplesAndTargetContextsBase
    {
        /// <summary>
        /// Returns one tuple for the condition; the sequential variant returns a list.
        /// </summary>
        MeasurementsTargetTuple GetMeasurementsTargetTuples(JobCondition condition);
        MeasurementsTargetTuple GetMeasurementsTargetTuplesForAllConditions();
    }

    // only job instances use samples and attributes thus this is the base class for the IHasJobCalculationAttributes
    public interface IHasSamplesAndTargetContextsBase : INotifyPropertyChanged, Attributes.AttributeContextImplementation.IHasJobSettings,
        IHasJobConditions, IHasDefaultJobCondition, IHasConditionNameAndOidListAndDefaultConditionOid, IHasJobType,
        IHasCustomPropertyContainer, IHasSelectedJobSequenceChangedEvent, IHasIsTemplate, IHasJobVisibilitySettings, System.IDisposable
    {
        /// <summary>
        /// Looks up a nameable element of the job by identifier.
        /// </summary>
        INameable GetElement(System.Guid oid);
    }


    /// <summary>
    /// Like the non-sequential context but with one tuple per sequence.
    /// </summary>
    public interface IHasSamplesAndTargetContextsSequential : IHasSamplesAndTargetContextsBase
          
    {
        IList<MeasurementsTargetTuple> GetMeasurementsTargetTuples(JobCondition condition);
        IList<MeasurementsTargetTuple> GetMeasurementsTargetTuplesForAllConditions();
    }
}
