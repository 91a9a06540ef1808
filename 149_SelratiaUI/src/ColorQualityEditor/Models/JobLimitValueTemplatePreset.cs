/*
 * Holds an immutable named preset of limit value template items, plus an index. Only DisplayName
 * is sent to the UI.
 */
using System;
using Selratia.Domain.Abstractions;
using System.Collections.Generic;
using Selratia.Ui.GlobalSettings.Models;

namespace Selratia.Ui.ColorQualityEditor.Models;

public class JobLimitValueTemplatePreset
{
	public JobLimitValueTemplatePreset(String displayName, int passedIndex, params JobLimitValueTemplateItem[] templateItems)
	{
		DisplayName = displayName;
		PassedIndex = passedIndex;
		// Copies the params array into a new list, so a call with no items gives an empty list.
		TemplateItems = new List<JobLimitValueTemplateItem>(templateItems);
	}

	public String DisplayName { get; }

	[DoNotSerializeToUi] public Int32 PassedIndex { get; }

	[DoNotSerializeToUi] public List<JobLimitValueTemplateItem> TemplateItems { get; }
}
