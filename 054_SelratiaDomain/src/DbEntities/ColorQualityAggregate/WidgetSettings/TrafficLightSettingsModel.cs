/*
 * Holds one traffic-light widget option, the flag choosing the last sequence's passed index over
 * the whole job's, written through SetValue, plus a blob version that matches the migrator
 * registered on the class.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

/// <summary>
/// Model for the TrafficLight settings.
/// </summary>
[UseBlobMigrator(typeof(TrafficLightSettingsModelBlobMigrator), TrafficLightSettingsModel.ConstBlobVersion)]
public class TrafficLightSettingsModel : NotifyingObject, ITrafficLightSettingsModel, IWidgetSettingsModel, IHasBlobVersion
{
	/// <summary>
	/// Used both by the UseBlobMigrator attribute and by the BlobVersion initializer, so changing
	/// it moves both together.
	/// </summary>
	public const int ConstBlobVersion = 2;

	private bool showPassedIndexOfLastSequenceInsteadOfWholeJob;

	/// <inheritdoc />
	public void InitializeDefaults()
	{
		// Sets the flag back to false, the same value the field starts with.
		ShowPassedIndexOfLastSequenceInsteadOfWholeJob = false;
	}

	/// <inheritdoc />
	[ModelProperty(PropertyAlias = "ShPaFaCo")]
	public bool ShowPassedIndexOfLastSequenceInsteadOfWholeJob
	{
		get { return showPassedIndexOfLastSequenceInsteadOfWholeJob; }
		set { SetValue(ref showPassedIndexOfLastSequenceInsteadOfWholeJob, value); }
	}

	/// <summary>
	/// Has no setter, so every instance reports ConstBlobVersion.
	/// </summary>
	[ModelProperty(PropertyAlias = "_BlVe")]
	public int BlobVersion { get; } = ConstBlobVersion;
}
