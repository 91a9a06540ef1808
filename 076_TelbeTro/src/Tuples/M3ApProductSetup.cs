/*
 * Holds a product setup and encodes it with ToString into the hex text format of
 * M3ApCommandParser. The setup fields come in fixed order, then a one-byte data view count, then
 * each data view's own encoding. Null data views are treated as an empty collection, so the count
 * is 0 and no views follow.
 */
using TelbeTro.Services;
using System.Collections.Generic;
using System.Linq;

namespace TelbeTro.Tuples;

public class M3ApProductSetup(
	int setupNumber,
	string setupName,
	M3ApStandardType standardType,
	byte averageCount,
	bool autoSearch,
	float[] spectralData,
	float[] targetXyzValues,
	float[] measuredXyzValues,
	float[] scaleUpperTolerance,
	float[] scaleLowerTolerance,
	float indexUpperTolerance,
	float indexLowerTolerance,
	IReadOnlyCollection<MiniScanEzDataView>? dataViews)
{
	public int SetupNumber { get; } = setupNumber;

	public string SetupName { get; } = setupName;

	public M3ApStandardType StandardType { get; } = standardType;

	public byte AverageCount { get; } = averageCount;

	public bool AutoSearch { get; } = autoSearch;

	public float[] SpectralData { get; } = spectralData;

	public float[] TargetXyzValues { get; } = targetXyzValues;

	public float[] MeasuredXyzValues { get; } = measuredXyzValues;

	public float[] ScaleUpperTolerance { get; } = scaleUpperTolerance;

	public float[] ScaleLowerTolerance { get; } = scaleLowerTolerance;

	public float IndexUpperTolerance { get; } = indexUpperTolerance;

	public float IndexLowerTolerance { get; } = indexLowerTolerance;

	public int NumberOfDataViews { get; } = dataViews?.Count ?? 0;

	public IReadOnlyCollection<MiniScanEzDataView> DataViews { get; } = dataViews ?? [];

	public override string ToString()
	{
		var queue = new Queue<string>();
		// SetupNumber is an int, but only its low 16 bits are written, as four hex digits.
		queue.Enqueue(M3ApCommandParser.FromInteger(SetupNumber));
		queue.Enqueue(M3ApCommandParser.FromString(SetupName));
		queue.Enqueue(M3ApCommandParser.FromByte(StandardType.Code));
		queue.Enqueue(M3ApCommandParser.FromByte(AverageCount));
		queue.Enqueue(M3ApCommandParser.FromBool(AutoSearch));
		// Float arrays have no length prefix; each element is eight hex digits.
		queue.Enqueue(M3ApCommandParser.FromSingleItems(SpectralData));
		queue.Enqueue(M3ApCommandParser.FromSingleItems(TargetXyzValues));
		queue.Enqueue(M3ApCommandParser.FromSingleItems(MeasuredXyzValues));
		queue.Enqueue(M3ApCommandParser.FromSingleItems(ScaleUpperTolerance));
		queue.Enqueue(M3ApCommandParser.FromSingleItems(ScaleLowerTolerance));
		queue.Enqueue(M3ApCommandParser.FromSingleItem(IndexUpperTolerance));
		queue.Enqueue(M3ApCommandParser.FromSingleItem(IndexLowerTolerance));
		// Each MiniScanEzDataView encodes to a fixed 33 characters, so the views after this count
		// can be split by length.
		queue.Enqueue(M3ApCommandParser.FromByte((byte)NumberOfDataViews));

		foreach (var dataView in DataViews)
		{
			queue.Enqueue(dataView.ToString());
		}

		return string.Concat(queue);
	}
}
