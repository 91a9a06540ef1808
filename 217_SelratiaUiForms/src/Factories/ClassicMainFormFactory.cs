/*
 * Builds the classic main browser window and hosts other editors inside it by swapping the root
 * view model's current view model. Every form comes from CreateCefGlueForm(bool), which creates an
 * application model, sets its culture from the claims principal and passes its default window
 * model to CefGlueWinFormsFactory. The product template and data transfer variants create the form
 * uninitialized, set the current view model, and only then call DoInitialize and TriggerChanged.
 * The anilox variant instead swaps the view model into an already initialized form.
 */
using Selratia.Domain.AppState;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.WinForms.Windows.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.AniloxRollerEditor.ViewModels;
using Selratia.Ui.ClassicMain.App;
using Selratia.Ui.ClassicMain.ViewModels;
using Selratia.Ui.Forms.FormConfig;
using Selratia.Ui.InstrumentDataTransfer.ViewModels;
using Selratia.Ui.ProductTemplateEditor.ViewModels;
using ObriLin.CefGlue.WinForms;
using ObriLin.CefGlue.WinForms.EmbeddedBrowser;
using ObriLin.Core;
using ObriLin.Core.Node;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Domain.Constants;
using Selratia.Ui.ProductTemplateEditor;
using Application = System.Windows.Forms.Application;

namespace Selratia.Ui.Forms.Factories
{
	public class ClassicMainFormFactory : IClassicMainFormFactory
	{
		#region Private Fields

		private readonly IObjectFactory objectFactory;
		private readonly IColibriLoggerSingleton logger;

		#endregion

		#region Constructor

		/// <summary>
		/// Registers the classic main module once per AppDomain, before the first instance is built
		/// or any static member is used, so forms created here find it.
		/// </summary>
		static ClassicMainFormFactory()
		{
			RamphastosModuleStorage.RegisterModule<ClassicMainWindowModel>(new ClassicMainModule());
		}

		public ClassicMainFormFactory(IObjectFactory objectFactory, IColibriLoggerSingleton logger)
		{
			this.objectFactory = objectFactory;
			this.logger = logger;
		}

		#endregion

		#region Public Api

		public Form? CreateAniloxRollerForm()
		{
			Form? form = CreateCefGlueForm();
			
			SetAniloxRoller(form);

			return form;
		}

		public Form? CreateCefGlueForm()
		{
			return CreateCefGlueForm(true);
		}

		/// <summary>
		/// When doInitialize is false, the caller must later call DoInitialize on the window model
		/// itself, as the editor methods below do after setting their view model.
		/// </summary>
		public Form? CreateCefGlueForm(bool doInitialize)
		{
			ClassicMainApplicationModel classicMainApplicationModel = objectFactory.Create<ClassicMainApplicationModel>();

			classicMainApplicationModel.Culture = objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.TryGetCultureOrDefault();
			
			return CefGlueWinFormsFactory.CreateForm(classicMainApplicationModel.DefaultWindowModel, doInitialize);
		}

		public void SetAniloxRoller(Form? form)
		{
			ClassicMainWindowModel? classicMainWindowModel = GetClassicMainWindowModel(form);

			AniloxRollerEditorBaseViewModel viewModel = objectFactory.Create<AniloxRollerEditorBaseViewModel>();

			SetCurrent(classicMainWindowModel, viewModel);
		}
		
		/// <summary>
		/// Yields null if the form is not a RamphastosCefForm or its window model is not a
		/// ClassicMainWindowModel.
		/// </summary>
		private static ClassicMainWindowModel? GetClassicMainWindowModel(Form? form)
		{
			return (form as RamphastosCefForm)?.WindowModel as ClassicMainWindowModel;
		}
		
		/// <summary>
		/// A null window model, or a root that is not a ClassicMainViewModel, is logged as an error
		/// and leaves the form showing its default content instead of throwing.
		/// </summary>
		private void SetCurrent(ClassicMainWindowModel? classicMainWindowModel, ColibriViewModel viewModel)
		{
			if (classicMainWindowModel?.RootViewModel is not ClassicMainViewModel viewModelMain)
			{
				logger.Error("Missing ClassicMainViewModel");
				return;
			}

			viewModelMain.CurrentViewModel = viewModel;
		}

