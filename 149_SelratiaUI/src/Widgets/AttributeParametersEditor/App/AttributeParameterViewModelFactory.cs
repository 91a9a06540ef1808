/*
 * Holds one IObjectFactory and forwards each Create call to
 * AttributeParametersEditorViewModel.Create, so callers such as the widget view model can build
 * editor view models without passing a factory.
 */
using System;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Widgets.AttributeParametersEditor.ViewModels;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.App;

public class AttributeParameterViewModelFactory
{
	private readonly IObjectFactory objectFactory;

	public AttributeParameterViewModelFactory(IObjectFactory objectFactory)
	{
		this.objectFactory = objectFactory;
	}

	/// <summary>
	/// Returns null when the factory's product is not an AttributeParametersEditorViewModel; a null
	/// parameterObject is replaced by a new instance of parameterType.
	/// </summary>
	public AttributeParametersEditorViewModel Create(Type parameterType, object parameterObject)
	{
		return AttributeParametersEditorViewModel.Create(objectFactory, parameterType, parameterObject);
	}
}
