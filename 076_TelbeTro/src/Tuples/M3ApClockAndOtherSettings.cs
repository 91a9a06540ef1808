/*
 * Builds the settings message as a fixed 13-character hex string: three one-character flags, an
 * eight-digit time reference, then two more flags, in the order ToString enqueues them.
 */
using TelbeTro.Services;
using System;
using System.Collections.Generic;

namespace TelbeTro.Tuples;

public class M3ApClockAndOtherSettings(
	bool beep,
	bool doubleBeep,
	bool resetFlashCounter,
	DateTime? timeReference,
	bool resetProductSetups,
	bool clearCatalog)
{
	public bool Beep { get; } = beep;
	public bool DoubleBeep { get; } = doubleBeep;
	public bool ResetFlashCounter { get; } = resetFlashCounter;

	public DateTime? TimeReference { get; } = timeReference;

	public bool ResetProductSetups { get; } = resetProductSetups;

	public bool ClearCatalog { get; } = clearCatalog;

	public override string ToString()
	{
		var queue = new Queue<string>();
		queue.Enqueue(M3ApCommandParser.FromBool(Beep));
		queue.Enqueue(M3ApCommandParser.FromBool(DoubleBeep));
		queue.Enqueue(M3ApCommandParser.FromBool(ResetFlashCounter));
		// A null TimeReference is sent as "FFFFFFFF"; otherwise the low 32 bits of its Ticks are
		// sent.
		queue.Enqueue(TimeReference != null ? M3ApCommandParser.FromDateTime((DateTime)TimeReference) : "FFFFFFFF");
		queue.Enqueue(M3ApCommandParser.FromBool(ResetProductSetups));
		queue.Enqueue(M3ApCommandParser.FromBool(ClearCatalog));

		return string.Concat(queue);
	}
}
