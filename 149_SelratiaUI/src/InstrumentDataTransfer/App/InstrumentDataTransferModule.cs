/*
 * Configures the module by loading one stylesheet from the named resource set and registering, for
 * each of three view models, the view that renders it.
 */
using ObriLin.Core;
using Selratia.Ui.InstrumentDataTransfer.ViewModels;
using Selratia.Ui.InstrumentDataTransfer.Views;

namespace Selratia.Ui.InstrumentDataTransfer.App;

public class InstrumentDataTransferModule : RamphastosModule
{
   protected override void Configure()
   {
      LoadCssFile("Colibri.Ui", "InstrumentDataTransfer/style/InstrumentDataTransferStyle.css");
      DataTemplateManager.RegisterDataTemplate<DataTransferViewModel, DataTransferView>();
      DataTemplateManager.RegisterDataTemplate<DataTransferLibraryViewModel, DataTransferLibraryView>();
      DataTemplateManager.RegisterDataTemplate<DataTransferDeviceViewModel, DataTransferDeviceView>();
   }
}
