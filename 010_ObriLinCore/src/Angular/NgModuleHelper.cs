/*
 * Builds the AngularJS bootstrap script and the index HTML from AngularJsModule.StaticModules. The
 * script declares the ramphastosApp module with oc.lazyLoad plus every static module name and sets
 * the root-scope digest TTL from RamphastosConfig. Depending on config, it turns off compile debug
 * info and switches on HTML5 location mode, then exports the module. The index page is an embedded
 * resource, with one script tag per module file inserted at a marker comment.
 */
using ObriLin.Core.Files;
using System;
using System.Text;

namespace ObriLin.Core.Angular
{
    public static class NgModuleHelper
    {
        public static string CreateModuleDefinitionWithStaticModules()
        {
            var sb = new StringBuilder();

            sb.Append(@"ramphastosApp = angular.module('ramphastosApp',['oc.lazyLoad'");

            var staticModules = AngularJsModule.StaticModules;

            //add static modules
            if (staticModules.Count > 0)
            {
                sb.Append(",");
                var lastIndex = staticModules.Count - 1;
                // For modules A and B this appends 'A','B', giving ['oc.lazyLoad','A','B']; no
                // comma follows the last name.
                for (int i = 0; i < staticModules.Count; i++)
                {
                    sb.Append('\'');
                    sb.Append(staticModules[i].Name);
                    sb.Append('\'');
                    if (i != (lastIndex))
                    {
                        sb.Append(",");
                    }
                }
            }

            //close first parantheses
            sb.Append(@"],['$rootScopeProvider',function($rootScopeProvider){");
            sb.Append("$rootScopeProvider.digestTtl(" + RamphastosConfig.AngularDigestTtl.ToString() + ");");
            sb.Append(@"}])");

            // With debug info on, the statement just ends; otherwise a config call disabling debug
            // info is chained on before the semicolon.
            if (RamphastosConfig.EnableAngularDebugInfo)
            {
                sb.Append(";");
            }
            else
            {
                sb.Append(".config(['$compileProvider', function ($compileProvider){$compileProvider.debugInfoEnabled(false);}]);");
            }

            if (RamphastosConfig.EnableHtml5Mode)
            {
                sb.Append(@"function routeConfiguration($locationProvider) {
    // use the HTML5 History API
    $locationProvider.html5Mode(true);
}angular.module('ramphastosApp').config(['$locationProvider', routeConfiguration]);");
            }

            sb.Append(Environment.NewLine);
            sb.Append(@"exports = { ramphastosApp };");
            sb.Append(Environment.NewLine);

            return sb.ToString();
        }

        public static string CreateIndexFileWithStaticModules(string contentDeliveryUrl)
        {
            var staticModules = AngularJsModule.StaticModules;

            var html = RamphastosResourceGetter.GetResourceString("ObriLin.Core", "ObriLin.Core.WebResources.index.html");

            if (staticModules.Count > 0)
            {
                //add ramphastos scripts
                var rampachtosScriptsToInclude = "<!--Reference the ramphastos scripts. -->";
                foreach (var m in staticModules)
                {
                    foreach (FileBase file in m.ModuleFiles)
                    {
                        // contentDeliveryUrl is joined directly to file.GetLink(), so any
                        // separator between them must already be part of one of the two strings.
                        rampachtosScriptsToInclude += "\r\n" +
                        "<script src=\"" + contentDeliveryUrl + file.GetLink() + "\"></script>";
                    }
                }
                // The replacement text starts with the marker itself, so the marker stays in the
                // page above the inserted tags.
                html = html.Replace("<!--Reference the ramphastos scripts. -->", rampachtosScriptsToInclude);
            }

            return html;
        }
    }
}
