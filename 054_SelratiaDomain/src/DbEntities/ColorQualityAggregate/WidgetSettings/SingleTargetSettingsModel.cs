/*
 * Holds the display switches of a single-target widget. Each switch is a property whose setter
 * goes through NotifyingObject's SetValue and which carries a short ModelPropertyAttribute alias.
 * It also holds the evaluation condition filter and the obsolete condition id. Most switches start
 * as true. The nullable temperature and tolerance switches start as false, and the nullable filter
 * display name switch starts as true. SetAllSettings finds switches by reflection and only touches
 * properties of the exact type bool, so the four bool? switches are never changed by it.
 * BlobVersion is initialized with the literal 2 rather than ConstBlobVersion, so a version bump
 * has to change both.
 */
using System;
using System.Linq;
using System.Reflection;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

[UseBlobMigrator( typeof(SingleTargetSettingsModelBlobMigrator), ConstBlobVersion )]
public class SingleTargetSettingsModel : NotifyingObject, ISingleTargetSettingsModel
{
	public const int ConstBlobVersion = 2;

	#region Implementation of IWidgetSettings

	private bool showName = true;
	[ModelPropertyAttribute( PropertyAlias = "ShNa" )]
	public bool ShowName
	{
		get => showName;
		set => SetValue( ref showName, value );
	}

	/// <summary>
	/// The field is named id but backs ShowId; it starts as true like the other plain switches.
	/// </summary>
	private bool id = true;
	[ModelPropertyAttribute( PropertyAlias = "ShId" )]
	public bool ShowId
	{
		get => id;
		set => SetValue( ref id, value );
	}

	private bool showModificationDate = true;
	[ModelPropertyAttribute( PropertyAlias = "ShMoDa" )]
	public bool ShowModificationDate
	{
		get => showModificationDate;
		set => SetValue( ref showModificationDate, value );
	}

	private bool showCreationDate = true;
	[ModelPropertyAttribute( PropertyAlias = "ShCrDa" )]
	public bool ShowCreationDate
	{
		get => showCreationDate;
		set => SetValue( ref showCreationDate, value );
	}

	private bool showStatus = true;
	[ModelPropertyAttribute( PropertyAlias = "ShSt" )]
	public bool ShowStatus
	{
		get => showStatus;
		set => SetValue( ref showStatus, value );
	}

	private bool showUser = true;
	[ModelPropertyAttribute( PropertyAlias = "ShUs" )]
	public bool ShowUser
	{
		get => showUser;
		set => SetValue( ref showUser, value );
	}

	private bool showGeometry = true;
	[ModelPropertyAttribute( PropertyAlias = "ShGe" )]
	public bool ShowGeometry
	{
		get => showGeometry;
		set => SetValue( ref showGeometry, value );
	}

	private bool showInstrument = true;
	[ModelPropertyAttribute( PropertyAlias = "ShIn" )]
	public bool ShowInstrument
	{
		get => showInstrument;
		set => SetValue( ref showInstrument, value );
	}

	private bool showSerial = true;
	[ModelPropertyAttribute( PropertyAlias = "ShSe" )]
	public bool ShowSerial
	{
		get => showSerial;
		set => SetValue( ref showSerial, value );
	}

	private bool showAperture = true;
	[ModelPropertyAttribute( PropertyAlias = "ShAp" )]
	public bool ShowAperture
	{
		get => showAperture;
		set => SetValue( ref showAperture, value );
	}

	private bool showSpecular = true;
	[ModelPropertyAttribute( PropertyAlias = "ShSp" )]
	public bool ShowSpecular
	{
		get => showSpecular;
		set => SetValue( ref showSpecular, value );
	}

	private bool showResolution = true;
	[ModelPropertyAttribute( PropertyAlias = "ShRe" )]
	public bool ShowResolution
	{
		get => showResolution;
		set => SetValue( ref showResolution, value );
	}

	private bool showLabCh = true;
	[ModelPropertyAttribute( PropertyAlias = "ShLaCh" )]
	public bool ShowLabCh
	{
		get => showLabCh;
		set => SetValue( ref showLabCh, value );
	}

	private bool showIlluminantObserverDisplay = true;
	[ModelPropertyAttribute( PropertyAlias = "ShIlObDi" )]
	public bool ShowIlluminantObserverDisplay
	{
		get => showIlluminantObserverDisplay;
		set => SetValue( ref showIlluminantObserverDisplay, value );
	}

