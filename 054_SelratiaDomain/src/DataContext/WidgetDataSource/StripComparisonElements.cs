/*
 * Holds labels for target, sample and condition, plus an element list that is created on first
 * access and then reused.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class StripComparisonElements
{
	private List<StripComparisonElement> elements;

	public String TargetLabel;
	public String SampleLabel;
	public String ConditionLabel;

	public List<StripComparisonElement> Elements => elements ?? (elements = new List<StripComparisonElement>());
}
