using System;
using ObriLin.Core.ApplicationModel;

namespace ObriLin.Core
{
    /// <summary>
    /// Base for platform window providers. The overloads without `out` discard the created window,
    /// and a bare window model is wrapped in a DefaultApplicationModel.
    /// </summary>
    public abstract class BelvanoWindowProvider<TWindow> : IBelvanoWindowProvider where TWindow : class
    {
        public abstract int Run(BelvanoApplicationModel applicationModel, String[] args, out TWindow window);
        public abstract void ShowView(BelvanoWindowModel windowModel, BelvanoWindowModel originWindowModel, out TWindow window); 

        public abstract void Dispose();

        /// <summary>
        /// Links the application model back to this provider; LateInit does the same for a model
        /// created before the provider.
        /// </summary>
        protected void InitializeApplicationModel(BelvanoApplicationModel applicationModel)
        {
            applicationModel.WindowProvider = this;
        }

        public void LateInit(BelvanoApplicationModel applicationModel)
        {
            this.InitializeApplicationModel(applicationModel);
        }

        public int Run(BelvanoApplicationModel applicationModel, String[] args)
        {
            return Run(applicationModel, args, out _);
        }

        public int Run(BelvanoWindowModel windowModel, String[] args, out TWindow window)
        {
            DefaultApplicationModel applicationModel = new DefaultApplicationModel(windowModel);
            return Run(applicationModel, args, out window);
        }

        public int Run(BelvanoWindowModel windowModel, String[] args)
        {
            return Run(windowModel, args, out _);
        }

        public void ShowView(BelvanoWindowModel windowModel, BelvanoWindowModel originWindowModel)
        {
            ShowView(windowModel, originWindowModel, out _);
        }
    }
}
