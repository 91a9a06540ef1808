/*
 * One entry within a result: its user and date, dependent standard, optional physical sample,
 * active flag, memo, category, sort order, colorant set and parameter datasets. Pass state and
 * limit attributes are computed against a limit and a slot, or against a coordinate calculation
 * condition. The colour difference used is handed back through an out parameter, and one overload
 * adds a multi-angle sequence and display data.
 */
using System;
using System.Collections.Generic;

using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.Biz.Interfaces
{
	public interface IResultSequence: ICustomPropertyContainer	
	{
        IUser User { get; }
        DateTime Date { get; }

        IPassed GetPassed(ILimit limit, ISlot slot);
		IPassed GetPassed(ISlot slot);

		IEnumerator<ILimit> LimitEnum { get; }
		ILimitAttribute[] GetLimitAttributes(out IColorDifferenceLegacy colorDifference, ILimit limit, ISlot slot);
        ILimitAttribute[] GetLimitAttributes(out IColorDifferenceLegacy colorDifference, ILimit limit, ISlot slot, int multiAngleSequence, IQCDisplayData qcDisplayData);
		ILimitAttribute[] GetLimitAttributes(ICoordCalcCondition coordCalcCondition, ISlot slot);
		IColorDifferenceLegacy GetColorDifference(ILimit limit);
		IColorDifferenceLegacy GetColorDifference(ICoordCalcCondition coordCalcCondition);


		IDependentStandard DependentStandard { get;}
	
		bool HasPhysicalSample { get;}
		ISample PhysicalSample { get;}
		/// <summary>
		/// Besides the plain PhysicalSample getter, GetPhysicalSample takes an adHocCreate flag,
		/// and SetPhysicalSample takes a deleteOldSample flag along with the new sample.
		/// </summary>
		void SetPhysicalSample(ISample physicalSample, bool deleteOldSample);
        ISample GetPhysicalSample(bool adHocCreate);
	
		ResultDS.ResultRow ResultRow { get; }
		int Sequence { get; }

		/// <summary>
		/// TargetSample is typed as a dependent standard, while PredictedSample is an ISample.
		/// </summary>
		IDependentStandard TargetSample { get; }
		ISample PredictedSample { get; }

		IResult  Result { get; }
		IResultSequence Swapped { get; }

		bool IsActive { get; }
		void SetActive(bool on, bool doSave);

		string Memo { get; set; }
		string Category { get; set; }

		int SortOrder { get; set; }

		IColorantSet ColorantSet { get; }

        CalculationParametersDS CalculationParameters { get; }
        FormulationParametersDS FormulationParameters { get; }
        CombinatoricsParametersDS CombinatoricsParameters { get; }
        ExpertSystemParametersDS ExpertSystemParameters { get; }
        string Name { get; set; }
        ISample GetFulltoneSample();
	}
}
