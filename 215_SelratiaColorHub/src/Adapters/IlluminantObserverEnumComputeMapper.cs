using System.ComponentModel;
using Selratia.ColorHub.Abstractions.Enums;
using ColorHubIlluminantObserverDtoEnum = Selratia.ColorHub.Abstractions.Enums.IlluminantObserverDtoEnum;
using ComputeIlluminantObserverEnum     = Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum;

namespace Selratia.ColorHub.Adapters;

/// <summary>
/// Provides a static mapping method for converting Color Hub <see cref="IlluminantObserverDtoEnum"/> values
/// to Compute <see cref="IlluminantObserverEnum"/> values, eliminating repetitive switch-case code in every
/// adapter that needs this conversion.
/// </summary>
public static class IlluminantObserverEnumComputeMapper
{
	/// <summary>
	/// Converts a Color Hub <see cref="IlluminantObserverDtoEnum"/> to the equivalent Compute
	/// <see cref="IlluminantObserverEnum"/> value.
	/// </summary>
	/// <param name="dtoEnum">The Color Hub enum value to convert.</param>
	/// <returns>The corresponding Compute enum value.</returns>
	/// <exception cref="InvalidEnumArgumentException">
	/// Thrown when <paramref name="dtoEnum"/> does not have a corresponding Compute enum value.
	/// </exception>
	public static ComputeIlluminantObserverEnum ToComputeEnum(ColorHubIlluminantObserverDtoEnum dtoEnum) =>
		dtoEnum switch
		{
			ColorHubIlluminantObserverDtoEnum.Unknown       => ComputeIlluminantObserverEnum.Unknown,
			ColorHubIlluminantObserverDtoEnum.A_2deg        => ComputeIlluminantObserverEnum.A_2deg,
			ColorHubIlluminantObserverDtoEnum.C_2deg        => ComputeIlluminantObserverEnum.C_2deg,
			ColorHubIlluminantObserverDtoEnum.D50_2deg      => ComputeIlluminantObserverEnum.D50_2deg,
			ColorHubIlluminantObserverDtoEnum.D55_2deg      => ComputeIlluminantObserverEnum.D55_2deg,
			ColorHubIlluminantObserverDtoEnum.D65_2deg      => ComputeIlluminantObserverEnum.D65_2deg,
			ColorHubIlluminantObserverDtoEnum.D75_2deg      => ComputeIlluminantObserverEnum.D75_2deg,
			ColorHubIlluminantObserverDtoEnum.E_2deg        => ComputeIlluminantObserverEnum.E_2deg,
			ColorHubIlluminantObserverDtoEnum.F1_2deg       => ComputeIlluminantObserverEnum.F1_2deg,
			ColorHubIlluminantObserverDtoEnum.F2_2deg       => ComputeIlluminantObserverEnum.F2_2deg,
			ColorHubIlluminantObserverDtoEnum.F3_2deg       => ComputeIlluminantObserverEnum.F3_2deg,
			ColorHubIlluminantObserverDtoEnum.F4_2deg       => ComputeIlluminantObserverEnum.F4_2deg,
			ColorHubIlluminantObserverDtoEnum.F5_2deg       => ComputeIlluminantObserverEnum.F5_2deg,
			ColorHubIlluminantObserverDtoEnum.F6_2deg       => ComputeIlluminantObserverEnum.F6_2deg,
			ColorHubIlluminantObserverDtoEnum.F7_2deg       => ComputeIlluminantObserverEnum.F7_2deg,
			ColorHubIlluminantObserverDtoEnum.F8_2deg       => ComputeIlluminantObserverEnum.F8_2deg,
			ColorHubIlluminantObserverDtoEnum.F9_2deg       => ComputeIlluminantObserverEnum.F9_2deg,
			ColorHubIlluminantObserverDtoEnum.F10_2deg      => ComputeIlluminantObserverEnum.F10_2deg,
			ColorHubIlluminantObserverDtoEnum.F11_2deg      => ComputeIlluminantObserverEnum.F11_2deg,
			ColorHubIlluminantObserverDtoEnum.F12_2deg      => ComputeIlluminantObserverEnum.F12_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_B1_2deg   => ComputeIlluminantObserverEnum.LED_B1_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_B2_2deg   => ComputeIlluminantObserverEnum.LED_B2_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_B3_2deg   => ComputeIlluminantObserverEnum.LED_B3_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_B4_2deg   => ComputeIlluminantObserverEnum.LED_B4_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_B5_2deg   => ComputeIlluminantObserverEnum.LED_B5_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_BH2_2deg  => ComputeIlluminantObserverEnum.LED_BH2_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_P1_2deg   => ComputeIlluminantObserverEnum.LED_P1_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_P2_2deg   => ComputeIlluminantObserverEnum.LED_P2_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_P3_2deg   => ComputeIlluminantObserverEnum.LED_P3_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_P4_2deg   => ComputeIlluminantObserverEnum.LED_P4_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_P5_2deg   => ComputeIlluminantObserverEnum.LED_P5_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_RGB1_2deg => ComputeIlluminantObserverEnum.LED_RGB1_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_RGB2_2deg => ComputeIlluminantObserverEnum.LED_RGB2_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_V1_2deg   => ComputeIlluminantObserverEnum.LED_V1_2deg,
			ColorHubIlluminantObserverDtoEnum.LED_V2_2deg   => ComputeIlluminantObserverEnum.LED_V2_2deg,
			ColorHubIlluminantObserverDtoEnum.A_10deg       => ComputeIlluminantObserverEnum.A_10deg,
			ColorHubIlluminantObserverDtoEnum.C_10deg       => ComputeIlluminantObserverEnum.C_10deg,
			ColorHubIlluminantObserverDtoEnum.D50_10deg     => ComputeIlluminantObserverEnum.D50_10deg,
			ColorHubIlluminantObserverDtoEnum.D55_10deg     => ComputeIlluminantObserverEnum.D55_10deg,
			ColorHubIlluminantObserverDtoEnum.D65_10deg     => ComputeIlluminantObserverEnum.D65_10deg,
			ColorHubIlluminantObserverDtoEnum.D75_10deg     => ComputeIlluminantObserverEnum.D75_10deg,
			ColorHubIlluminantObserverDtoEnum.E_10deg       => ComputeIlluminantObserverEnum.E_10deg,
			ColorHubIlluminantObserverDtoEnum.F1_10deg      => ComputeIlluminantObserverEnum.F1_10deg,
			ColorHubIlluminantObserverDtoEnum.F2_10deg      => ComputeIlluminantObserverEnum.F2_10deg,
			_ => throw new InvalidEnumArgumentException()
		};

