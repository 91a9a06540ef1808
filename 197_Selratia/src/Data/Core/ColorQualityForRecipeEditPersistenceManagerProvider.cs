/*
 * Exposes one shared AsyncLocal slot, so each asynchronous call flow reads and sets its own
 * persistence manager.
 */
using System.Threading;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;

namespace Selratia.Data.Core
{
    public class ColorQualityForRecipeEditPersistenceManagerProvider
    {
        #region Properties

        public static readonly AsyncLocal<ISelratiaPersistenceManager> ContextDependentManager = new ();
        #endregion
    }
}
