/*
 * Supplies fixed status defaults for offline use. The constructor sets the default illuminant and
 * observer from the D65 ten-degree pair, and initialization completes at once with true. The
 * remaining settings are plain properties that hold whatever callers assign.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Tuples;

namespace Selratia.Biz.StatusBizServices;

public class OfflineStatus : IColibriStatusPoco
{
	public OfflineStatus()
	{
		var tmp = StdIlluminantObserver.D65TenDegree;
		DefaultStdIlluminant = tmp.Illuminant;
		DefaultIlluminant = tmp.Illuminant;
		DefaultStdObserver = tmp.Observer;
		// DefaultObserver is cast from the same pair's observer value, so both observer properties
		// start from one source.
		DefaultObserver = (OBSERVER)tmp.Observer.Observer;
	}

	public Task<bool> AssureInitializationAsync(CancellationToken cancellationToken = default)
	{
		// Nothing is loaded, so there is no awaiting and the token is never read.
		return Task.FromResult(true);
	}

	public OBSERVER DefaultObserver { get; set; }
	public StdObserver DefaultStdObserver { get; set; }
	public string DefaultIlluminant { get; set; }
	public StdIlluminant DefaultStdIlluminant { get; set; }

	public string[] ActiveIlluminants { get; set; }
	public string[] AllIlluminants { get; }

	public double[]? UserDefinedLight1 { get; set; }
	public double[]? UserDefinedLight2 { get; set; }
	public uint DefaultSyncMaxBatchSize { get; }
	public StdIlluminantObserver[] DbFavouredStdIllObs { get; set; }

	public bool UseExtendedDetailsView { get; set; }

	/// <summary>
	/// Reads the application's current version info on each access; this object holds no value of
	/// its own for it.
	/// </summary>
	public DboSchemaVersionInfo DbVersion => DatabaseVersionConstants.CurrentAppVersionInfo;

	public CxF3ExportSettings? CxF3ExportSettings { get; set; }

	public bool ChangeLogEnabled { get; set; }
	public IngredientUserGroupVisibility DefaultIngredientUserGroupVisibility { get; set; }
}
