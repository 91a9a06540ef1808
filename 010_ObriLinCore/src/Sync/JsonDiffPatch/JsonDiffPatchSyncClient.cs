/*
 * Keeps view-models and a view client in sync using JSON deltas in both directions. Going out,
 * UpdateViewModel pushes a whole view-model and then, after a short delay, starts the
 * JavaScript-side initialization and any cached function calls. Single property changes become
 * delta strings through DeltaCreator and are sent via PropagatePropertyDelta. When a change came
 * from the client, its own delta is paired with the server delta. Coming in, ApplyClientDiff hands
 * a parsed JsonDiffPatchDelta with its path to the controller, and DoApplyClientChange applies it
 * to a view-model. Any failure while propagating is answered with ResyncViewModel.
 */
namespace ObriLin.Core.Sync.JsonDiffPatch
{
    using System;
    using System.Text.RegularExpressions;
    using ObriLin.Core.Error;
    using ObriLin.Core.Logging;
    using ObriLin.Core.Notification;
    using System.ComponentModel;
    using System.Threading.Tasks;
    public class JsonDiffPatchSyncClient : RamphastosSyncClient
    {
        /// <summary>
        /// One creator per client, reused by both PropagateChange overloads.
        /// </summary>
        private readonly DeltaCreator deltaCreator = new DeltaCreator();
        /// <summary>
        /// A delay that we wait after sending a client a view-model update.
        /// We have to wait a bit with propagation of delta updates to the client after we
        /// have updated the view-model, so that the client has had a chance to execute javascript.
        /// </summary>
        public int ViewModelUpdateDelayMS { get; set; } = 10;

        /// <summary>
        /// Numbers only the debug messages that are actually built, in order.
        /// </summary>
        private int debugLogCount;
        private readonly IRamphastosLogger logger;

        public JsonDiffPatchSyncClient()
        {
            this.logger = RamphastosLogging.GetLogger(typeof(JsonDiffPatchSyncClient));
        }

        /// <summary>
        /// Update the entire view-model in the view.
        /// </summary>
        /// <param name="newViewModel">Updated model to be pushed to client.</param>
        public override void UpdateViewModel(RamphastosViewModel newViewModel)
        {
            try
            {
                // Task.Run followed by Wait blocks the calling thread until the whole sequence
                // finishes. An exception inside surfaces from Wait wrapped in an
                // AggregateException and is caught below.
                Task.Run(async () =>
                {
                    // The delay starts before the send, so the two overlap. With 10 ms and a 15 ms
                    // send, the later await returns at once; a 3 ms send leaves about 7 ms still
                    // to wait.
                    var notTooFast = Task.Delay(this.ViewModelUpdateDelayMS);

                    await this.ViewClient.UpdateViewModel(newViewModel, this.Controller);

                    // After updating the view we should wait about 10 ms
                    // so that the javascript part has time to process the various initialization parts (InitMainView...)
                    // If we don't do this, then we may propagate changes too quickly through the web-socket
                    // and the client may not be finished wiring up all the event handlers and be able 
                    // to respond to the update.
                    // We know if a client has finished wiring up its event handlers and making its subscriptions when it has returned without error from 'RequestUpdateOfControllerId'
                    // and we may then start propagating view updates.
                    await notTooFast;

                    // Runs only after both the send and the delay have completed.
                    newViewModel.TriggerInitializationOnJavaScriptSide();

                    //we need delay between TriggerInitializationOnJavaScriptSide and ExecuteCachedJavaScriptFunctionCalls
                    //for synchronized javascript init code
                    this.ExecuteCachedJavaScriptFunctionCalls(newViewModel);
                }).Wait();
            }
            catch (Exception e)
            {
                this.logger.Error("Error while trying to update view-model", e);
                // Checking for FatalErrorRootViewModel stops the recursive call from looping when
                // pushing the error screen itself fails. With any other FatalErrorStrategy, the
                // error is only logged.
                if (RamphastosConfig.FatalErrorStrategy == ObriLin.Core.Configuration.FatalErrorStrategy.ShowFatalErrorScreen && !(newViewModel is FatalErrorRootViewModel))
                {
                    var fatalErrorViewModel = new FatalErrorRootViewModel(e, "Applying a change coming from the client.", null);
                    this.UpdateViewModel(fatalErrorViewModel);
                }
            }
        }

