using Selratia.Biz.Datasets;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.BusinessObject;

/// <summary>
/// Operations the business layer runs on any SampleDS (a SampleBO or a plain data set).
/// </summary>
public static class SampleDSExtensions
{
    /// <summary>
    /// Accepts the modified rows whose values did not really change (optionally looking at the
    /// persistent columns only), so that saving skips them. True when a real change remains.
    /// </summary>
    public static bool UnchangeChanges(this SampleDS sampleDs, bool onlyPersistentColumns = false)
    {
        return UpdatePreparation.UnchangeChanges(sampleDs, onlyPersistentColumns);
    }
}
