/*
 * Configures the image measurement-point widget. It adds the widget's AngularJS module, loads its
 * stylesheet and maps ImageMeasurementPointViewModel to ImageMeasurementPointView.
 */
using Selratia.Ui.Widgets.MeasurementAssignment.ViewModels;
using Selratia.Ui.Widgets.MeasurementAssignment.Views;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Widgets.MeasurementAssignment.App
{
    public class ImageMeasurementPointModule : RamphastosModule
    {
        protected override void Configure()
        {
            AngularJsModules.Add(ImageMeasurementPointJsModule());
            LoadCssFile("Selratia.Ui", "Widgets/MeasurementAssignment/style/imageMeasurementPoint.css");
            DataTemplateManager.RegisterDataTemplate<ImageMeasurementPointViewModel,
                ImageMeasurementPointView>();
        }


        /// <summary>
        /// Being static, this can be called without a module instance. Each call builds a new
        /// AngularJS module named imageMeasurementPointApp that holds the one widget script.
        /// </summary>
        public static AngularJsModule ImageMeasurementPointJsModule()
        {
            var module = new AngularJsModule("imageMeasurementPointApp");
            module.AddFile(new JsFile("Selratia.Ui", "Widgets/MeasurementAssignment/js/imageMeasurementPointApp.js"));
            return module;
        }
    }
}
