/*
 * Defines how a controller pushes state out to its view: whole view models, shared objects,
 * property deltas, JavaScript calls, the routing URL, the locale and DOM snapshot requests. Each
 * call returns a Task and receives the calling controller.
 */
using ObriLin.Core.Notification;
using ObriLin.Core.Sync;
using ObriLin.Core.Sync.JsonDiffPatch;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObriLin.Core
{
    public interface IRamphastosViewClient
    {
        Task UpdateViewModel(RamphastosViewModel viewModel, IRamphastosController controller, object connectionInfo = null);
        Task UpdateSharedObject(string id, AdvancedNotifyingObject sharedObject, IRamphastosController controller, object connectionInfo);
        /// <summary>
        /// Sends a list of ChangeDeltaArgument entries instead of a full view model, and takes no
        /// connection info.
        /// </summary>
        Task UpdateViewModelProperties(List<ChangeDeltaArgument> deltaList, IRamphastosController controller);

        Task ExecuteJavaScriptCommand(string ramphastosPath, string functionName, object[] parameters, IRamphastosController controller, object connectionInfo);
        Task UpdateRoutingUrl(string routingUrl, IRamphastosController controller);
        Task UpdateLocale(string locale, IRamphastosController controller);
        Task RequestHtmlDomSnapshot(Guid resultGuid, IRamphastosController controller);
    }
}
