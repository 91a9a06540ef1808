namespace Selratia.Domain.Abstractions.Interfaces;

public interface IJobLimitValue {
    double Value { get; set; }
    double StepPercentage { get; set; }
    double ScoringParameter { get; set; }
    // Should be private set but Breeze does not allow that ATM.
    // ReSharper disable once PropertyCanBeMadeInitOnly.Global
    int Index { get; set; }
}
