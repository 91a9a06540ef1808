/*
 * Wraps a database schema name with value equality on its text, where an empty or null name stands
 * for the default "dbo".
 */
using System;

namespace Selratia.Domain.Constants;

public sealed class DbSchema : IEquatable<DbSchema>
{
	private readonly string schema;

	public static readonly DbSchema DefaultSchema = new("dbo");

	private DbSchema(string schema) { this.schema = schema; }

	public override string ToString()
	{
		return string.IsNullOrEmpty(schema) ? DefaultSchema.schema : schema;
	}

	/// <summary>
	/// Returns a new instance on each call, so compare instances with == or Equals, not by
	/// reference.
	/// </summary>
	public static DbSchema Create(string dbSchema) => new(dbSchema);

	public override bool Equals(object obj)
	{
		if (obj is not DbSchema other)
			return false;

		return this == other;
	}

	public bool Equals(DbSchema dbSchema)
	{
		if (dbSchema is null)
			return false;

		return this == dbSchema;
	}

	public override int GetHashCode()
	{
		return 1;
	}

	public static bool operator ==(DbSchema a, DbSchema b)
	{
		if (ReferenceEquals(a, b))
			return true;

		if (a is null || b is null)
			return false;

		// Compares the ToString results ordinally. Create("") therefore equals DefaultSchema, but
		// "DBO" does not.
		return a.ToString() == b.ToString();
	}

	public static bool operator !=(DbSchema a, DbSchema b) { return !(a == b); }
}
