/*
 * Creates the instrument data transfer window as a 1300 by 800 browser-hosted form. Unlike the
 * other factories, it registers its module in the instance constructor, using a module resolved
 * through the object factory.
 */
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Forms.FormConfig;
using Selratia.Ui.InstrumentDataTransfer.App;
using ObriLin.Core;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Ui.Forms.Factories
{
    public class DataTransferFormFactory : IDataTransferFormFactory
    {
        #region Private fields

        private readonly IObjectFactory objectFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// Registration happens on every construction, so each new factory instance calls
        /// RegisterModule again with a freshly created module.
        /// </summary>
        public DataTransferFormFactory(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
            RegisterModules();
        }

        #endregion

        #region Public API

        public Form CreateForm()
        {
            Form form = CefGlueWinFormsFactory.CreateForm(CreateWindowModel());
            form.Size = new Size(1300, 800);
            return form;
        }

        #endregion

        #region Private Api

        /// <summary>
        /// Each call returns a new window model from the object factory; no state is kept between
        /// forms.
        /// </summary>
        private RamphastosWindowModel CreateWindowModel()
        {
            InstrumentDataTransferWindowModel instrumentDataTransferWindowModel =
                objectFactory.Create<InstrumentDataTransferWindowModel>();

            return instrumentDataTransferWindowModel;
        }

        private void RegisterModules()
        {
            // The module comes from the object factory rather than new, so it can receive injected
            // dependencies.
            RamphastosModuleStorage.RegisterModule<InstrumentDataTransferWindowModel>(
                objectFactory.Create<InstrumentDataTransferModule>());
        }

        #endregion
    }
}
