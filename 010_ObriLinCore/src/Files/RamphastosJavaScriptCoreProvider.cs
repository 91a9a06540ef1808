/*
 * Supplies the fixed set of 15 core script resources from the ObriLin.Core assembly. Each entry
 * uses the two-argument RamphastosResource constructor, so its namespace equals the assembly name;
 * browser-info.js, for example, links as
 * ramphastos/File/ObriLin.Core/ObriLin.Core/WebResources/js/browser-info.js, the link form
 * IndexFileManipulator prefixes with a content delivery URL.
 */
using System.Collections.Generic;
using ObriLin.Core.Files;

namespace ObriLin.Core.Files
{
    /// <summary>
    /// Has no instance state; callers use the static method directly.
    /// </summary>
    public class RamphastosJavaScriptCoreProvider
    {
        /// <summary>
        /// Provides a list of the core JavaScript-Files used by any ramphastos-application.
        /// </summary>
        public static List<RamphastosResource> GetCoreResources()
        {
            // A new list is built on every call, so callers can reorder or extend it without
            // affecting other callers. Entries are plain RamphastosResource objects, not JsFile,
            // so they have no ToTag method. Equality uses LiveEditPath, here ObriLin.Core/ plus
            // the file path such as ObriLin.Core/WebResources/js/browser-info.js, and
            // GetFullNamespace maps the same entry to
            // ObriLin.Core.WebResources.js.browser-info.js.
            return new List<RamphastosResource>
                {
                    new RamphastosResource("ObriLin.Core", "WebResources/js/browser-info.js"),

                    new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/services/ramphastosCyclicJsonService.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/services/ramphastosCopyService.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/services/ramphastosDiffPatchService.js"),
                        new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/services/ramphastosPropertyChangedService.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp.services/ramphastosApplicationService.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/factories/ramphastosComServiceFactory.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/controllers/ramphastosMainController.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/services/ramphastosViewScopeFillService.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/directives/ramphastosView.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/directives/ramphastosDebug.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/directives/ramphastosComStatus.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/directives/ramphastosLoad.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/services/ramphastosEncodingService.js"),
                   new RamphastosResource("ObriLin.Core",
                       "WebResources/angular/ramphastosApp/services/ramphastosHTMLService.js")
                };
        }
    }
}
