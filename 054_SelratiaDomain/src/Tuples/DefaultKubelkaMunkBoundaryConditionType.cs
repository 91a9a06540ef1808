/*
 * Pairs an optional sample kind with a display name for choice lists. CreateOptions builds a new
 * list on every call: first a null-kind undefined entry, then opaque, transparent ink and
 * transmission, each named after its boundary condition type.
 */
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Tuples;

public class DefaultKubelkaMunkBoundaryConditionType(SeSampleKind? seSampleKind, string displayName)
{
	public SeSampleKind? Kind { get; } = seSampleKind;

	public string DisplayName { get; } = displayName;

	public static List<DefaultKubelkaMunkBoundaryConditionType> CreateOptions()
	{
		return new()
		{
			new (null, LiteralsResx.UNDEFINED),
			new (SeSampleKind.Opaque, KubelkaMunkBoundaryConditionType.Opaque.DisplayName),
			new (SeSampleKind.TransparentInk, KubelkaMunkBoundaryConditionType.TransparentInk.DisplayName),
			new (SeSampleKind.Transmission, KubelkaMunkBoundaryConditionType.Transmission.DisplayName)
		};
	}
}