	/// <summary>
	/// Converts a Compute <see cref="IlluminantObserverEnum"/> to the equivalent Color Hub
	/// <see cref="IlluminantObserverDtoEnum"/> value.
	/// </summary>
	/// <param name="computeEnum">The Compute enum value to convert.</param>
	/// <returns>The corresponding Color Hub DTO enum value.</returns>
	/// <exception cref="InvalidEnumArgumentException">
	/// Thrown when <paramref name="computeEnum"/> does not have a corresponding Color Hub DTO enum value.
	/// </exception>
	public static ColorHubIlluminantObserverDtoEnum ToDtoEnum(ComputeIlluminantObserverEnum computeEnum) =>
		computeEnum switch
		{
			ComputeIlluminantObserverEnum.Unknown       => ColorHubIlluminantObserverDtoEnum.Unknown,
			ComputeIlluminantObserverEnum.A_2deg        => ColorHubIlluminantObserverDtoEnum.A_2deg,
			ComputeIlluminantObserverEnum.C_2deg        => ColorHubIlluminantObserverDtoEnum.C_2deg,
			ComputeIlluminantObserverEnum.D50_2deg      => ColorHubIlluminantObserverDtoEnum.D50_2deg,
			ComputeIlluminantObserverEnum.D55_2deg      => ColorHubIlluminantObserverDtoEnum.D55_2deg,
			ComputeIlluminantObserverEnum.D65_2deg      => ColorHubIlluminantObserverDtoEnum.D65_2deg,
			ComputeIlluminantObserverEnum.D75_2deg      => ColorHubIlluminantObserverDtoEnum.D75_2deg,
			ComputeIlluminantObserverEnum.E_2deg        => ColorHubIlluminantObserverDtoEnum.E_2deg,
			ComputeIlluminantObserverEnum.F1_2deg       => ColorHubIlluminantObserverDtoEnum.F1_2deg,
			ComputeIlluminantObserverEnum.F2_2deg       => ColorHubIlluminantObserverDtoEnum.F2_2deg,
			ComputeIlluminantObserverEnum.F3_2deg       => ColorHubIlluminantObserverDtoEnum.F3_2deg,
			ComputeIlluminantObserverEnum.F4_2deg       => ColorHubIlluminantObserverDtoEnum.F4_2deg,
			ComputeIlluminantObserverEnum.F5_2deg       => ColorHubIlluminantObserverDtoEnum.F5_2deg,
			ComputeIlluminantObserverEnum.F6_2deg       => ColorHubIlluminantObserverDtoEnum.F6_2deg,
			ComputeIlluminantObserverEnum.F7_2deg       => ColorHubIlluminantObserverDtoEnum.F7_2deg,
			ComputeIlluminantObserverEnum.F8_2deg       => ColorHubIlluminantObserverDtoEnum.F8_2deg,
			ComputeIlluminantObserverEnum.F9_2deg       => ColorHubIlluminantObserverDtoEnum.F9_2deg,
			ComputeIlluminantObserverEnum.F10_2deg      => ColorHubIlluminantObserverDtoEnum.F10_2deg,
			ComputeIlluminantObserverEnum.F11_2deg      => ColorHubIlluminantObserverDtoEnum.F11_2deg,
			ComputeIlluminantObserverEnum.F12_2deg      => ColorHubIlluminantObserverDtoEnum.F12_2deg,
			ComputeIlluminantObserverEnum.LED_B1_2deg   => ColorHubIlluminantObserverDtoEnum.LED_B1_2deg,
			ComputeIlluminantObserverEnum.LED_B2_2deg   => ColorHubIlluminantObserverDtoEnum.LED_B2_2deg,
			ComputeIlluminantObserverEnum.LED_B3_2deg   => ColorHubIlluminantObserverDtoEnum.LED_B3_2deg,
			ComputeIlluminantObserverEnum.LED_B4_2deg   => ColorHubIlluminantObserverDtoEnum.LED_B4_2deg,
			ComputeIlluminantObserverEnum.LED_B5_2deg   => ColorHubIlluminantObserverDtoEnum.LED_B5_2deg,
			ComputeIlluminantObserverEnum.LED_BH2_2deg  => ColorHubIlluminantObserverDtoEnum.LED_BH2_2deg,
			ComputeIlluminantObserverEnum.LED_P1_2deg   => ColorHubIlluminantObserverDtoEnum.LED_P1_2deg,
			ComputeIlluminantObserverEnum.LED_P2_2deg   => ColorHubIlluminantObserverDtoEnum.LED_P2_2deg,
			ComputeIlluminantObserverEnum.LED_P3_2deg   => ColorHubIlluminantObserverDtoEnum.LED_P3_2deg,
			ComputeIlluminantObserverEnum.LED_P4_2deg   => ColorHubIlluminantObserverDtoEnum.LED_P4_2deg,
			ComputeIlluminantObserverEnum.LED_P5_2deg   => ColorHubIlluminantObserverDtoEnum.LED_P5_2deg,
			ComputeIlluminantObserverEnum.LED_RGB1_2deg => ColorHubIlluminantObserverDtoEnum.LED_RGB1_2deg,
			ComputeIlluminantObserverEnum.LED_RGB2_2deg => ColorHubIlluminantObserverDtoEnum.LED_RGB2_2deg,
			ComputeIlluminantObserverEnum.LED_V1_2deg   => ColorHubIlluminantObserverDtoEnum.LED_V1_2deg,
			ComputeIlluminantObserverEnum.LED_V2_2deg   => ColorHubIlluminantObserverDtoEnum.LED_V2_2deg,
			ComputeIlluminantObserverEnum.A_10deg       => ColorHubIlluminantObserverDtoEnum.A_10deg,
			ComputeIlluminantObserverEnum.C_10deg       => ColorHubIlluminantObserverDtoEnum.C_10deg,
			ComputeIlluminantObserverEnum.D50_10deg     => ColorHubIlluminantObserverDtoEnum.D50_10deg,
			ComputeIlluminantObserverEnum.D55_10deg     => ColorHubIlluminantObserverDtoEnum.D55_10deg,
			ComputeIlluminantObserverEnum.D65_10deg     => ColorHubIlluminantObserverDtoEnum.D65_10deg,
			ComputeIlluminantObserverEnum.D75_10deg     => ColorHubIlluminantObserverDtoEnum.D75_10deg,
			ComputeIlluminantObserverEnum.E_10deg       => ColorHubIlluminantObserverDtoEnum.E_10deg,
			ComputeIlluminantObserverEnum.F1_10deg      => ColorHubIlluminantObserverDtoEnum.F1_10deg,
			ComputeIlluminantObserverEnum.F2_10deg      => ColorHubIlluminantObserverDtoEnum.F2_10deg,
			_ => throw new InvalidEnumArgumentException()
		};
}
