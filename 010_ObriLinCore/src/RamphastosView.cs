/*
 * Base for a view backed by an HTML template located through its assembly, resource namespace and
 * file name, by default derived from the view's own type. Derived views call the protected Require
 * and OnLoad methods to collect CSS and JS tag creators for the header or body footer, and CSS
 * links to load or unload on load. Every collection is created lazily, so it stays null until
 * first used. The on-load link lists, the type tag and the template link are the members exposed
 * for serialization.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using ObriLin.Core.Configuration;
using ObriLin.Core.Files;

namespace ObriLin.Core
{
    public class RamphastosView : IRamphastosView
    {
        /// <summary>
        /// Both lists are created together on the first RequireCss or RequireJs call and stay null
        /// before that.
        /// </summary>
        internal List<ITagCreator> TagCreatorsHeader;
        internal List<ITagCreator> TagCreatorsBodyFooter;

        /// <summary>
        /// They stay null until the first LoadCssOnLoad or UnloadCssOnLoad call, so the serialized
        /// properties below are null for a view that never uses them.
        /// </summary>
        private List<string> onLoadCssLoadLinks;
        private List<string> onLoadCssUnloadLinks;

        internal HtmlTemplate Template { get; private set; }

        public RamphastosView(string assembly, string file)
        {
            Template = new HtmlTemplate(assembly, file);
        }

        /// <summary>
        /// GetType returns the runtime type, so a subclass Shop.Views.CartView in assembly Shop
        /// gets the template CartView.html under namespace Shop.Views.
        /// </summary>
        public RamphastosView()
        {
            GetAssemblyFolderFileFromType(GetType(), out var assembly, out var resourceNamespace, out var file);
            Template = new HtmlTemplate(assembly, resourceNamespace, file);
        }

        public RamphastosView(HtmlTemplate template)
        {
            Template = template;
        }

        protected HtmlTemplate GetTemplate()
        {
            return Template;
        }

        protected void RequireCss(CssFile file, bool useInBodyFooter = false)
        {
            EnsureTagCreatorCollectionsExists();
            if (useInBodyFooter)
                TagCreatorsBodyFooter.Add(file);
            else
                TagCreatorsHeader.Add(file);
        }

        protected void RequireCss(string file, bool useInBodyFooter = false)
        {
            // GetCallingAssembly names the assembly of the code calling this overload, usually the
            // derived view's assembly.
            RequireCss(new CssFile(Assembly.GetCallingAssembly().GetName().Name, file), useInBodyFooter);
        }

        protected void RequireCss(string assembly, string file, bool useInBodyFooter = false)
        {
            RequireCss(new CssFile(assembly, file), useInBodyFooter);
        }

        protected void LoadCssOnLoad(CssFile file)
        {
            // Only the link string from GetLink is kept, not the CssFile itself.
            EnsureOnLoadCollectionsExist();
            // Using plain file e.g. "css/Color.css"
            onLoadCssLoadLinks.Add(file.GetLink());
        }

        protected void LoadCssOnLoad(string file)
        {
            LoadCssOnLoad(new CssFile(Assembly.GetCallingAssembly().GetName().Name, file));
        }

        protected void LoadCssOnLoad(string assembly, string file)
        {
            LoadCssOnLoad(new CssFile(assembly, file));
        }

        protected void UnloadCssOnLoad(CssFile file)
        {
            EnsureOnLoadCollectionsExist();
            onLoadCssUnloadLinks.Add(file.GetLink());
        }

        protected void UnloadCssOnLoad(string file)
        {
            UnloadCssOnLoad(new CssFile(Assembly.GetCallingAssembly().GetName().Name, file));
        }

        protected void UnloadCssOnLoad(string assembly, string file)
        {
            UnloadCssOnLoad(new CssFile(assembly, file));
        }

        protected void RequireJs(JsFile file, bool useInBodyFooter = false)
        {
            EnsureTagCreatorCollectionsExists();
            if (useInBodyFooter)
                TagCreatorsBodyFooter.Add(file);
            else
                TagCreatorsHeader.Add(file);
        }

        protected void RequireJs(string file, bool useInBodyFooter = false)
        {
            RequireJs(new JsFile(Assembly.GetCallingAssembly().GetName().Name, file), useInBodyFooter);
        }

        protected void RequireJs(string assembly, string file, bool useInBodyFooter = false)
        {
            RequireJs(new JsFile(assembly, file), useInBodyFooter);
        }

        private void EnsureTagCreatorCollectionsExists()
        {
            if (TagCreatorsHeader == null)
                TagCreatorsHeader = new List<ITagCreator>();
            if (TagCreatorsBodyFooter == null)
                TagCreatorsBodyFooter = new List<ITagCreator>();
        }

        private void EnsureOnLoadCollectionsExist()
        {
            if (onLoadCssLoadLinks == null)
                onLoadCssLoadLinks = new List<string>();
            if (onLoadCssUnloadLinks == null)
                onLoadCssUnloadLinks = new List<string>();
        }
        public static void GetAssemblyFolderFileFromType(Type type, out string assembly, out string resourceNamespace, out string file)
        {
            assembly = type.Assembly.GetName().Name;
            // Types in the global namespace have a null Namespace, which becomes an empty string.
            resourceNamespace = type.Namespace ?? "";
            file = type.Name + ".html";
        }

        public string RamphastosType => "RamphastosView";

        public string TemplateUrl => Template.GetLink();

        /// <summary>
        /// The JsonProperty attribute lets Newtonsoft.Json serialize this internal property, which
        /// it would skip by default.
        /// </summary>
        [JsonProperty]
        // ReSharper disable once InconsistentNaming
        internal List<string> OnLoadCssLoadLinks => onLoadCssLoadLinks;

        [JsonProperty]
        // ReSharper disable once InconsistentNaming
        internal List<string> OnLoadCssUnloadLinks => onLoadCssUnloadLinks;
    }
}
