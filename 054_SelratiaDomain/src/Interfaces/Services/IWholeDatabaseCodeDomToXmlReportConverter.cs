using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface IWholeDatabaseCodeDomToXmlReportConverter
{
    /// <summary>
    /// Converts all report settings based on code dom to xml string without compilation.
    /// The conversion effects the whole DB including inactive users, inactive groups and in active related objects.
    /// Note that the caller is responsible to save the changes on the DB.
    /// </summary>
    /// <param name="ct"></param>
    /// <returns></returns>
    Task ConvertAllReportSettingsOnDatabaseAsync(CancellationToken ct);
}
