using System;

namespace TelbeTro.Tuples;

/// <summary>
/// Status values as read from the instrument; this type has no serializer.
/// </summary>
public class M3ApInstrumentStatus(
	DateTime lastCalibration,
	int flashCounter,
	int flashCountSinceBatteryReplacement,
	int currentProductSetupNumber,
	int numberOfRecordsInDatalog)
{
	/// <summary>
	/// Sensor calibration time and date. This is reported in UTC time on -SP sensors.
	/// </summary>
	public DateTime LastCalibrationInUtc { get; } = lastCalibration;

	public int FlashCounter { get; } = flashCounter;

	public int FlashCountSinceBatteryReplacement { get; } = flashCountSinceBatteryReplacement;

	public int CurrentProductSetupNumber { get; } = currentProductSetupNumber;

	public int NumberOfRecordsInDatalog { get; } = numberOfRecordsInDatalog;
}
