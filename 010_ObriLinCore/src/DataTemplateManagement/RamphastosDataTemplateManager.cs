/*
 * Keeps one view per view-model type and answers which view to use for a given view-model type.
 * Every registration overload ends in RegisterDataTemplate(Type, RamphastosView). Type-based
 * overloads create the view with Activator, file-based ones build it from an assembly name and a
 * file, and overloads given no assembly name use the assembly that called them. A repeated
 * registration is accepted with a warning when the two views are equal and rejected with an
 * exception otherwise.
 */
using ObriLin.Core.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ObriLin.Core.DataTemplateManagement
{
    /// <summary>
    /// A class registering data templates.
    /// </summary>
    public class RamphastosDataTemplateManager : IRamphastosDataTemplateManager
    {
        /// <summary>
        /// Holds one view instance per view-model type; GetView returns that same instance on every
        /// call.
        /// </summary>
        private readonly Dictionary<Type, RamphastosView> templateKeyDictionary = new Dictionary<Type, RamphastosView>();
        private readonly IRamphastosLogger logger = RamphastosLogging.GetLogger(typeof(RamphastosDataTemplateManager));

        public void RegisterDataTemplate<TViewModel, TView>() where TViewModel : RamphastosViewModel where TView : RamphastosView
        {
            RegisterDataTemplate(typeof(TViewModel), typeof(TView));
        }


        public void RegisterDataTemplate(Type viewModelType, Type viewType)
        {
            // This warning compares only view types. The new instance still goes through the
            // equality check in RegisterDataTemplate(Type, RamphastosView), so whether a repeat
            // passes or throws depends on RamphastosView.Equals.
            if (templateKeyDictionary.ContainsKey(viewModelType) && templateKeyDictionary[viewModelType].GetType().Equals(viewType))
            {
                logger.Warn(string.Format("A data-template for view-model type '{0}' has already been declared.", viewModelType));
            }
            // Activator needs a public parameterless constructor; a type that is not a
            // RamphastosView becomes null through 'as' and is rejected below.
            RamphastosView view = Activator.CreateInstance(viewType) as RamphastosView;
            if (view == null)
            {
                throw new ApplicationException("The view you have tried to register is not of Type RamphastosView!");
            }
            RegisterDataTemplate(viewModelType, view);
        }

        public void RegisterDataTemplate<TViewModel>(string assembly, string file) where TViewModel : RamphastosViewModel
        {
            RegisterDataTemplate(typeof(TViewModel), assembly, file);
        }


        public void RegisterDataTemplate(Type viewModelType, string assembly, string file)
        {
            RamphastosView view = new RamphastosView(assembly, file);
            RegisterDataTemplate(viewModelType, view);
        }

        public void RegisterDataTemplate(Type viewModelType, RamphastosView view)
        {
            if (templateKeyDictionary.ContainsKey(viewModelType))
            {
                RamphastosView originalView = templateKeyDictionary[viewModelType];
                if (originalView.Equals(view))
                {
                    logger.Warn(string.Format("A data-template for view-model type '{0}' has already been declared.", viewModelType));
                    return;
                }
                else
                {
                    string message = string.Format("Inconsistent registration. Data-template for view-model type '{0}' already registered '{1}'. Now tried to register: '{2}'",
                        viewModelType, originalView.GetType(), view.GetType());
                    logger.Error(message);
                    throw new InvalidOperationException(message);
                }
            }
            templateKeyDictionary.Add(viewModelType, view);
        }

        /// <summary>
        /// GetCallingAssembly is evaluated in this method, so the assembly named is the one whose
        /// code called this overload.
        /// </summary>
        public void RegisterDataTemplate<TViewModel>(string file) where TViewModel : RamphastosViewModel
        {
            RegisterDataTemplate(typeof(TViewModel), Assembly.GetCallingAssembly().GetName().Name, file);
        }

        public void RegisterDataTemplate(Type viewModelType, string file)
        {
            RegisterDataTemplate(viewModelType, Assembly.GetCallingAssembly().GetName().Name, file);
        }

        public RamphastosView GetView(Type viewModel)
        {
            // Throws KeyNotFoundException for a view-model type that was never registered.
            return templateKeyDictionary[viewModel];
        }

        public IEnumerable<RamphastosView> Views
        {
            get
            {
                // Dictionary.Values is a live collection, so later registrations show up in a
                // sequence already obtained.
                return templateKeyDictionary.Values;
            }
        }

        /// <summary>
        /// Copies only view-model types not yet registered here, so existing registrations win;
        /// copied entries share their view instances with the other manager.
        /// </summary>
        internal void ImportDataTemplateRegistrationFrom(RamphastosDataTemplateManager otherDataTemplateManager)
        {
            foreach (var x in otherDataTemplateManager.templateKeyDictionary)
            {
                if (!templateKeyDictionary.ContainsKey(x.Key))
                {
                    templateKeyDictionary.Add(x.Key, x.Value);
                }
            }
        }
    }
}
