/*
 * Represents one job sequence as a change-notifying entity keyed by its Oid. The plain properties
 * store their data through SetValue. ClassificationModel, DeleteModel and
 * EditMeasurementAssignmentModel are instead computed on every read, each into a new small model
 * that carries the Oid and one permission flag. The delete permission is looked up from the user
 * state created through the injected object factory on each read of DeleteModel.
 */
using System;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using Selratia.Framework.DependencyInjection;
using ObriLin.Core.Notification;

namespace Selratia.Ui.ColorQualityEditor.Models;

public class JobSequenceModel : AdvancedNotifyingObject, IEntity<Guid>, IHasReadableOid<Guid>
{
	private readonly IObjectFactory objectFactory;
	
	public Guid Oid
	{
		get { return oid; }
		set { SetValue(ref oid, value); }
	}

	public int Sequence
	{
		get { return sequence; }
		set { SetValue(ref sequence, value); }
	}

	public string Name
	{
		get { return name; }
		set { SetValue(ref name, value); }
	}

	public string? Memo
	{
		get { return memo; }
		set { SetValue(ref memo, value); }
	}
	
	public JobSequenceClassification Classification
	{
		get { return classification; }
		set { SetValue(ref classification, value); }
	}

	public ILimitValueTemplate LimitValueTemplate
	{
		get { return limitValueTemplate;  }
		set { SetValue(ref limitValueTemplate, value); }
	}

	public int NumberOfMeasurements
	{
		get { return numberOfMeasurements; }
		set { SetValue(ref numberOfMeasurements, value); }
	}

	public DateTime ModificationDate
	{
		get { return modificationDate; }
		set { SetValue(ref modificationDate, value); }
	}

	/// <summary>
	/// Copies the enable/disable permission into HasEditPermission. The result is a new object per
	/// read, so setting values on it does not change this model.
	/// </summary>
	public ClassificationModel ClassificationModel
	{
		get
		{
			return new ClassificationModel
							 {
								Oid = oid,
								Classification = classification,
								HasEditPermission = hasEnableDisablePermission
							 };
		}
	}


	/// <summary>
	/// Creates an IUserState on every read and asks its principal for the delete-sequence
	/// permission, so the flag is evaluated at each read rather than stored.
	/// </summary>
	public DeleteModel DeleteModel
	{
		get
		{
			return new DeleteModel()
							 {
								Oid = oid,
								HasDeletePermission = objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorQualityDeleteSequence)
							 };
		}
	}

	/// <summary>
	/// Editing is allowed only when the sequence is editable and not classified as Calibration. For
	/// example, a Calibration sequence with IsSequenceEditable true still yields false.
	/// </summary>
	public EditMeasurementAssignmentModel EditMeasurementAssignmentModel
	{
		get
		{
			return new EditMeasurementAssignmentModel()
			{
				Oid = oid,
				HasEditPermission = classification != JobSequenceClassification.Calibration && IsSequenceEditable
			};
		}
	}

	public Boolean HasEnableDisablePermission
	{
		get { return hasEnableDisablePermission; }
		set { SetValue(ref hasEnableDisablePermission, value); }
	}

	private Guid oid;
	private int sequence;
	private string name;
	private string memo;
	private JobSequenceClassification classification;
	private ILimitValueTemplate limitValueTemplate;
	private int numberOfMeasurements;
	private DateTime modificationDate;
	private Boolean hasEnableDisablePermission;
	private Boolean isSequenceEditable;

	/// <summary>
	/// The factory is used only by DeleteModel, which needs it to be non-null when that property is
	/// read.
	/// </summary>
	public JobSequenceModel( IObjectFactory objectFactory )
	{
		this.objectFactory = objectFactory;
	}
	
	public bool IsSequenceEditable
	{
		get => isSequenceEditable;
		set => SetValue( ref isSequenceEditable, value );
	}
}
