/*
 * Builds the window's content by setting the title, creating the root view model through the
 * injected factory, waiting for its asynchronous initialization, and then passing it to
 * NodeObject.Init.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using ObriLin.Core;
using ObriLin.Core.Node;
using Selratia.Ui.InstrumentDataTransfer.ViewModels;

namespace Selratia.Ui.InstrumentDataTransfer.App;

public class InstrumentDataTransferWindowModel : RamphastosWindowModel
{
	private readonly IObjectFactory objectFactory;

	public InstrumentDataTransferWindowModel(IObjectFactory objectFactory)
	{
		this.objectFactory = objectFactory;
	}


	protected override void Initialize()
	{
		WindowTitle = LiteralsResx.InstrumentDataTransfer;
		
		DataTransferViewModel dataTransferViewModel = objectFactory.Create<DataTransferViewModel>();
		RootViewModel = dataTransferViewModel;
        // Runs InitAsync on a thread-pool thread and blocks until it finishes, so Initialize
        // returns only once the view model is loaded; a failure surfaces as an AggregateException,
        // and the call cannot be cancelled.
        Task.Run(() => { return dataTransferViewModel.InitAsync(CancellationToken.None); }).Wait();
        
        NodeObject.Init(dataTransferViewModel);
	}
}