        private void WriteDebugInfoToConsoleIfApplicable(string delta)
        {
            if (this.logger.IsDebugEnabled())
            {
                // Both bounds are exclusive, so a delta whose length equals either boundary is
                // never written.
                if (RamphastosConfig.DetailedSyncDebugConfig != null && delta.Length > RamphastosConfig.DetailedSyncDebugConfig.SyncInfoLowerBoundary && delta.Length < RamphastosConfig.DetailedSyncDebugConfig.SyncInfoUpperBoundary)
                {
                    // The counter increments whenever the length test passes, even if the output
                    // setting is neither Console nor Log and nothing gets written.
                    string message = (this.debugLogCount++) + " : " + delta;
                    if (RamphastosConfig.DetailedSyncDebugConfig.DetailedSyncDebugOutput == ObriLin.Core.Configuration.DetailedSyncDebugOutput.Console)
                    {
                        Console.WriteLine(message);
                    }
                    else if (RamphastosConfig.DetailedSyncDebugConfig.DetailedSyncDebugOutput == ObriLin.Core.Configuration.DetailedSyncDebugOutput.Log)
                    {
                        this.logger.Debug(message);
                    }
                }
            }
        }

        /// <summary>
        /// Propagate a single change in the view-model to the attached client update. This method 
        /// may be called as a direct result of a change in the view-model when the server side code is executing 
        /// as a closure callback either in an AMI, i.e. Ajax Method Invocation or in a normal HTML postback.
        /// </summary>
        /// <param name="ramphastosPath">The Ramphastos Path used by the client to dynamically bind a server side view-model to an HTML dom elements.</param>
        /// <param name="objectHash">Object hash on server side.</param>
        /// <param name="args">Parameters representing the change, i.e. a delta of the change.</param>
        /// <param name="connectionInfo">The connection info used for sending back to client can be used to send back to correct place even in more complex sync clients.</param>
        /// <param name="syncData">The original information received from the client that identifies the anchor location for the synchronization.</param>
        public override void PropagateChange(string ramphastosPath, string objectHash, AdvancedPropertyChangedEventArgs args, IConnectionInfo connectionInfo, ISyncDataFromClient syncData)
        {
            try
            {
                string delta = this.deltaCreator.CreateDelta(args);
                this.WriteDebugInfoToConsoleIfApplicable(delta);
                // No client sync data means the change is not answering a client delta. Only the
                // server delta is sent, with null in place of the original.
                if (syncData == null)
                {
                    this.PropagatePropertyDelta(new ChangeDeltaArgument(new JsonDiffPatchSyncDelta(ramphastosPath, delta, objectHash), null, connectionInfo));
                }
                else
                {
                    var javaScriptInformation = syncData as JsonDiffPatchSyncDataFromClient;
                    if (javaScriptInformation == null)
                    {
                        // Thrown inside the try, so a wrong sync data type ends in an error log
                        // and a resync instead of reaching the caller.
                        throw new ArgumentException("Expected syncInformation to be of type JsonDiffPatchOriginalInformation");
                    }
                    string originalDelta;
                    // With no old value, the client's delta is rewritten so its old value reads
                    // null, as AdjustDeltaForOldValueNullProblem describes.
                    if (args.OldValue == null)
                    {
                        originalDelta = this.AdjustDeltaForOldValueNullProblem(args.PropertyName, javaScriptInformation.Delta.OriginalDelta);
                    }
                    else
                    {
                        originalDelta = javaScriptInformation.Delta.OriginalDelta;
                    }
                    // The server delta uses ramphastosPath, while the client's delta keeps the
                    // path the client sent. Both carry the same objectHash.
                    this.PropagatePropertyDelta(new ChangeDeltaArgument(new JsonDiffPatchSyncDelta(ramphastosPath, delta, objectHash), new JsonDiffPatchSyncDelta(javaScriptInformation.RamphastosPath, originalDelta, objectHash), connectionInfo));
                }
            }
            catch (Exception ex)
            {
                this.logger.Error(string.Format("failed to propagate changes. Will trigger resync of view-model '{0}'.", ramphastosPath), ex);
                // Any failure, including delta creation, is answered by resyncing the whole
                // view-model at this path.
                this.ResyncViewModel(ramphastosPath);
            }
        }


