/*
 * Pairs a job sequence Oid with a flag telling whether its measurement assignment may be edited.
 * JobSequenceModel creates one on each read.
 */
using System;
using ObriLin.Core.Notification;

namespace Selratia.Ui.ColorQualityEditor.Models;

public class EditMeasurementAssignmentModel : NotifyingObject
{
	public Guid Oid
	{
		get { return oid; }
		set { SetValue(ref oid, value); }
	}

	public Boolean HasEditPermission
	{
		get { return hasEditPermission; }
		set { SetValue(ref hasEditPermission, value); }
	}

	private Guid oid;
	private Boolean hasEditPermission;
}
