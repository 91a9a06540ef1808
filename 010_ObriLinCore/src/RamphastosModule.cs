using System.Reflection;
using ObriLin.Core.Configuration;
using ObriLin.Core.DataTemplateManagement;
using ObriLin.Core.Files;
using ObriLin.Core.Logging;
using System.Text;
using ObriLin.Core.Exceptions;

namespace ObriLin.Core
{
    /// <summary>
    /// Base class for all ObriLin modules.
    /// </summary>
    /// <example>
    /// public class YourModule : RamphastosModule
    /// {
    ///     protected override void Configure()
    ///     {
    ///         this.LoadCssFile(new CssFile("css/Frame.css"));
    ///         this.RegisterDataTemplateAssociation(typeof(IYourInterface), typeof(YourView), "notyet.basic.><div></div>");
    ///     }
    /// }
    /// </example>
    public abstract class RamphastosModule : ICynoBexntifiable
    {
        /// <summary>
        /// One logger is shared by every module subclass, so messages carry the base type rather
        /// than the concrete module.
        /// </summary>
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosModule));

        /// <summary>
        /// Everything registered in Configure, kept in call order, paired with where it goes:
        /// Header, Body, or None for an imported module. Header and footer lists are built from
        /// this in DoConfigure and are not filled directly.
        /// </summary>
        private readonly List<Tuple<ICynoBexntifiable, TagPosition>> content =
            new List<Tuple<ICynoBexntifiable, TagPosition>>();
        private readonly List<ITagCreator> headerContent = new();
        private readonly List<ITagCreator> footerContent = new();

        private readonly List<RamphastosResource> additionalModuleResources = new();

        /// <summary>
        /// Not readonly because ClearContent replaces it with a fresh manager on every
        /// reconfiguration instead of clearing it.
        /// </summary>
        private RamphastosDataTemplateManager dataTemplateManager = new();
        private readonly List<AngularJsModule> angularJsModules = new();

        /// <summary>
        /// Set once a full configuration has run, so later property reads reuse the result instead
        /// of rebuilding it.
        /// </summary>
        private bool doConfigureWasCalled;
        private readonly object configureLock = new();

        /// <summary>
        /// None marks an imported module, which is expanded in place rather than emitted as a tag.
        /// </summary>
        private enum TagPosition
        {
            Header,
            Body,
            None
        }

        /// <summary>
        /// Configure your module and register associations for data templates and data template locations. You may also load additional css files.
        /// </summary>
        protected abstract void Configure();

        /// <summary>
        /// Reading this triggers configuration first, so the list is populated on first access.
        /// </summary>
        internal List<ITagCreator> HeaderContent
        {
            get
            {
                DoConfigure();
                return this.headerContent;
            }
        }

        internal List<ITagCreator> FooterContent
        {
            get
            {
                DoConfigure();
                return this.footerContent;
            }
        }

        /// <summary>
        /// Additional resources required by this module.
        /// </summary>
        public IList<RamphastosResource> AdditionalModuleResources
        {
            get
            {
                // Returns a copy so callers cannot change the module's own list, while imports go
                // through the internal property.
                return AdditionalModuleResourcesInternal.ToList();
            }
        }

        internal IList<RamphastosResource> AdditionalModuleResourcesInternal
        {
            get
            {
                return additionalModuleResources;
            }
        }

        /// <summary>
        /// The <see cref="RamphastosDataTemplateManager"/> holding references for all registered datatemplates, location associations and ramphastos-id registrations.
        /// </summary>
        public IRamphastosDataTemplateManager DataTemplateManager
        {
            get
            {
                DoConfigure();
                return dataTemplateManager;
            }
        }

        /// <summary>
        /// Get the list of angular js modules that this module inherits.
        /// </summary>
        public List<AngularJsModule> AngularJsModules
        {
            get
            {
                DoConfigure();
                return angularJsModules;
            }
        }

        /// <summary>
        /// Flattens this module's content and, recursively, that of imported modules into the
        /// header and footer lists. The shared set holds identifiers already emitted across the
        /// whole import tree, so a file reached through two imports is emitted once, at its first
        /// position.
        /// </summary>
        private void ProcessContentList(List<Tuple<ICynoBexntifiable, TagPosition>> contentList,HashSet<string> imported)
        {
            foreach (var tuple in contentList)
            {
                // A duplicate is always skipped. The branches below only pick the log level: CSS
                // repeats log only when detailed logging is on, while repeated scripts always
                // warn. Other duplicates, such as a module imported twice, are skipped silently.
                if (imported.Contains(tuple.Item1.Identifier))
                {
                    var cssFile = tuple.Item1 as CssFile;
                    if (cssFile!=null)
                    {
                        if (RamphastosConfig.DetailedModuleLogging)
                        {
                            Logger.Info("CSS file "+cssFile.GetLink()+" was already loaded.");
                        }
                        continue;
                    }
                    var jsFile = tuple.Item1 as JsFile;
                    if (jsFile!=null)
                    {
                        Logger.Warn("JavaScript file "+jsFile.GetLink()+" was already loaded.");
                        continue;
                    }
                    var embeddedJsFile = tuple.Item1 as EmbeddedJavaScript;
                    if (embeddedJsFile != null)
                    {
                        Logger.Warn("Embedded JavaScript \""+embeddedJsFile.Identifier+"\" was already loaded.");   
                        continue;
                    }
                    continue;
                }
                else
                {
                    // Recorded before an import is expanded, so a module that imports itself,
                    // directly or in a cycle, is not expanded again and the recursion ends.
                    imported.Add(tuple.Item1.Identifier);
                }

                // Null for imported modules. That is harmless because the None branch never adds
                // it.
                var itagCreator = tuple.Item1 as ITagCreator;
                switch (tuple.Item2)
                {
                    case TagPosition.Header:
                        this.headerContent.Add(itagCreator);
                        break;
                    case TagPosition.Body:
                        this.footerContent.Add(itagCreator);
                        break;
                    case TagPosition.None:

                        var module = tuple.Item1 as RamphastosModule;
                        if (module != null)
                        {
                            // Passing false makes the imported module rerun Configure and keep its
                            // raw content unflattened, so its entries are merged here through the
                            // shared identifier set rather than through its own separate set.
                            module.DoConfigure(false);

                            // Templates, then content, then AngularJS modules are taken in import
                            // order, so the importer's position in its own list decides where the
                            // imported tags land.
                            this.dataTemplateManager.ImportDataTemplateRegistrationFrom(module.dataTemplateManager);
                            this.ProcessContentList(module.content,imported);
                            this.angularJsModules.AddRange(module.angularJsModules);

                            TakeOverAdditionalModuleResources(module.AdditionalModuleResourcesInternal);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Merges resources by Contains, so a resource already present from another import is not
        /// added twice.
        /// </summary>
        private void TakeOverAdditionalModuleResources(IList<RamphastosResource> resources)
        {
            foreach (var resource in resources)
            {
                if(!this.additionalModuleResources.Contains(resource))
                    this.additionalModuleResources.Add(resource);
            }
        }

        /// <summary>
        /// With processList true this is the public entry: it configures once and then flattens.
        /// With false it is the import path: it always reconfigures and resets the flag at the end,
        /// so the module reconfigures itself fully when it is next used directly.
        /// </summary>
        private void DoConfigure(bool processList = true)
        {
            lock (configureLock)
            {
                // The whole configuration, including flattening and view collection, runs under
                // the lock.
                if (processList && doConfigureWasCalled) return;

                // Clearing first matters for the import path, which calls this repeatedly. Without
                // it, each import would append Configure's registrations again.
                ClearContent();
                doConfigureWasCalled = true;
                Configure();

            if (processList)
            {
                ProcessContentList(content, new HashSet<string> { Identifier });
            }

            // View-declared tags are appended after the module's own content, so module files
            // always come before view files in the page.
            var result = CollectFromViews();

            var tagCreatorHeaders = result.Item1;
            headerContent.AddRange(tagCreatorHeaders);
            var tagCreatorFooters = result.Item2;
            footerContent.AddRange(tagCreatorFooters);
            // Undoes the flag set above, because an import-only pass has not built this module's
            // own flattened lists.
            if (!processList)
            {
                doConfigureWasCalled = false;
            }
            }
        }

        private void ClearContent()
        {
            content.Clear();
            headerContent.Clear();
            footerContent.Clear();
            
            dataTemplateManager = new RamphastosDataTemplateManager();

            angularJsModules.Clear();
            doConfigureWasCalled = false;
        }


        /// <summary>
        /// Load a css file.
        /// </summary>
        /// <param name="file">The <see cref="CssFile"/>.</param>
        protected void LoadCssFile(CssFile file)
        {
            this.content.Add(new Tuple<ICynoBexntifiable, TagPosition>(file, TagPosition.Header));
        }

        /// <summary>
        /// Load a css file.
        /// </summary>
        /// <param name="file">The file path.</param>
        [Obsolete("Please use the overload where you pass the assembly. This method is known to have problem with JIT inlining.")]
        protected void LoadCssFile(string file)
        {
            // GetCallingAssembly depends on the stack frame, so inlining this method can report
            // the wrong assembly, as the Obsolete text warns.
            LoadCssFile(new CssFile(Assembly.GetCallingAssembly().GetName().Name, file));
        }

        /// <summary>
        /// Load a css file.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="file">The file path.</param>
        protected void LoadCssFile(string assembly, string file)
        {
            LoadCssFile(new CssFile(assembly, file));
        }

        /// <summary>
        /// Load a css file.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="resourceNamespace"></param>
        /// <param name="file">The file path.</param>
        protected void LoadCssFile(string assembly, string resourceNamespace, string file)
        {
            LoadCssFile(new CssFile(assembly, resourceNamespace, file));
        }

        /// <summary>
        /// Load a js file.
        /// </summary>
        /// <param name="file">The <see cref="JsFile"/>.</param>
        protected void LoadJsFile(JsFile file)
        {
            // Unlike LoadCssFile and LoadFooterJsFile, this rejects an identifier already in this
            // module's content. Duplicates across imports are handled later in ProcessContentList.
            if(this.content.Any(tuple => tuple.Item1.Identifier == file.Identifier)) return;    // Already loaded => must have been "imported" => do not load again

            this.content.Add(new Tuple<ICynoBexntifiable, TagPosition>(file, TagPosition.Header));
        }

        /// <summary>
        /// Load a js file.
        /// </summary>
        /// <param name="file">The file path.</param>
        [Obsolete("Please use the overload where you pass the assembly. This method is known to have problem with JIT inlining.")]
        protected void LoadJsFile(string file)
        {
            LoadJsFile(new JsFile(Assembly.GetCallingAssembly().GetName().Name, file));
        }

        /// <summary>
        /// Load a js file.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="file">The file path.</param>
        protected void LoadJsFile(string assembly, string file)
        {
            LoadJsFile(new JsFile(assembly, file));
        }

        /// <summary>
        /// Load a js file.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="resourceNamespace"></param>
        /// <param name="file">The file path.</param>
        protected void LoadJsFile(string assembly, string resourceNamespace, string file)
        {
            LoadJsFile(new JsFile(assembly, resourceNamespace, file));
        }

        /// <summary>
        /// Loads a js file as footer script.
        /// </summary>
        /// <param name="file">The <see cref="JsFile"/>.</param>
        protected void LoadFooterJsFile(JsFile file)
        {
            this.content.Add(new Tuple<ICynoBexntifiable, TagPosition>(file, TagPosition.Body));
        }

        /// <summary>
        /// Loads a js file as footer script.
        /// </summary>
        /// <param name="file">The file path.</param>
        [Obsolete("Please use the overload where you pass the assembly. This method is know to have problem with JIT inlining.")]
        protected void LoadFooterJsFile(string file)
        {
            LoadFooterJsFile(new JsFile(Assembly.GetCallingAssembly().GetName().Name ,file));
        }

        /// <summary>
        /// Loads a js file as footer script.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="file">The file path.</param>
        protected void LoadFooterJsFile(string assembly, string file)
        {
            LoadFooterJsFile(new JsFile(assembly, file));
        }

        /// <summary>
        /// Loads a js file as footer script.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="resourceNamespace"></param>
        /// <param name="file">The file path.</param>
        protected void LoadFooterJsFile(string assembly, string resourceNamespace, string file)
        {
            LoadFooterJsFile(new JsFile(assembly, resourceNamespace, file));
        }

        /// <summary>
        /// Registers an additional resource that is not loaded as select matadata of the client, but needs to be available to the client
        /// In the browser, resources may be load using the method 'getResource(string assembly, string nameSpace, string resourceName)'
        /// </summary>
        /// <param name="file">The resource file</param>
        protected void AddAdditionalResource(string file)
        {
            // This overload has no Obsolete mark but uses GetCallingAssembly, so inlining can
            // report the wrong assembly in the same way.
            AddAdditionalResource(new RamphastosResource(Assembly.GetCallingAssembly().GetName().Name, file));
        }

        /// <summary>
        /// Registers an additional resource that is not loaded as select matadata of the client, but needs to be available to the client
        /// In the browser, resources may be load using the method 'getResource(string assembly, string nameSpace, string resourceName)'
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="file">The resource file</param>
        protected void AddAdditionalResource(string assembly, string file)
        {
            AddAdditionalResource(new RamphastosResource(assembly, file));
        }

        /// <summary>
        /// Registers an additional resource that is not loaded as select matadata of the client, but needs to be available to the client
        /// In the browser, resources may be load using the method 'getResource(string assembly, string nameSpace, string resourceName)'
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="resourceNamespace"></param>
        /// <param name="file">The resource file</param>
        protected void AddAdditionalResource(string assembly, string resourceNamespace, string file)
        {
            AddAdditionalResource(new RamphastosResource(assembly,resourceNamespace,file));
        }

        /// <summary>
        /// Registers an additional resource that is not loaded as select matadata of the client, but needs to be available to the client
        /// In the browser, resources may be load using the method 'getResource(string assembly, string nameSpace, string resourceName)'
        /// </summary>
        /// <param name="resource">The resource file</param>
        protected void AddAdditionalResource(RamphastosResource resource)
        {
            // Relies on RamphastosResource equality, so duplicates by value are dropped only if
            // that type defines equality.
            if (!additionalModuleResources.Contains(resource))
            {
                additionalModuleResources.Add(resource);
            }
        }

        /// <summary>
        /// Load a meta tag.
        /// </summary>
        /// <param name="metaTag">The <see cref="MetaTag"/> to be loaded.</param>
        protected void AddMetaTag(MetaTag metaTag)
        {
            if(this.content.Any(tuple => tuple.Item1.Identifier == metaTag.Identifier)) return;    // Already loaded => must have been "imported" => do not load again

            this.content.Add(new Tuple<ICynoBexntifiable, TagPosition>(metaTag, TagPosition.Header));
        }

        /// <summary>
        /// Load a embedded java script.
        /// </summary>
        /// <param name="embeddedJavaScript">The <see cref="EmbeddedJavaScript"/> to be loaded.</param>
        public void AddHeaderScriptTag(EmbeddedJavaScript embeddedJavaScript)
        {
            if(this.content.Any(tuple => tuple.Item1.Identifier == embeddedJavaScript.Identifier)) return;    // Already loaded => must have been "imported" => do not load again

            this.content.Add(new Tuple<ICynoBexntifiable, TagPosition>(embeddedJavaScript, TagPosition.Header));
        }

        /// <summary>
        /// Load a embedded java script.
        /// </summary>
        /// <param name="embeddedJavaScript">The script to be loaded.</param>
        public void AddHeaderScriptTag(string embeddedJavaScript)
        {
            AddHeaderScriptTag(new EmbeddedJavaScript(embeddedJavaScript));
        }

        /// <summary>
        /// Load a footer embedded java script.
        /// </summary>
        /// <param name="embeddedJavaScript">The <see cref="EmbeddedJavaScript"/> to be loaded.</param>
        public void AddFooterScriptTag(EmbeddedJavaScript embeddedJavaScript)
        {
            if(this.content.Any(tuple => tuple.Item1.Identifier == embeddedJavaScript.Identifier)) return;    // Already loaded => must have been "imported" => do not load again

            this.content.Add(new Tuple<ICynoBexntifiable, TagPosition>(embeddedJavaScript, TagPosition.Body));
        }

        /// <summary>
        /// Load a footer embedded java script.
        /// </summary>
        /// <param name="embeddedJavaScript">The script to be loaded.</param>
        public void AddFooterScriptTag(string embeddedJavaScript)
        {
            AddFooterScriptTag(new EmbeddedJavaScript(embeddedJavaScript));
        }

        /// <summary>
        /// Imports the content of another <see cref="RamphastosModule"/> to be available additionally in this <see cref="RamphastosModule"/>.
        /// </summary>
        /// <param name="otherModule"></param>
        protected void Import(RamphastosModule otherModule)
        {
            // The other module is not configured here. It is expanded lazily, with its own
            // Configure rerun, when this module's content is processed.
            this.content.Add(new Tuple<ICynoBexntifiable, TagPosition>(otherModule, TagPosition.None));
        }

        /// <summary>
        /// Create content for HEADER.
        /// </summary>
        /// <returns>HTML content</returns>
        public string CreateHeaderContent(string contentDeliveryUrl)
        {
            DoConfigure();
            StringBuilder sb = new StringBuilder();
            foreach (ITagCreator tagCreator in headerContent)
            {
                sb.AppendLine(tagCreator.ToTag(contentDeliveryUrl));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Create content for BODY FOOTER.
        /// </summary>
        /// <returns>HTML content</returns>
        public string CreateBodyFooterContent(string contentDeliveryUrl)
        {
            DoConfigure();
            StringBuilder sb = new StringBuilder();

            // The inspector element is written before all footer tags and is not cached, so the
            // config flag is read on every render.
            if (RamphastosConfig.EnableRamphastosInspector)
            {
                sb.AppendLine("<ramphastos-inspector></ramphastos-inspector>");
            }

            foreach (ITagCreator tagCreator in footerContent) 
            {
                sb.AppendLine(tagCreator.ToTag(contentDeliveryUrl));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gathers header and footer tag creators declared by every registered view, deduplicated
        /// by identifier across both lists together. Item1 is header and Item2 is footer.
        /// </summary>
        private Tuple<List<ITagCreator>, List<ITagCreator>> CollectFromViews()
        {
            List<string> identifiersAlreadyPresent = new List<string>();
            List<ITagCreator> tagCreatorHeader = new List<ITagCreator>();
            List<ITagCreator> tagCreatorFooter = new List<ITagCreator>();
            foreach (RamphastosView ramphastosView in dataTemplateManager.Views)
            {
                if (ramphastosView.TagCreatorsHeader != null)
                {
                    AddTagCreatorsToTargetCollection(ramphastosView.TagCreatorsHeader,
                        identifiersAlreadyPresent,
                        tagCreatorHeader, ramphastosView);
                }
                
                if (ramphastosView.TagCreatorsBodyFooter != null)
                {
                    AddTagCreatorsToTargetCollection(ramphastosView.TagCreatorsBodyFooter,
                        identifiersAlreadyPresent,
                        tagCreatorFooter, ramphastosView);
                }
            }

            return new Tuple<List<ITagCreator>, List<ITagCreator>>(tagCreatorHeader, tagCreatorFooter);
        }

        /// <summary>
        /// A duplicate identifier is never added again. With the ThrowException strategy it also
        /// checks order: repeated items must appear in the same relative order as when first seen.
        /// For example, view A lists x and then y, giving indexes 0 and 1. View B lists y and then
        /// x, so the index of x (0) is below the index seen for y (1), and this throws.
        /// </summary>
        private void AddTagCreatorsToTargetCollection(List<ITagCreator> tagCreators, List<string> identifiers, List<ITagCreator> target, RamphastosView ramphastosView)
        {
            // Resets for each list, so ordering is only compared within one view's list against
            // the global first-seen order.
            int maxIndex = 0;
                
            foreach (ITagCreator tagCreator in tagCreators)
            {
                string identifier = tagCreator.Identifier;
                if (!identifiers.Contains(identifier))
                {
                    identifiers.Add(identifier);
                    target.Add(tagCreator);
                }
                else
                {
                    if (RamphastosConfig.InconsistentHeaderOrderStrategy == InconsistentHeaderOrderStrategy.ThrowException)
                    {
                        int index = identifiers.IndexOf(identifier);
                        if (maxIndex > index) // Inconsistency header order message
                        {
                            string message;
                            if (tagCreator is RamphastosResource ramphastosResource)
                            {
                                message =
                                    $"Inconsistent order of resource was detected! This happens with the view type '{ramphastosView.GetType().FullName}' and the css file '{ramphastosResource.File}' in the assembly '{ramphastosResource.Assembly}'";
                            }
                            else
                            {
                                message =
                                    $"Inconsistent order of header content detected! Content was :{tagCreator.ToTag(string.Empty)}";
                            }

                            throw new InconsistentHeaderOrderException(message);
                        }
                        maxIndex = index;
                    }

                }
            }
        }

        /// <summary>
        /// The module's identity for import deduplication is its runtime type name, so two
        /// instances of the same module type count as one.
        /// </summary>
        public string Identifier => GetType().FullName;
    }
}
