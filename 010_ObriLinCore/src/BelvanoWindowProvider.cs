/*
 * Base for platform window providers, typed by the native window class. Derived classes implement
 * the Run and ShowView forms that return the created window through an out parameter. The other
 * overloads discard that window, and when given only a window model, Run wraps it in a
 * DefaultApplicationModel first. LateInit and InitializeApplicationModel link the application
 * model back to this provider.
 */
using System;
using ObriLin.Core.ApplicationModel;

namespace ObriLin.Core
{
    public abstract class BelvanoWindowProvider<TWindow> : IRamphastosWindowProvider where TWindow : class
    {
        public abstract int Run(RamphastosApplicationModel applicationModel, String[] args, out TWindow window);
        public abstract void ShowView(RamphastosWindowModel windowModel, RamphastosWindowModel originWindowModel, out TWindow window); 

        public abstract void Dispose();

        protected void InitializeApplicationModel(RamphastosApplicationModel applicationModel)
        {
            // Gives the application model a reference back to this provider.
            applicationModel.WindowProvider = this;
        }

        public void LateInit(RamphastosApplicationModel applicationModel)
        {
            this.InitializeApplicationModel(applicationModel);
        }

        public int Run(RamphastosApplicationModel applicationModel, String[] args)
        {
            return Run(applicationModel, args, out _);
        }

        public int Run(RamphastosWindowModel windowModel, String[] args, out TWindow window)
        {
            // A lone window model becomes the content of a new DefaultApplicationModel, which then
            // goes through the abstract Run.
            DefaultApplicationModel applicationModel = new DefaultApplicationModel(windowModel);
            return Run(applicationModel, args, out window);
        }

        public int Run(RamphastosWindowModel windowModel, String[] args)
        {
            return Run(windowModel, args, out _);
        }

        public void ShowView(RamphastosWindowModel windowModel, RamphastosWindowModel originWindowModel)
        {
            ShowView(windowModel, originWindowModel, out _);
        }
    }
}
