/*
 * Holds one data view of a product setup and encodes it with ToString as a fixed 33-character hex
 * string. The layout is a two-digit number, a flag, four three-digit codes, a two-digit shade
 * block count and two eight-digit floats.
 */
using TelbeTro.Services;
using System.Collections.Generic;

namespace TelbeTro.Tuples;

public class MiniScanEzDataView(
	byte dataViewNumber,
	bool enabled,
	M3ApDisplayType displayType,
	M3ApIllumObs illObs,
	M3ApColorScale colorScale,
	M3ApColorIndex colorIndex,
	M3ApShadeBlocks shadeBlocks,
	float cmcCommercialFactor,
	float cmcLcRatio)
{
	public byte DataViewNumber { get; } = dataViewNumber;

	public bool Enabled { get; } = enabled;

	public M3ApDisplayType DisplayType { get; } = displayType;

	public M3ApIllumObs IllObs { get; } = illObs;

	public M3ApColorScale ColorScale { get; } = colorScale;

	public M3ApColorIndex ColorIndex { get; } = colorIndex;

	public M3ApShadeBlocks ShadeBlocks { get; } = shadeBlocks;

	public float CmcCommercialFactor { get; } = cmcCommercialFactor;

	public float CmcLcRatio { get; } = cmcLcRatio;

	public override string ToString()
	{
		var queue = new Queue<string>();
		queue.Enqueue(M3ApCommandParser.FromByte(DataViewNumber));
		queue.Enqueue(M3ApCommandParser.FromBool(Enabled));
		// These codes are written as three hex digits here, keeping their low 12 bits, while
		// M3ApDatalogRecord writes the same kinds of code as two.
		queue.Enqueue(M3ApCommandParser.FromShort(DisplayType.Code));
		queue.Enqueue(M3ApCommandParser.FromShort(IllObs.Code));
		queue.Enqueue(M3ApCommandParser.FromShort(ColorScale.Code));
		queue.Enqueue(M3ApCommandParser.FromShort(ColorIndex.Code));
		queue.Enqueue(M3ApCommandParser.FromByte(ShadeBlocks.NumBlocks));
		queue.Enqueue(M3ApCommandParser.FromSingleItem(CmcCommercialFactor));
		queue.Enqueue(M3ApCommandParser.FromSingleItem(CmcLcRatio));

		return string.Concat(queue);
	}
}
