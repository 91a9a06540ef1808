/*
 * Converts the job's setup downtime into a cost using the per-hour rate from the attribute's
 * parameters, and returns null when no downtime is known.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrCostOfJobSetupDowntime : AttrWithParameters<double?, ParametersCostOfSetupDowntime>, IJobEvalAttr
{
    private AttrJobSetupDowntime? attrJobSetupDowntime;

    protected override void InitDependencies ()
    {
        this.attrJobSetupDowntime = Context.GetOrCreateAttribute<AttrJobSetupDowntime> ();

        WatchDependencyChanges ( this.attrJobSetupDowntime );
    }

    protected override double? CalculateValue ()
    {
        var timeSpan = attrJobSetupDowntime!.Value;
        if ( timeSpan == null )
            return null;

        var para = GetParameter ();
        // A downtime of 1 h 30 min has TotalHours 1.5, so at a CostPerHour of 40 the cost is 60.
        return timeSpan.Value.TotalHours * para.CostPerHour;
    }
}
