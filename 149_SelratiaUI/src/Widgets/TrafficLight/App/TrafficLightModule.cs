/*
 * Sets up the traffic light widget. It loads the stylesheet, registers an AngularJS module that
 * holds the element's HTML template and script, and maps TrafficLightViewModel to TrafficLightView
 * so that the framework renders that view for the view model.
 */
using ObriLin.Core;
using ObriLin.Core.Files;
using Selratia.Ui.Widgets.TrafficLight.ViewModels;
using Selratia.Ui.Widgets.TrafficLight.Views;

namespace Selratia.Ui.Widgets.TrafficLight.App
{
    public class TrafficLightModule: RamphastosModule
    {
        protected override void Configure()
        {
            this.LoadCssFile("Selratia.Ui", "Widgets/TrafficLight/style/trafficLight.css");            
            var angularModule = new AngularJsModule(
                "TrafficLight", 
                new FileBase[] {
                new HtmlTemplate("Selratia.Ui", "Widgets/TrafficLight/template/trafficLightElement.html"),
                new JsFile("Selratia.Ui", "Widgets/TrafficLight/js/trafficLightElement.js") });
            AngularJsModules.Add(angularModule);
            
            DataTemplateManager.RegisterDataTemplate<TrafficLightViewModel, TrafficLightView>();
        }
    }
}