        /// <summary>
        /// Propagate a single change in the view-model to the attached client update. This method 
        /// may be called as a direct result of a change in the view-model when the server side code is executing 
        /// as a closure callback either in an AMI, i.e. Ajax Method Invocation or in a normal HTML postback.
        /// </summary>
        /// <param name="ramphastosPath">The Ramphastos Path used by the client to dynamically bind a server side view-model to an HTML dom elements.</param>
        /// <param name="sender">Sender object.</param>
        /// <param name="objectHash">Object hash on server side.</param>
        /// <param name="e">Property Changed Event arguments.</param>
        /// <param name="connectionInfo">The connection info used for sending back to client can be used to send back to correct place even in more complex sync clients.</param>
        /// <param name="syncData">The original information received from the client that identifies the anchor location for the synchronization.</param>
        public override void PropagateChange(string ramphastosPath, object sender, string objectHash, PropertyChangedEventArgs e, IConnectionInfo connectionInfo, ISyncDataFromClient syncData)
        {
            try
            {
                string delta = this.deltaCreator.CreateDelta(sender, e);
                this.WriteDebugInfoToConsoleIfApplicable(delta);
                if (syncData == null)
                {
                    this.PropagatePropertyDelta(new ChangeDeltaArgument(new JsonDiffPatchSyncDelta(ramphastosPath, delta, objectHash), null, connectionInfo));
                }
                else
                {
                    var javaScriptInformation = syncData as JsonDiffPatchSyncDataFromClient;
                    if (javaScriptInformation == null)
                    {
                        throw new ArgumentException("Expected syncInformation to be of type JsonDiffPatchOriginalInformation");
                    }
                    string originalDelta;
                    var advancedPropertyChangedEventArg = e as AdvancedPropertyChangedEventArgs;
                    // Plain PropertyChangedEventArgs carry no old value. So in this overload the
                    // rewrite also runs whenever e is not an AdvancedPropertyChangedEventArgs.
                    if (advancedPropertyChangedEventArg == null || (advancedPropertyChangedEventArg != null && advancedPropertyChangedEventArg.OldValue == null))
                    {
                        originalDelta = this.AdjustDeltaForOldValueNullProblem(e.PropertyName, javaScriptInformation.Delta.OriginalDelta);
                    }
                    else
                    {
                        originalDelta = javaScriptInformation.Delta.OriginalDelta;
                    }
                    this.PropagatePropertyDelta(new ChangeDeltaArgument(new JsonDiffPatchSyncDelta(ramphastosPath, delta, objectHash), new JsonDiffPatchSyncDelta(javaScriptInformation.RamphastosPath, originalDelta, objectHash), connectionInfo));
                }
            }
            catch (Exception ex)
            {
                // Unlike the other overload, this one logs at warning level and only when that
                // level is enabled. It still always resyncs.
                if (this.logger.IsWarnEnabled())
                {
                    this.logger.Warn(string.Format("failed to propagate changes. Will trigger resync of view-model '{0}'.", ramphastosPath), ex);
                }
                this.ResyncViewModel(ramphastosPath);
            }
        }

