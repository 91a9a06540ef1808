using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions.Interfaces;

public interface IJobLimit {
    Guid AttributeTypeOid { get; }
    ICustomAttribute CustomAttribute {get;}
    bool Active { get; }
    double UpperLimitValue { get; }
    int AboveUpperLimitIndex { get; }
    int BelowUpperLimitIndex { get; }
    double AboveUpperLimitScoringParameter { get; }
    double BelowUpperLimitScoringParameter { get; }
    IEnumerable<IJobLimitValue> GetAdditionalLimitValues();
    string AdditionalLimitValuesBlob { get; }

    /// <summary>
    /// About how outbounds are evaluated. If the values are absolute (22, 23 - limit 22 - is OK), or percentages (22, 23 - limit 22 - is BAD).
    /// </summary>
    bool IsAbsolute { get; }
  
    /// <summary>
    /// Ordering of values addresses: Statistics cannot reference system values that are defined later.
    /// (E.g. Price attribute cannot use Cost, as Cost is not evaluated before Price; Somehow, it needs to be possible to visually communicate this to the end user)
    /// </summary>
    int? SortingOrder { get; }

    void AddAdditionalLimitValue(IJobLimitValue addMeasurementLimitValue);

    /// <summary>
    /// Evaluates the given value and sets it to the best scoring that is possible.
    /// </summary>
    void EvaluateScoring(double value, out double? scoringParameter);
    /// <summary>
    /// Index is null when no limit band applies.
    /// </summary>
    void Evaluate(double value, out int? index);
    List<double> GetAllLimitValues();
    double GetUpperBorderLimitValue(int index);
    double GetLowerBorderLimitValue(int index);
}
