/*
 * Builds a read-only preview of a colour-match template Result for display. Initialize copies the
 * Result's name and dates into bindable properties. It also turns the Result's custom properties,
 * ordered by their type's sort order, into a container for the injected CustomPropertiesViewModel,
 * shown in form style. A null Result yields an empty name, null dates and an empty property list.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;
using Selratia.Ui.CustomProperties.ViewModels;
using ObriLin.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Ui.Library.ViewModels.Previews;

public class ColorMatchTemplatePreviewViewModel : ColibriViewModel
{
	private string name;

	private DateTime? creationDate;

	private DateTime? modificationDate;

	private CustomPropertiesViewModel customPropertiesViewModel;

	public string Name
	{
		get
		{
			return name;
		}
		private set
		{
			SetValue(ref name, value, "Name");
		}
	}

	public DateTime? CreationDate
	{
		get
		{
			return creationDate;
		}
		private set
		{
			SetValue(ref creationDate, value, "CreationDate");
		}
	}

	public DateTime? ModificationDate
	{
		get
		{
			return modificationDate;
		}
		private set
		{
			SetValue(ref modificationDate, value, "ModificationDate");
		}
	}

	public CustomPropertiesViewModel CustomPropertiesViewModel
	{
		get
		{
			return customPropertiesViewModel;
		}
		set
		{
			SetValue(ref customPropertiesViewModel, value, "CustomPropertiesViewModel");
		}
	}

	public ColorMatchTemplatePreviewViewModel(CustomPropertiesViewModel myCustomPropertiesViewModel)
	{
		CustomPropertiesViewModel = myCustomPropertiesViewModel;
	}

	public void Initialize(Result newColormatchTemplate)
	{
		// A null template gives an empty string rather than a null name.
		Name = newColormatchTemplate?.Name ?? "";
		CreationDate = newColormatchTemplate?.CreationDate;
		ModificationDate = newColormatchTemplate?.ModificationDate;
		// Properties are the dictionary's values; an entry whose Type is null gets a null sort
		// key, which LINQ orders before every sort-order value, and each item is then explicitly
		// cast to SearchCustomProperty.
		CustomPropertiesContainer container = new CustomPropertiesContainer
		{
			Properties = (from i in (newColormatchTemplate?.CustomProperties.Select((KeyValuePair<string, DomainCustomProperty> i) => i.Value) ?? Enumerable.Empty<DomainCustomProperty>())
				orderby i.Type?.SortOrder
				select i).Select((DomainCustomProperty i) => (SearchCustomProperty)i).ToList()
		};
		CustomPropertiesViewModel.RenderStyle = RenderStyle.FormStyle;
		CustomPropertiesViewModel.CustomPropertiesContainer = container;
	}
}
