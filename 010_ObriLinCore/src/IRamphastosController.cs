/*
 * Defines the server-side controller that belongs to one window model. It hands out view models by
 * path, runs commands and JavaScript calls, applies changes sent by the client, and uploads and
 * downloads files. It also handles focus, routing URL, resync requests, HTML snapshots and access
 * tokens. Command execution accepts optional cancellation, scheduler and execution-context
 * arguments. CancelCommandExecutions and the CancellationToken property cover cancellation for the
 * controller as a whole.
 */
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ObriLin.Core.Notification;
using ObriLin.Core.Sync;
using ObriLin.Core.Sync.JsonDiffPatch;
using ObriLin.Core.Threading;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace ObriLin.Core
{
    public interface IRamphastosController : IDisposable, IHasWindowModel
    {
        bool IsLocal { get; }
        RamphastosViewModel GetViewModel(string ramphastosPath);
        IRamphastosViewClient ViewClient { get; }
        T GetSyncClient<T>() where T : RamphastosSyncClient;
        Task ExecuteCommand(string commandId, object parameters, IRamphastosParser parser, CancellationToken cancellationToken = default, TaskScheduler scheduler = null, RamphastosExecutionContextInfo executionContextInfo = null);
        /// <summary>
        /// Returns the command's result as object, whereas ExecuteCommand returns a plain Task.
        /// </summary>
        Task<object> ExecuteCommandV2(RamphastosCommandV2ExecuteModel commandModel, CancellationToken cancellationToken = default, TaskScheduler scheduler = null);
        void ApplyClientChange(string ramphastosPath, ISyncDataFromClient data, IConnectionInfo connectionInfo = null);
        void ExecuteJavaScriptCommand(string ramphastosPath, string functionName, object[] parameters);
        void TriggerStart();
        /// <summary>
        /// Upload and download each come as a synchronous and a Task-based pair with the same
        /// arguments.
        /// </summary>
        void UploadFile(string ramphastosPath, string fileLoaderFunction, IList<FileLoadResult> fileLoadResults);
        Task UploadFileAsync(string ramphastosPath, string fileLoaderFunction, IList<FileLoadResult> fileLoadResults);
        FileLoadResult DownloadFile(string ramphastosPath, string fileProviderFunction);
        Task<FileLoadResult> DownloadFileAsync(string ramphastosPath, string fileProviderFunction);
        bool IsApplicationRequest(string url);
        SequentialOperationContainer SequentialOperationContainer { get; }
        Task RequestHtmlDomSnapshot(Guid resultGuid);
        /// <summary>
        /// Pairs with RequestHtmlDomSnapshot through the shared resultGuid.
        /// </summary>
        void ReturnHtmlDomSnapShot(Guid resultGuid, int junkNumber, int totalNumJunks, string html);
        void SetHasFocus(bool hasFocus);
        void SetRoutingUrlFromClient(string routingUrl);
        void RequestResync(string ramphastosPath);
        CancellationToken CancellationToken { get; }
        void CancelCommandExecutions();
        /// <summary>
        /// Follows the Try pattern: the bool reports success and accessToken carries the token.
        /// </summary>
        bool TryCreateAccessToken(ClaimsIdentity claimsIdentity, out string accessToken);
    }
}
