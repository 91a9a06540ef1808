using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.DependencyInjection;
using Selratia.Produce.Cq.Entities.Constants;
using Newtonsoft.Json;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.ViewModels;

/// <summary>
/// Non-generic base so editors for different parameter types can share one collection and one
/// static Create.
/// </summary>
public class AttributeParametersEditorViewModel : RamphastosViewModel
{
	private bool isTemplate;
	private GuiElementStateEnum attributeParametersVisibility;
	/// <summary>
	/// Set only by Create; holds either the caller's object or a factory-made default instance.
	/// </summary>
	public object Parameter { get; private set; }

	public bool IsTemplate
	{
		get => isTemplate;
		set => SetValue(ref isTemplate, value);
	}

	public GuiElementStateEnum AttributeParametersVisibility
	{
		get => attributeParametersVisibility;
		set => SetValue(ref attributeParametersVisibility, value);
	}

	/// <summary>
	/// Closes AttributeParametersEditorViewModel&lt;&gt; over parameterType, asks the factory for
	/// that type and attaches the parameter object. MakeGenericType throws ArgumentException when
	/// parameterType is not a class implementing IAttributeParameters.
	/// </summary>
	internal static AttributeParametersEditorViewModel Create(IObjectFactory factory, Type parameterType, object parameterObject)
	{
		var specificViewModel = typeof(AttributeParametersEditorViewModel<>).MakeGenericType(parameterType);
		// The as cast yields null when the factory's product is not an editor view model;
		// Parameter is then left unset and null is returned.
		var result = factory.Create(specificViewModel) as AttributeParametersEditorViewModel;
		if (result != null)
		{
			// A missing parameter object is replaced by a factory-created default of the same
			// type, so Parameter is not left null.
			if (parameterObject == null)
			{
				parameterObject = factory.Create(parameterType);
			}

			result.Parameter = parameterObject;
		}

		return result;
	}
}

/// <summary>
/// Typed subclass whose closed form selects the view registered in AttributeParametersModule.
/// </summary>
public class AttributeParametersEditorViewModel<T> : AttributeParametersEditorViewModel
	where T : class, IAttributeParameters
{
	/// <summary>
	/// JsonIgnore keeps this typed alias out of Json.NET output; Parameter already exposes the same
	/// object. Yields null when Parameter is not a T.
	/// </summary>
	[JsonIgnore]
	[DoNotSerializeToUi]
	public T TypedParameter => Parameter as T;
}
