/*
 * Defines three database provider kinds as shared instances identified by an integer code. The
 * codes do not follow declaration order: SqlServer has 2 and SqlServerCe has 3.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Constants;

public class DbProviderType
{
	private const int LocalDbCode = 1;
	private const int SqlServerCeCode = 3;
	private const int SqlServerCode = 2;

	public static readonly DbProviderType LocalDb = new(LocalDbCode);
	public static readonly DbProviderType SqlServer = new(SqlServerCode);
	public static readonly DbProviderType SqlServerCe = new(SqlServerCeCode);

	DbProviderType(int code) { Code = code; }

	[ModelProperty(PropertyAlias = "Co")]
	public int Code { get; private set; }
}
