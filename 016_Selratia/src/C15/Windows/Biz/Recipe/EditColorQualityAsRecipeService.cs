/*
 * Prepares a persistence manager bound to a colour quality and its target and sample ids,
 * publishes it as the context-dependent manager, then has the main controller load that quality
 * for recipe correction.
 */
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Data.Core;
using DevExpress.XtraEditors;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace C15.Windows.Biz.Recipe
{
	public class EditColorQualityAsRecipeService : IEditColorQualityAsRecipeService
	{
		private readonly IObjectFactory objectFactory;

	    public EditColorQualityAsRecipeService(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public void EditAsRecipe(ColorQuality colorquality, string sampleId, string targetId)
		{
            var colorQualityForRecipeEditPersistenceManager = objectFactory.Create<ColorQualityForRecipeEditPersistenceManager>();
            // Target id is passed before sample id, the reverse of this method's parameter order.
            colorQualityForRecipeEditPersistenceManager.Initialize(colorquality, targetId, sampleId);
            // Set before navigation so the manager is already in place when the load runs.
            ColorQualityForRecipeEditPersistenceManagerProvider.ContextDependentManager.Value = (ISelratiaPersistenceManager)colorQualityForRecipeEditPersistenceManager;

			var mainController = objectFactory.Create<IMainController>();
            mainController.ToCorrectRecipeWithLoading(colorquality.Oid, null);
		}
	}
}
