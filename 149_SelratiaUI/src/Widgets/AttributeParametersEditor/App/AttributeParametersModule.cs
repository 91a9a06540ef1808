/*
 * Loads the parameter editor stylesheet and registers one view per parameter type for the generic
 * editor view model, plus the widget view. Because the static Create builds an
 * AttributeParametersEditorViewModel closed over the runtime parameter type, each closed generic
 * here picks its own view. For example, parameterType ParametersDeltaE2000 yields
 * AttributeParametersEditorViewModel<ParametersDeltaE2000>, which this module pairs with
 * AttrDeltaE2000ParameterView. A parameter type missing from this list gets no view registered by
 * this module.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Ui.Widgets.AttributeParametersEditor.ViewModels;
using Selratia.Ui.Widgets.AttributeParametersEditor.Views;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.App;

public class AttributeParametersModule : RamphastosModule
{
	protected override void Configure()
	{
		// Stylesheet path is given relative to the Colibri.Ui argument.
		LoadCssFile("Colibri.Ui", "Widgets/AttributeParametersEditor/style/attributeParameter.css");
		// The type argument must match the runtime parameter type exactly; registering the
		// non-generic base would not cover these closed types.
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParametersDeltaE2000>, AttrDeltaE2000ParameterView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParameterColorInconstancy>, AttrColorInconstancyParameterView>();
		
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParametersCmc>, AttrDeltaECmcParametersView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParametersDinE99>, AttrDinE99ParametersView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParametersDeltaE94>, AttrDeltaE94ParametersView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParameterSpectrumAdjustement>, AttrAdjustedSpectrumParameterView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParametersStrengthRelated>, AttrStrengthParametersView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParametersIndexOfMetamerism>, AttrParametersIndexOfMetamerismView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParametersDotGain>, AttrDotGainParametersView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParameterDeltaTvi>, AttrDeltaTviParametersView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParameterDeltaDensity>, AttrDeltaDensityParametersView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParameterDensity>, AttrDensityParametersView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParameterDeltaDensityLambdaMax>, AttrDeltaDensityLambdaMaxParametersView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParametersStrengthLambdaUser>, AttrStrengthLambdaUserParameterView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParameterSctv>, AttrSctvParameterView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParameterMelaninIndex>, AttrMiParameterView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParametersSmartmatchDelta>, AttrSmartmatchResultParameterView>();
		DataTemplateManager.RegisterDataTemplate<AttributeParametersEditorViewModel<ParametersSmartmatchUndertoneDelta>, AttrSmartmatchUndertoneResultParameterView>();

		// The widget view model holds the collection of per-parameter editors registered above.
		DataTemplateManager.RegisterDataTemplate<AttributeParameterEditorWidgetViewModel, AttributeParameterEditorWidgetView>();

	}
}
