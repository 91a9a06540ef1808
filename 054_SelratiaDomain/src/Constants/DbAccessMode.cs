/*
 * Represents the two data access modes, local and online, as shared instances keyed by their
 * access-mode string. Lookup by key, detection from a data-source string, value equality on
 * AccessMode and custom serialization all treat that key as the identity. A deserialized object
 * therefore matches the registered instance it names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Selratia.Domain.Abstractions;
using Selratia.Localization.Abstractions;
using JetBrains.Annotations;

namespace Selratia.Domain.Constants;

[Serializable]
public class DbAccessMode : ISerializable, IEquatable<DbAccessMode>
{
	private const string AccessModePropertyName = "AccessMode";

	private static readonly Dictionary<string, DbAccessMode> Dictionary = new();

	/// <summary>
	/// The display strings are read from LiteralsResx once, when the type initializes, not on each
	/// access.
	/// </summary>
	public static readonly DbAccessMode LocalDataAccess = new("local", LiteralsResx.Local, LiteralsResx.ServerUri);

	public static readonly DbAccessMode WebApiDataAccess = new("online", LiteralsResx.Online, LiteralsResx.WebAccessUrl);

	private DbAccessMode([NotNull] string accessMode, string displayName, string uriDisplayName)
	{
		AccessMode = accessMode;
		DisplayName = displayName;
		UriDisplayName = uriDisplayName;

		Dictionary.Add(accessMode, this);
	}

	[ModelProperty(PropertyAlias = "AccessMode")]
	public string AccessMode { get; }

	[ModelProperty(PropertyAlias = "DisplayName")]
	public string DisplayName { get; }

	[ModelProperty(PropertyAlias = "UriDisplayName")]
	public string UriDisplayName { get; }

	public override string ToString() { return AccessMode; }

	/// <summary>
	/// Keys are matched case-sensitively, so only "local" and "online" resolve and any other string
	/// gives null. A null key throws from TryGetValue.
	/// </summary>
	public static DbAccessMode TryGetFromString(string accessMode)
	{
		var succeeded = Dictionary.TryGetValue(accessMode, out var result);

		return succeeded ? result : null;
	}

	public static IReadOnlyCollection<DbAccessMode> AllAccessModes => Dictionary.Values;

	public static DbAccessMode GetDbAccessMode(string dataSource)
	{
		if (!string.IsNullOrWhiteSpace(dataSource) && dataSource.StartsWith(@"http"))
			return WebApiDataAccess;

		return LocalDataAccess;
	}

	#region Serialization

	/// <summary>
	/// Only the stored access mode is read from the stream. The display strings are copied from the
	/// registered instance for that key, so they come from the current process rather than from the
	/// stream.
	/// </summary>
	public DbAccessMode(SerializationInfo info, StreamingContext context)
	{
		var loaded = TryGetFromString(info.GetString(AccessModePropertyName));
		AccessMode = loaded.AccessMode;
		DisplayName = loaded.DisplayName;
		UriDisplayName = loaded.UriDisplayName;
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue(AccessModePropertyName, AccessMode);
		info.AddValue(nameof(DisplayName), DisplayName);
		info.AddValue(nameof(UriDisplayName), UriDisplayName);
	}

	public override bool Equals(object obj)
	{
		if (obj is not DbAccessMode other)
			return false;

		return AccessMode == other.AccessMode;
	}

	public bool Equals(DbAccessMode dbAccessMode)
	{
		if (dbAccessMode is null)
			return false;

		return AccessMode == dbAccessMode.AccessMode;
	}

	/// <summary>
	/// This should never be called, because we should only have a unique instance of this class, referenced everywhere
	/// </summary>
	public override int GetHashCode()
	{
		return 1;
	}

	public static bool operator ==(DbAccessMode a, DbAccessMode b)
	{
		if (ReferenceEquals(a, b))
			return true;

		if (a is null || b is null)
			return false;

		return a.AccessMode == b.AccessMode;
	}

	public static bool operator !=(DbAccessMode a, DbAccessMode b) { return !(a == b); }

	#endregion Serialization
}