        /// <summary>
        /// Underscore.js pens out the property change events received from the client.
        /// But it also removes a json-property with a null-value.
        /// However we cannot distinguish in the algorithm that we use to create deltas, whether a property has been removed,
        /// or if a property has changed to "null". The later being what the client has done in reality.
        /// To solve this problem we need to add the [null, ...] array, if the old value of the property we are creating a jsondiffpatch
        /// delta on is null (and yes, there is a slight change that people are using "null" as an actual value, in which case the 
        /// delta for this single event may be incorrect. In these situations your end user may not notice, since this delta only fixes the
        /// scrollbar-positions. Everyone else SHOULD be using "undefined" instead of "null", as in fact the standard
        /// mandates this.
        /// </summary>
        /// <param name="originalDelta">The original jsondiffpatch delta received from the client.</param>
        /// <param name="propertyName">The name of the changed property.</param>
        /// <returns>A new and adjusted jsondiffpatch delta string.</returns>
        public string AdjustDeltaForOldValueNullProblem(string propertyName, string originalDelta)
        {
            // The pattern matches the quoted property name, a colon, an opening bracket, one
            // single- or double-quoted string and a comma. Group 1 captures all of that text. The
            // property name is inserted into the pattern as given.
            var regularExpression = "(\"(?:" + propertyName + ")\":\\[(?:(?:\"[^\"]*\")|(?:'[^']*')),)";
            var regex = new Regex(regularExpression);
            //Match:                       "Name":["Dog",
            //Will not macth nested json 
            //Match:                       "Details":{"Name":["Husky"]}
            var matchGroup = regex.Match(originalDelta).Groups[1].Value;
            // Old values that are not strings, such as numbers, never match, so the delta comes
            // back unchanged.
            if (matchGroup == string.Empty)
            {
                return originalDelta;
            }
            // For Name and {"Name":["Dog","Cat"]}, the text "Name":["Dog", is replaced, giving
            // {"Name":[null,"Cat"]}. string.Replace swaps every occurrence of that exact text, not
            // only the first match.
            var newDelta = originalDelta.Replace(matchGroup, "\"" + propertyName + "\":" + "[null,");
            return newDelta;
        }

        /// <summary>
        /// Update the sharedObject in the view. This method may be called as a direct result of a change 
        /// to the shared objects or as a result of a client request. 
        /// </summary>
        /// <param name="id">The id of the shared object.</param>
        /// <param name="sharedObject">The whole shared object.</param>
        public override void UpdateSharedObject(string id, AdvancedNotifyingObject sharedObject)
        {
            // Sends the whole object rather than a delta. The final argument is passed as null.
            this.ViewClient.UpdateSharedObject(id, sharedObject, this.Controller, null);
        }

        protected virtual void PropagatePropertyDelta(ChangeDeltaArgument deltaArgument)
        {
            // Each delta is sent alone in a one-element list. The method is virtual, so a derived
            // client can change how delivery works.
            this.ViewClient.UpdateViewModelProperties(new System.Collections.Generic.List<ChangeDeltaArgument> { deltaArgument }, this.Controller);
        }

        /// <summary>
        /// Apply the delta received from the client in the view-model.
        /// </summary>
        /// <param name="ramphastosPath">Defines the view-model this delta belongs to.</param>
        /// <param name="delta">The delta to apply. Please notice that we are not exposing JToken in this API.</param>
        /// <param name="connectionInfo">The connection info is not currently used for anything in this method.</param>
        public void ApplyClientDiff(string ramphastosPath, JsonDiffPatchDelta delta, IConnectionInfo connectionInfo = null)
        {
            // Wraps the delta and its path into client sync data and hands both, with
            // connectionInfo unchanged, to the controller.
            var syncInformation = new JsonDiffPatchSyncDataFromClient(delta, ramphastosPath);
            this.Controller.ApplyClientChange(ramphastosPath, syncInformation, connectionInfo);
        }

        /// <summary>
        /// Apply the delta received from the client in the view-model.
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="syncDataFromClient">The information received from the client that defines the view-model the delta should be applied in.</param>
        /// <param name="connectionInfo">The connection info is not currently used for anything in this method.</param>
        public override void DoApplyClientChange(RamphastosViewModel viewModel, ISyncDataFromClient syncDataFromClient, IConnectionInfo connectionInfo = null)
        {
            var syncInformation = syncDataFromClient as JsonDiffPatchSyncDataFromClient;
            // Checks the type before use, so a wrong sync data type throws ArgumentException
            // before any change is applied.
            if (!(syncDataFromClient is JsonDiffPatchSyncDataFromClient))
            {
                throw new ArgumentException("Expected syncInformation to be of type JsonDiffPatchOriginalInformation");
            }
            // Changes the given view-model in place through JsonDiffPatchDelta.Apply, under that
            // delta's own lock.
            syncInformation.Delta.Apply(viewModel);
        }

        public override async Task RequestHtmlDomSnapshotAsync(Guid resultGuid)
        {
            // Forwards the request unchanged to the view client together with this client's
            // controller.
            await ViewClient.RequestHtmlDomSnapshot(resultGuid, Controller);
        }
    }
}