	private bool showContrast = true;
	[ModelPropertyAttribute( PropertyAlias = "ShCo" )]
	public bool ShowContrast
	{
		get => showContrast;
		set => SetValue( ref showContrast, value );
	}

	private bool showOpacity = true;
	[ModelPropertyAttribute( PropertyAlias = "ShOp" )]
	public bool ShowOpacity
	{
		get => showOpacity;
		set => SetValue( ref showOpacity, value );
	}

	/// <summary>
	/// Nullable, unlike the plain switches, which keeps it out of SetAllSettings; it starts as
	/// false.
	/// </summary>
	private bool? showSurfaceTemperature = false;
	[ModelPropertyAttribute( PropertyAlias = "ShSuTe" )]
	public bool? ShowSurfaceTemperature
	{
		get => showSurfaceTemperature;
		set => SetValue( ref showSurfaceTemperature, value );
	}

	private bool? showAmbientTemperature = false;
	[ModelPropertyAttribute( PropertyAlias = "ShAmTe" )]
	public bool? ShowAmbientTemperature
	{
		get => showAmbientTemperature;
		set => SetValue( ref showAmbientTemperature, value );
	}

	/// <summary>
	/// The only nullable switch that starts as true.
	/// </summary>
	private bool? showFilterDisplayName = true;
	[ModelPropertyAttribute( PropertyAlias = "ShFi" )]
	public bool? ShowFilterDisplayName
	{
		get => showFilterDisplayName;
		set => SetValue( ref showFilterDisplayName, value );
	}

	private Guid selectedConditionOid = Guid.Empty;

	/// <summary>
	/// Obsolete - please use 'EvaluationConditionFilter' instead.
	/// </summary>
	[Obsolete( "Please use 'EvaluationConditionFilter' instead." )]
	[ModelPropertyAttribute( PropertyAlias = "SeCo" )]
	public Guid SelectedConditionOid
	{
		get => selectedConditionOid;
		set => SetValue( ref selectedConditionOid, value );
	}

	/// <summary>
	/// Stays null until the getter below creates it on first read.
	/// </summary>
	private EvaluationConditionFilterSettings evaluationConditionFilter;

	[ModelPropertyAttribute( PropertyAlias = "EvCoFi" )]
	public EvaluationConditionFilterSettings EvaluationConditionFilter
	{
		// The first read stores a new empty filter in the field directly, so SetCondition and
		// callers always get a non-null instance.
		get => evaluationConditionFilter ?? ( evaluationConditionFilter = new EvaluationConditionFilterSettings() );
		set => SetValue( ref evaluationConditionFilter, value );
	}

	public void SetCondition(IEvaluationCondition evaluationCondition)
	{
		ArgumentNullException.ThrowIfNull( evaluationCondition );

		// Passes the condition to the existing filter's TakeOverEvaluations rather than replacing
		// the filter object.
		EvaluationConditionFilter.TakeOverEvaluations( evaluationCondition );
	}

	/// <summary>
	/// Nullable and starting as false, so it is also left alone by SetAllSettings.
	/// </summary>
	private bool? showTolerances = false;

	[ModelPropertyAttribute( PropertyAlias = "ShTo" )]
	public bool? ShowTolerances
	{
		get => showTolerances;
		set => SetValue( ref showTolerances, value );
	}

	/// <summary>
	/// Empty, so a new instance keeps the field initializer values.
	/// </summary>
	public void InitializeDefaults()
	{
	}

	/// <summary>
	/// Sets every public instance bool property to state through its setter, so each write goes
	/// through SetValue like a normal assignment.
	/// </summary>
	public void SetAllSettings(bool state)
	{
		// The match is PropertyType == typeof(bool), which excludes bool?. For example,
		// SetAllSettings(false) turns off the sixteen plain switches declared here, while
		// ShowSurfaceTemperature, ShowAmbientTemperature, ShowFilterDisplayName and ShowTolerances
		// keep their values.
		foreach( var property in typeof( SingleTargetSettingsModel ).GetProperties( BindingFlags.Public | BindingFlags.Instance ).Where( p => p.PropertyType == typeof( bool ) ) )
		{
			property.SetValue( this, state );
		}
	}

	#endregion

	/// <summary>
	/// Written as the literal 2; it equals ConstBlobVersion only while that constant is 2.
	/// </summary>
	[ModelPropertyAttribute( PropertyAlias = "_BlVe" )]
	public int BlobVersion { get; } = 2;
}
