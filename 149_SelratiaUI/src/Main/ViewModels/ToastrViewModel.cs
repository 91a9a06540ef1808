/*
 * Keeps the list of open toast notifications and a running count, and mirrors each change to the
 * JavaScript side through dynamic calls on JavaScriptViewModel. OpenToastr and OpenProgressToastr
 * add a toast and raise the count. The remove, clear-all and cancel commands run a toast's
 * OnCancelAction when it is not done. Remove and clear-all also lower or reset the count, while
 * cancel leaves the toast listed and sets its progress to Cancelled. Each change of Notifications
 * raises OnNotificationsChanged.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Main.Models;
using ObriLin.Core.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Main.ViewModels
{
    using Toastr = Selratia.Ui.Main.Models.Toastr;

    public class ToastrViewModel : ColibriViewModel
    {
        private readonly IColibriLoggerSingleton log;

        public event EventHandler<EventArgs>? OnNotificationsChanged;
        #region Properties

        /// <summary>
        /// Counts open toasts: the two open methods add one, removing a toast subtracts one, and
        /// clearing all resets it to zero.
        /// </summary>
        private int notifications;
        /// <summary>
        /// Amount of open toastr that may have any text in it.
        /// </summary>
        public int Notifications
        {
            get { return notifications; }
            set
            {
                // The event fires after every assignment, even when the value stays the same.
                SetValue(ref notifications, value);
                NotificationsChanged(EventArgs.Empty);
            }
        }

        private ImprovedObservableCollection<Toastr> toastrList;
        public ImprovedObservableCollection<Toastr> ToastrList
        {
            get { return toastrList; }
            set { SetValue(ref toastrList, value); }
        }
        #endregion

        /// <summary>
        /// The list and count start empty; the Notifications assignment already raises the event,
        /// though no outside handler can be attached yet.
        /// </summary>
        public ToastrViewModel(IColibriLoggerSingleton log) : base()
        {
            this.WatchPropertyChanges = true;

            this.log = log;

            ToastrList = new ImprovedObservableCollection<Toastr>();
            Notifications = 0;
        }

        #region Commands

        private RamphastosParameterCommand<string> removeToastrCommand;
        public RamphastosParameterCommand<string> RemoveToastrCommand
        {
            get
            {
                // Matches the string id, parsed as a Guid, against each toast and handles only the
                // first match. An id that does not parse matches nothing, so the command does
                // nothing for it.
                return removeToastrCommand ?? CreateCommand(ref removeToastrCommand, id =>
                {
                    try
                    {
                        // Iterates over a copy so the toast can be removed from ToastrList inside
                        // the loop without breaking the enumeration.
                        foreach (var toastr in ToastrList.ToList())
                        {
                            if (Guid.TryParse(id, out Guid idLong))
                                if (toastr.Id == idLong)
                                {
                                    if (!toastr.IsDone)
                                    {
                                        try
                                        {
                                            // An OperationCanceledException from the cancel action
                                            // is only logged at debug level; any other exception
                                            // reaches the outer catch, and the toast then stays in
                                            // the list.
                                            toastr.OnCancelAction?.Invoke();
                                        }
                                        catch (OperationCanceledException ex)
                                        {
                                            log.DebugFormat(ex.Message);
                                        }
                                    }
                                    #region Eliminate this toastr
                                    ToastrList.Remove(toastr);
                                    Notifications = Notifications - 1;
                                    // The JavaScript side is told to remove the toast only when
                                    // the toast has a cancel action.
                                    if (toastr.OnCancelAction != null)
                                    {
                                        ((dynamic)JavaScriptViewModel).removeToastr(toastr.Id.ToString());
                                    }
                                    #endregion
                                    break;
                                }
                        }
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Global, nameof(RemoveToastrCommand));
                    }
                }, nameof(RemoveToastrCommand));
            }
        }

        private RamphastosVoidCommand clearAllToastrsCommand;
        public RamphastosVoidCommand ClearAllToastrsCommand
        {
            get
            {
                // Runs the cancel action of every toast not yet done. The collection is replaced
                // only after all of them have run, so a failing action other than
                // OperationCanceledException leaves the list and count unchanged.
                return clearAllToastrsCommand ?? CreateCommand(ref clearAllToastrsCommand, () =>
                {
                    try
                    {
                        foreach (var toastr in ToastrList.ToList())
                        {
                            if (!toastr.IsDone)
                            {
                                try
                                {
                                    toastr.OnCancelAction?.Invoke();
                                }
                                catch (OperationCanceledException ex)
                                {
                                    log.DebugFormat(ex.Message);
                                }
                            }

                        }
                        // A new collection is assigned instead of clearing the old one, so
                        // property-change notification for ToastrList is raised through SetValue.
                        ToastrList = new ImprovedObservableCollection<Toastr>();
                        Notifications = 0;
                        ((dynamic)JavaScriptViewModel).clearAllToastrs();
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Global, nameof(ClearAllToastrsCommand));
                    }
                }, nameof(ClearAllToastrsCommand));
            }
        }

        private RamphastosParameterCommand<string> cancelProgressCommand;
        public RamphastosParameterCommand<string> CancelProgressCommand
        {
            get
            {
                // Cancels only the first toast matching the parsed id, and only if it is not done.
                // The toast stays in the list with its message set to Cancelled and progress set
                // to 0 of 0.
                return cancelProgressCommand ?? CreateCommand<string>(ref cancelProgressCommand, id =>
                {
                    try
                    {
                        foreach (var toastr in ToastrList.ToList())
                        {
                            if (Guid.TryParse(id, out Guid idLong))
                                if (toastr.Id == idLong)
                                {
                                    if (!toastr.IsDone)
                                    {
                                        try
                                        {
                                            toastr.OnCancelAction?.Invoke();
                                            // Runs only when the cancel action did not throw, and
                                            // it includes UpdateToastrProgress's 100 ms pause.
                                            UpdateToastrProgress(idLong, LiteralsResx.Cancelled, 0, 0);
                                        }
                                        catch (OperationCanceledException ex)
                                        {
                                            log.DebugFormat(ex.Message);
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Global, nameof(CancelProgressCommand));
                    }
                }, nameof(CancelProgressCommand));
            }
        }
        #endregion

        /// <summary>
        /// Adds the toast before telling the JavaScript side, so the list already holds it when
        /// openToast runs.
        /// </summary>
        public void OpenToastr(Toastr toastr)
        {
            ToastrList.Add(toastr);
            Notifications = Notifications + 1;
            ((dynamic)JavaScriptViewModel).openToast(toastr);
        }
        /// <summary>
        /// Same as OpenToastr, but the JavaScript side opens a progress toast, which
        /// UpdateToastrProgress can later change through the toast's Id.
        /// </summary>
        public void OpenProgressToastr(Toastr toastr)
        {
            ToastrList.Add(toastr);
            Notifications = Notifications + 1;
            ((dynamic)JavaScriptViewModel).openProgressToast(toastr);
        }

        /// <summary>
        /// Updates only the first toast with the given id and does nothing when none matches;
        /// errors are shown and logged, not rethrown.
        /// </summary>
        public void UpdateToastrProgress(Guid toastId, string message, int progressMax, int progressValue)
        {
            try
            {
                var toastr = ToastrList.ToList().Where(toastr => toastr.Id == toastId);
                foreach (var t in toastr)
                {
                    t.MaxProgress = progressMax;
                    t.ProgressValue = (progressValue);
                    t.Message = (message);

                    // UI seems unable to catch up with updating the toastr animation fast enough when the resulting message was produced too fast
                    // So give a small delay
                    Thread.Sleep(100);
                    // Run the JS updates via the main JavaScriptViewModel
                    ((dynamic)JavaScriptViewModel).updateProgressToast(t);

                    break;
                }
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(log, e, ColibriModule.ColibriModuleEnum.Global, nameof(UpdateToastrProgress));
            }
        }

        /// <summary>
        /// Overriding this changes how count changes are announced, since every Notifications
        /// assignment goes through it.
        /// </summary>
        protected virtual void NotificationsChanged(EventArgs e)
        {
            OnNotificationsChanged?.Invoke(this, e);
        }
    }
}
