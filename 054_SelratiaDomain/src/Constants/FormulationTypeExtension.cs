namespace Selratia.Domain.Constants;

/// <summary>
/// Classifies formulation types; the volume based ones (those with the volume flag in
/// <see cref="FormulationTypeSafe"/>: Volume and Shots) keep the coating's volume constant.
/// </summary>
public static class FormulationTypeExtension
{
	public static bool IsVolumeConstantCoating(this FORMULATION_TYPE formulationType)
	{
		return FormulationTypeSafe.FromEnumOrDefault(formulationType).IsVolumeCase;
	}
}
