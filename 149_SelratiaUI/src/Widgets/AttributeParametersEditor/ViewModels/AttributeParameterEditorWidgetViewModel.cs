/*
 * Builds the list of parameter editors shown in the attribute parameter widget. The static
 * constructor resolves one shared view model factory and fixes the editable parameter types to
 * ParametersDeltaE2000 and ParametersStrengthLambdaUser. Init maps each type to its attribute
 * type, reads that attribute's current Parameters from the supplied job settings and asks the
 * factory for an editor, then appends all editors in one AddRange.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.Collections;
using Selratia.Ui.Widgets.AttributeParametersEditor.App;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.ViewModels;

public class AttributeParameterEditorWidgetViewModel : RamphastosViewModel
{
	/// <summary>
	/// Shared by all instances; resolved once through the service locator when the type is first
	/// used.
	/// </summary>
	private static readonly AttributeParameterViewModelFactory AttributeParameterViewModelFactory;
	/// <summary>
	/// Order of Add calls sets the order of editors in the widget.
	/// </summary>
	private static readonly RestrictedTypeList<IAttributeParameters> EditableParameterTypes;

	static AttributeParameterEditorWidgetViewModel()
	{
		AttributeParameterViewModelFactory = ServiceLocator.ObjectFactory.Create<AttributeParameterViewModelFactory>();
		EditableParameterTypes = new RestrictedTypeList<IAttributeParameters>();
		EditableParameterTypes.Add<ParametersDeltaE2000>();
		EditableParameterTypes.Add<ParametersStrengthLambdaUser>();
	}

	/// <summary>
	/// Backing field for the observable collection of editors.
	/// </summary>
	private ImprovedObservableCollection<AttributeParametersEditorViewModel> attributeParametersEditorViewModels;

	/// <summary>
	/// Starts with an empty collection so Init can append without a null check.
	/// </summary>
	public AttributeParameterEditorWidgetViewModel()
	{
		AttributeParametersEditorViewModels = new ImprovedObservableCollection<AttributeParametersEditorViewModel>();
	}

	/// <summary>
	/// Each call appends a full set; the collection is not cleared first, so calling Init twice
	/// shows every editor twice.
	/// </summary>
	public void Init(JobAttributeSettings jobAttributeSettings)
	{
		var newAttributeViewModels = new List<AttributeParametersEditorViewModel>();
		foreach (var parameterType in EditableParameterTypes.ToList())
		{
			// The parameter type is mapped back to the attribute that owns it, whose oid keys the
			// job settings.
			var attributeType = AttributeType.GetAttributeTypeByParameterType(parameterType);
			// Parameters may be null here; the factory then creates a fresh instance of
			// parameterType.
			var parameterObject = jobAttributeSettings.GetConfiguration(attributeType.AttributeOid).Parameters;
			newAttributeViewModels.Add(AttributeParameterViewModelFactory.Create(parameterType, parameterObject));
		}

		// Editors are gathered first and added in one AddRange rather than one Add per editor.
		AttributeParametersEditorViewModels.AddRange(newAttributeViewModels);
	}

	public ImprovedObservableCollection<AttributeParametersEditorViewModel> AttributeParametersEditorViewModels
	{
		get => attributeParametersEditorViewModels;
		set => SetValue(ref attributeParametersEditorViewModels, value);
	}
}
