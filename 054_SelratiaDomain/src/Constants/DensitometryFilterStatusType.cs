/*
 * Maps string identifiers to densitometry filter standards through shared instances that register
 * in Dictionary on construction.
 */
using System.Collections.Generic;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Domain.Constants;

public class DensitometryFilterStatusType
{
	static readonly Dictionary<string, DensitometryFilterStatusType> Dictionary = new();

	public static readonly DensitometryFilterStatusType StatusT = new(nameof(StatusT), DensitometryFilterStandardEnum.T);

	public static readonly DensitometryFilterStatusType StatusE = new(nameof(StatusE), DensitometryFilterStandardEnum.E);

	public static readonly DensitometryFilterStatusType StatusI = new(nameof(StatusI), DensitometryFilterStandardEnum.I);

	/// <summary>
	/// Its identifier is "DIN", not the field name, unlike the three status instances.
	/// </summary>
	public static readonly DensitometryFilterStatusType Din = new("DIN", DensitometryFilterStandardEnum.DIN);

	DensitometryFilterStatusType(string id, DensitometryFilterStandardEnum type)
	{
		Id = id;
		Type = type;
		Dictionary.Add(id, this);
	}

	public string Id { get; }

	public DensitometryFilterStandardEnum Type { get; }

	/// <summary>
	/// Null becomes the empty string so the lookup does not throw. Unknown or differently cased
	/// identifiers, such as "din", return null.
	/// </summary>
	public static DensitometryFilterStatusType FromIdOrDefault(string id) { return Dictionary.GetValueOrDefault(id ?? ""); }
}
