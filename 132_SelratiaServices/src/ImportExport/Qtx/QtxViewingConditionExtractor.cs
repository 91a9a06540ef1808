/*
 * Pulls measurement conditions out of free text by case-sensitive substring matches. Every output
 * starts as null and stays null when the text is blank or no marker is found. Each condition is
 * looked up independently, and within a lookup the first matching marker wins, so the order of the
 * tests decides ambiguous text.
 */
namespace Selratia.Services.ImportExport.Qtx;

using System;
using Selratia.Spectrometer.Abstractions.Constants;

public static class QtxViewingConditionExtractor {
	public static void Extract(
		String text,
		out SpectrumType? spectrumType,
		out String aperture,
		out SpecularType? specularType,
		out GeometryType? geometryType,
		out FilterType? filterType,
		out FilterCutoffType? filterCutoffType) {
		spectrumType = null;
		aperture = null;
		specularType = null;
		geometryType = null;
		filterType = null;
		filterCutoffType = null;

		if (String.IsNullOrWhiteSpace(text)) return;

		spectrumType = TryGetSpectrumType(text);
		aperture = TryGetAperture(text);
		specularType = TryGetSpecularType(text);
		geometryType = TryGetGeometry(text);
		filterType = TryGetFilterType(text);
		filterCutoffType = TryGetFilterCutoffType(text);
	}

	private static SpectrumType? TryGetSpectrumType(String text) {
		// Text containing both markers is treated as reflectance.
		if (text.Contains("%R")) return SpectrumType.Reflectance;
		else if (text.Contains("%T")) return SpectrumType.Transmission;

		return null;
	}

	private static String TryGetAperture(String text) {
		// Longer names are tested first because shorter ones are substrings of them: "XLAV"
		// contains "LAV" and "USAV" contains "SAV", so "XLAV" yields "XLAV", not "LAV".
		if (text.Contains("XLAV")) return "XLAV";
		if (text.Contains("USAV")) return "USAV";
		if (text.Contains("MAV")) return "MAV";
		if (text.Contains("SAV")) return "SAV";
		if (text.Contains("LAV")) return "LAV";

		return null;
	}

	private static GeometryType? TryGetGeometry(String text) {
		if (text.Contains("d/8")) return GeometryType.GEOMETRY_D8;
		if (text.Contains("45/0")) return GeometryType.GEOMETRY_45_0;

		return null;
	}

	private static SpecularType? TryGetSpecularType(String text) {
		if (text.Contains("SCI")) return SpecularType.SPIN;
		if (text.Contains("SCE")) return SpecularType.SPEX;

		return null;
	}

	private static FilterType? TryGetFilterType(String text) {
		// The cutoff markers and the Exc and Cal markers map to M2, and Inc maps to M0. Text with
		// both kinds gets M2.
		if (text.Contains("UV 400") || text.Contains("UV 420") || text.Contains("UV 460")
			|| text.Contains("UV Exc") || text.Contains("UV Cal")) {
			return FilterType.M2;
		} else if (text.Contains("UV Inc")) {
			return FilterType.M0;
		}

		return null;
	}

	private static FilterCutoffType? TryGetFilterCutoffType(String text) {
		// Only the three numbered cutoffs set a value, so "UV Exc" gives filter M2 with no cutoff.
		if (text.Contains("UV 400")) return FilterCutoffType.Cutoff400;
		else if (text.Contains("UV 420")) return FilterCutoffType.Cutoff420;
		else if (text.Contains("UV 460")) return FilterCutoffType.Cutoff460;

		return null;
	}
}
