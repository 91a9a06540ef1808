/*
 * Creates the login application model from the injected object factory. The first time a factory
 * is constructed, it also registers the login module against the login window model in module
 * storage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login.App;
using ObriLin.Core;

namespace Selratia.Ui.Login
{
    public class LoginApplicationModelFactory
    {
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Static, so registration happens once per process. It stays false if the created module
        /// is not a RamphastosModule, which lets the next constructor try again.
        /// </summary>
        private static bool modulesRegistered = false;

        public LoginApplicationModelFactory(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
            RegisterModules();
        }

        private void RegisterModules()
        {
            if (!modulesRegistered)
            {
                var module = objectFactory.Create<ILoginModule>() as RamphastosModule;
                if (module != null)
                {
                    RamphastosModuleStorage.RegisterModule<LoginWindowModel>(module, new List<Type>());
                    modulesRegistered = true;
                }
            }
        }

        #region public

        public LoginApplicationModel CreateLoginApplicationModel()
        {
            return objectFactory.Create<LoginApplicationModel>();
        }
        #endregion
    }
}
