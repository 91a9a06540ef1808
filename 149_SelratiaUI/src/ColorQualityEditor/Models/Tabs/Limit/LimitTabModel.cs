/*
 * Change-notifying model for one limit tab. Index and Title are fixed by the constructor through
 * private setters, while Active starts false and may be set from outside.
 */
using System;
using ObriLin.Core.Notification;

namespace Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit;

public class LimitTabModel: AdvancedNotifyingObject
{
	public LimitTabModel(Int32 index, String title)
	{
		Index = index;
		Title = title;
		active = false;
	}

	public Int32 Index
	{
	  get { return index; }
		private set { SetValue(ref index, value); }
  }

	public String Title
	{
		get { return title; }
		private set { SetValue(ref title, value); }
  }

	public Boolean Active
	{
		get { return active; }
    set { SetValue(ref active, value); }
  }

	private Int32 index;
	private String title;
	private Boolean active;
}
