/*
 * Holds one datalog record and, through ToString, encodes it into the hex text format of
 * M3ApCommandParser. Fields are written in a fixed order with no separators: length-prefixed
 * names, two-digit codes and counts, a flag, the measurement time, zero bytes, then the float
 * arrays and four single floats. The arrays carry no element counts, so a decoder must know each
 * length in advance.
 */
using TelbeTro.Services;
using System;
using System.Collections.Generic;

namespace TelbeTro.Tuples;

public class M3ApDatalogRecord(
	string setupName,
	string sampleId,
	byte setupNumber,
	M3ApStandardType standardType,
	M3ApDisplayType displayType,
	byte averageCount,
	byte sequenceNumber,
	bool isStandard,
	DateTime measurementDateTime,
	M3ApIllumObs illumObs,
	M3ApColorScale colorScale,
	M3ApColorIndex colorIndex,
	float[] spectralData,
	float[] colorScaleValues,
	float[] diffScaleValues,
	float[] scaleUpperTolerance,
	float[] scaleLowerTolerance,
	float colorIndexValue,
	float diffIndexValue,
	float indexUpperTolerance,
	float indexLowerTolerance)
{
	public string SetupName { get; } = setupName;

	public string SampleId { get; } = sampleId;

	public byte SetupNumber { get; } = setupNumber;

	public M3ApStandardType StandardType { get; } = standardType;

	public M3ApDisplayType DisplayType { get; } = displayType;

	public byte AverageCount { get; } = averageCount;

	public byte SequenceNumber { get; } = sequenceNumber;

	public bool IsStandard { get; } = isStandard;

	public DateTime MeasurementDateTime { get; } = measurementDateTime;

	public M3ApIllumObs IllumObs { get; } = illumObs;

	public M3ApColorScale ColorScale { get; } = colorScale;

	public M3ApColorIndex ColorIndex { get; } = colorIndex;

	[Obsolete("Reserved field")]
	public M3ApColorScale? DefColorScale { get; set; }

	[Obsolete("Reserved field")]
	public M3ApColorIndex? DefColorIndex { get; set; }

	public float[] SpectralData { get; } = spectralData;

	public float[] ColorScaleValues { get; } = colorScaleValues;

	public float[] DiffScaleValues { get; } = diffScaleValues;

	public float[] ScaleUpperTolerance { get; } = scaleUpperTolerance;

	public float[] ScaleLowerTolerance { get; } = scaleLowerTolerance;

	public float ColorIndexValue { get; } = colorIndexValue;

	public float DiffIndexValue { get; } = diffIndexValue;

	public float IndexUpperTolerance { get; } = indexUpperTolerance;

	public float IndexLowerTolerance { get; } = indexLowerTolerance;

	public override string ToString()
	{
		var queue = new Queue<string>();
		// An empty name writes no characters, not even a length prefix; a name over 255 characters
		// throws.
		queue.Enqueue(M3ApCommandParser.FromString(SetupName));
		queue.Enqueue(M3ApCommandParser.FromString(SampleId));
		// Each byte field is two hex digits; StandardType and DisplayType contribute their Code
		// value.
		queue.Enqueue(M3ApCommandParser.FromByte(SetupNumber));
		queue.Enqueue(M3ApCommandParser.FromByte(StandardType.Code));
		queue.Enqueue(M3ApCommandParser.FromByte(DisplayType.Code));
		queue.Enqueue(M3ApCommandParser.FromByte(AverageCount));
		queue.Enqueue(M3ApCommandParser.FromByte(SequenceNumber));
		// One character, '1' or '0'.
		queue.Enqueue(M3ApCommandParser.FromBool(IsStandard));
		// Eight hex digits holding the low 32 bits of MeasurementDateTime.Ticks.
		queue.Enqueue(M3ApCommandParser.FromDateTime(MeasurementDateTime));
		queue.Enqueue(M3ApCommandParser.FromByte(IllumObs.Code));
		// Custom illuminant, observer, aperture not part of the MSEZ datalog
		queue.Enqueue(M3ApCommandParser.FromByte(0));
		queue.Enqueue(M3ApCommandParser.FromByte(ColorScale.Code));
		queue.Enqueue(M3ApCommandParser.FromByte(ColorIndex.Code));
		// Defined color scale and index not part of the MSEZ datalog
		queue.Enqueue(M3ApCommandParser.FromByte(0));
		queue.Enqueue(M3ApCommandParser.FromByte(0));
		// Each array element becomes eight hex digits, so a 31-element spectrum adds 248
		// characters.
		queue.Enqueue(M3ApCommandParser.FromSingleItems(SpectralData));
		queue.Enqueue(M3ApCommandParser.FromSingleItems(ColorScaleValues));
		queue.Enqueue(M3ApCommandParser.FromSingleItems(DiffScaleValues));
		queue.Enqueue(M3ApCommandParser.FromSingleItems(ScaleUpperTolerance));
		queue.Enqueue(M3ApCommandParser.FromSingleItems(ScaleLowerTolerance));
		// The four scalar floats follow as eight digits each, 32 characters in all.
		queue.Enqueue(M3ApCommandParser.FromSingleItem(ColorIndexValue));
		queue.Enqueue(M3ApCommandParser.FromSingleItem(DiffIndexValue));
		queue.Enqueue(M3ApCommandParser.FromSingleItem(IndexUpperTolerance));
		queue.Enqueue(M3ApCommandParser.FromSingleItem(IndexLowerTolerance));

		return string.Concat(queue);
	}
}