		public async Task<Form?> CreateProductTemplateEditorWindowAsync(Guid id, bool isProductionMode,
			bool hasEditPermission, bool remoteCalculationAllowed, bool localCalculationAllowed)
		{
			// An empty id means a new template: the overload below builds one in place of loading
			// from storage.
			if (id == Guid.Empty)
			{
				return CreateProductTemplateEditorWindow(null, isProductionMode, hasEditPermission, remoteCalculationAllowed, localCalculationAllowed);
			}

			// ConfigureAwait(true) resumes on the captured context, so on the UI thread the form
			// below is also created there. A template that fails to load arrives as null and is
			// replaced by a new one.
			ProductTemplate? productTemplate = await objectFactory.Create<IProductTemplateBizService>().LoadAsync(id, default).ConfigureAwait(true);

			return CreateProductTemplateEditorWindow(productTemplate, isProductionMode, hasEditPermission, remoteCalculationAllowed, localCalculationAllowed);
		}
		
		public Form? CreateProductTemplateEditorWindow(ProductTemplate? productTemplate, bool isProductionMode,
			bool hasEditPermission, bool remoteCalculationAllowed, bool localCalculationAllowed)
		{
			if (productTemplate == null)
			{
				// A new template starts with a single sequential group of type Calculate.
				productTemplate = objectFactory.Create<IProductTemplateService>().Create();
				objectFactory.Create<IProductTemplateService>().AddNewSequentialGroup(productTemplate, SequentialGroupType.Calculate);
			}

			ProductTemplateEditorBaseViewModel productTemplateEditorBaseViewModel = objectFactory.Create<ProductTemplateEditorBaseViewModel>();
			// Created uninitialized so the editor view model can be set as current before
			// DoInitialize runs.
			Form? form = CreateCefGlueForm(false);
			ClassicMainWindowModel? classicMainWindowModel = GetClassicMainWindowModel(form);

			productTemplateEditorBaseViewModel.Init();
			// Runs InitAsync on the thread pool and blocks until it finishes, so its continuations
			// do not need the context of the waiting caller. Edit mode is the inverse of
			// production mode.
			Task.Run(() => productTemplateEditorBaseViewModel.InitAsync(productTemplate, remoteCalculationAllowed, localCalculationAllowed, isInEditMode: !isProductionMode, isInProductionMode: isProductionMode, hasEditPermission: hasEditPermission)).Wait();
			
			// Relies on the form created above carrying a ClassicMainWindowModel; the
			// null-forgiving operator skips the check.
			classicMainWindowModel!.ApplicationModel.Culture = objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.TryGetCultureOrDefault();
			SetCurrent(classicMainWindowModel, productTemplateEditorBaseViewModel);
			// Not awaited: the warnings check runs in the background and may finish after the form
			// is returned.
			Task.Run(async () => await productTemplateEditorBaseViewModel.CheckForWarningsAsync().ConfigureAwait(false));
			// DoInitialize was skipped at creation, so it runs here, after the current view model
			// has been set.
			classicMainWindowModel.DoInitialize();
			classicMainWindowModel.TriggerChanged();

			return form;
		}
		
		public Form? CreateInstrumentDataTransferWindow()
		{
			DataTransferViewModel dataTransferViewModel = objectFactory.Create<DataTransferViewModel>();
			// Follows the same order as the product template editor: uninitialized form, view
			// model Init, culture, current view model, then DoInitialize and TriggerChanged.
			Form? form = CreateCefGlueForm(false);
			ClassicMainWindowModel? classicMainWindowModel = GetClassicMainWindowModel(form);

			dataTransferViewModel.Init();
			classicMainWindowModel!.ApplicationModel.Culture = objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.TryGetCultureOrDefault();
			SetCurrent(classicMainWindowModel, dataTransferViewModel);
			classicMainWindowModel.DoInitialize();
			classicMainWindowModel.TriggerChanged();

			return form;
		}

		#endregion
	}
}
