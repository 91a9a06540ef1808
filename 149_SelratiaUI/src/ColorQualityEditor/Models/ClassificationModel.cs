/*
 * Holds a change-notifying snapshot of one job sequence's Oid, its classification and whether it
 * may be edited. JobSequenceModel builds a new one each time its ClassificationModel property is
 * read.
 */
using ObriLin.Core.Notification;
using System;
using Selratia.Domain.Constants;

namespace Selratia.Ui.ColorQualityEditor.Models;

public class ClassificationModel : NotifyingObject
{
	public Guid Oid
	{
		get { return oid; }
		set { SetValue(ref oid, value); }
	}

	public JobSequenceClassification Classification
	{
		get { return classification; }
		set { SetValue(ref classification, value); }
	}

	public Boolean HasEditPermission
	{
		get { return hasEditPermission; }
		set { SetValue(ref hasEditPermission, value); }
	}

	private Guid oid;
	private JobSequenceClassification classification;
	private Boolean hasEditPermission;
}
