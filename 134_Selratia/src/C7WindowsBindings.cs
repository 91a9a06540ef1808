/*
 * Registers the Windows-side bindings with the dependency container: IClassicBrowserSettings
 * resolves to ClassicBrowserSettings with singleton lifestyle, so every consumer shares one
 * instance and its logger.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia
{
    public class C7WindowsBindings : ColibriDiBindings
    {
        #region Methods

        /// <inheritdoc />
        /// <summary>
        /// Registers the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
        public override void Register(IContainer container)
        {
            container.Register<IClassicBrowserSettings, ClassicBrowserSettings>(LifeStyle.Singleton);
        }
        #endregion
    }
}
