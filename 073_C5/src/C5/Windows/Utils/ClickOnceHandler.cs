/*
 * Reads ClickOnce deployment data and manages optional language packs for a network-deployed
 * application. Each instance captures the activation and update URIs once, at construction; query
 * parameters and a derived endpoint are parsed from the activation URI, and a background request
 * goes to the update location. On the static side, a worker builds a shared, cached map of
 * language code to installed state under a lock, and the completion handler rebuilds a menu from
 * it. Clicking a language asks the user, shows a progress form and downloads the pack on another
 * worker. GetOptionalLanuages must run first, because it stores the parent form and callback those
 * handlers use.
 */
using Selratia.Domain.ColibriApp;
using Selratia.Domain.Tuples;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraBars;
using Microsoft.ApplicationBlocks.UIProcess;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Localization.Abstractions;
using Selratia.Utils;
using DevExpress.XtraEditors;
namespace C5.Windows.Utils
{
    public class ClickOnceHandler
    {
        /// <summary>
        /// Marker searched for in the activation URI; everything before it becomes the base of the
        /// address returned by GetDatabaseConnection.
        /// </summary>
        private const string ColibriClickOnceUrl = "/Colibri/";
        /// <summary>
        /// May be null when no object factory is registered, which is why every logging call uses
        /// the null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(ClickOnceHandler));
        /// <summary>
        /// Stays null unless the application is network deployed and has an activation URI.
        /// </summary>
        private readonly string activationUri;
        private readonly string updateLocation;
        private static Form parent;
        /// <summary>
        /// Cached across every call of GetOptionalLanuages: built once by the first language
        /// worker, then only updated by downloads. Access is guarded by OptionalLanguagesLock.
        /// </summary>
        private static IDictionary<string, bool> optionalLanguages;
        private static readonly object OptionalLanguagesLock = new object();
        /// <summary>
        /// Raised with null sender and null arguments after a language pack downloads successfully.
        /// </summary>
        private static EventHandler onAvailableLanguageChanged;

        public ClickOnceHandler()
        {
            if (ColibriApplication.IsNetworkDeployed)
            {
                if (ColibriApplication.DeploymentActivationUri != null)
                {
                    activationUri = ColibriApplication.DeploymentActivationUri.AbsoluteUri;
                    log?.Debug("ActivationUri: " + activationUri);
                }
                if (ColibriApplication.DeploymentUpdateLocation != null)
                {
                    updateLocation = ColibriApplication.DeploymentUpdateLocation.AbsoluteUri;
                    log?.Debug("UpdateLocation: " + updateLocation);
                }
            }
        }

        /// <summary>
        /// Splits the query on '&amp;' and then on '='. Only pieces that contain '=' are kept, keys
        /// are lowercased and values are URL-decoded, and a later duplicate key overwrites an
        /// earlier one. Example: a query of ?Db=Main&amp;User=x%20y gives {"db": "Main", "user": "x
        /// y"}. The result is empty when there is no activation URI or no query.
        /// </summary>
        public IDictionary<string, string> GetQueryStringParametersCollection()
        {
            IDictionary<string, string> parameters = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(activationUri))
            {
                string query = new Uri(activationUri).Query;
                if (!string.IsNullOrEmpty(query))
                {
                    string[] parametersSplitted = query.Split('&');
                    bool first = true;
                    foreach (string parameter in parametersSplitted)
                    {
                        string[] parameterSplitted = parameter.Split('=');
                        if (parameterSplitted.Length > 1)
                        {
                            // Uri.Query keeps its leading '?', so only the first key that has a
                            // value needs it trimmed.
                            if (first)
                            {
                                first = false;
                                if (parameterSplitted[0].Contains("?"))
                                    parameterSplitted[0] = parameterSplitted[0].Trim('?');
                            }

                            parameters[parameterSplitted[0].ToLower()] = HttpUtility.UrlDecode(parameterSplitted[1]);
                        }
                    }
                }
            }

            return parameters;
        }

        /// <summary>
        /// Example: for an activation URI whose text before /Colibri/ is P, the result is P
        /// followed by /WebApiDbAccess. Returns null when there is no activation URI or when the
        /// marker is missing or at position 0.
        /// </summary>
        public string GetDatabaseConnection()
        {
            if (!string.IsNullOrEmpty(activationUri))
            {
                int idx = activationUri.IndexOf(ColibriClickOnceUrl, StringComparison.Ordinal);
                if (idx > 0)
                {
                    return activationUri.Substring(0, idx) + "/WebApiDbAccess";
                }
            }

            return null;
        }

        /// <summary>
        /// Fire-and-forget: no completion handler is attached, so the outcome only shows up in the
        /// debug log.
        /// </summary>
        public void SendNoCacheRequest()
        {
            BackgroundWorker noCacheRequestworker = new AbortableBackgroundWorker();
            noCacheRequestworker.DoWork += noCacheRequestworker_DoWork;
            noCacheRequestworker.RunWorkerAsync();
        }

        /// <summary>
        /// Blocks the worker thread until the HTTP request finishes, so the UI thread never waits
        /// on it.
        /// </summary>
        void noCacheRequestworker_DoWork(object sender, DoWorkEventArgs e)
        {
            // to keep dotnet 4.0 and 4.5 compatible we use our own way to run an async method synchronously
            Task.Run(async () => await noCacheRequestworker_DoWorkInternalAsync()).Wait();
        }

        async Task noCacheRequestworker_DoWorkInternalAsync()
        {
            if (!string.IsNullOrEmpty(updateLocation))
            {
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        client.DefaultRequestHeaders.Add("Pragma", "no-cache");
                        HttpResponseMessage result = await client.GetAsync(updateLocation);
                        if (result.IsSuccessStatusCode)
                        {
                            log?.DebugFormat("Request to {0} succeeded.", updateLocation);
                        }
                        else
                        {
                            log?.DebugFormat("Request to {0} failed. Status code: {1}. Reason: {2}", updateLocation, result.StatusCode, result.ReasonPhrase);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log?.Debug("Request to " + updateLocation + " failed.", ex);

                }
            }
        }

        public static void GetOptionalLanuages(BarSubItem barSubItemLanguagePacks, Form parentForm)
        {
            GetOptionalLanuages(barSubItemLanguagePacks, parentForm, null);
        }

        /// <summary>
        /// Overwrites the static parent form and callback on every call, so the most recent
        /// caller's form and handler are the ones used. The menu item is passed to the worker as
        /// its argument, so the completion handler receives it as the result.
        /// </summary>
        public static void GetOptionalLanuages(BarSubItem barSubItemLanguagePacks, Form parentForm, EventHandler eventHandler)
        {
            parent = parentForm;
            onAvailableLanguageChanged = eventHandler;
            if (!ColibriApplication.IsNetworkDeployed)
            {
                barSubItemLanguagePacks.Visibility = BarItemVisibility.Never;
                return;
            }
            BackgroundWorker languageWorker = new AbortableBackgroundWorker();
            languageWorker.DoWork += languageWorker_DoWork;
            languageWorker.RunWorkerCompleted += languageWorker_RunWorkerCompleted;
            languageWorker.RunWorkerAsync(barSubItemLanguagePacks);
        }

        static void languageWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Attention! We need to lock the entire method, because we are running multithreaded.
            // Otherwise we cannot guarantee to return the available optional languages correctly.
            lock (OptionalLanguagesLock)
            {
                // Only the first run probes the installed state. Later runs reuse the map, even if
                // a pack was installed some other way.
                if (optionalLanguages == null)
                {
                    optionalLanguages = new Dictionary<string, bool>();
                    string[] languages = ColibriLanguage.AllLanguages().Select(i => i.LanguageCode).ToArray(); // Avoid modifying of collection while iterating
                    foreach (string language in languages)
                    {
                        try
                        {
                            // A language whose probe throws is left out of the map, so it never
                            // gets a menu entry.
                            bool alreadyInstalled = ColibriApplication.IsFileGroupDownloaded(language);
                            optionalLanguages.Add(language, alreadyInstalled);
                        }
                        catch (Exception ex)
                        {
                            log?.Debug(ex);
                        }
                    }
                }

                // Hands the menu item through unchanged, so the completion handler knows which
                // menu to rebuild.
                e.Result = e.Argument;
            }
        }

        static void languageWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (OptionalLanguagesLock)
            {
                // Runs on the thread that started the worker, so the menu is rebuilt on the UI thread.
                if (e.Error == null && e.Result is BarSubItem barSubItemLanguages)
                {
                    barSubItemLanguages.Visibility = BarItemVisibility.Always;

                    // Clearing first keeps repeated calls from adding duplicate entries.
                    barSubItemLanguages.ItemLinks.Clear();
                    foreach (KeyValuePair<string, bool> entry in optionalLanguages)
                    {
                        try
                        {
                            // A code that CultureInfo does not recognise throws, and that entry is
                            // skipped by the catch below.
                            string linkCaption = new CultureInfo(entry.Key.ToLower()).DisplayName;
                            BarCheckItem menuLanguage = new BarCheckItem {Caption = linkCaption, Tag = entry.Key, Checked = entry.Value};
                            barSubItemLanguages.AddItem(menuLanguage);
                            menuLanguage.ItemClick += menuItemLanguage_ItemClick;
                        }
                        catch (Exception ex)
                        {
                            log?.Debug(ex);
                        }
                    }

                    // Hides the submenu when no entry could be created, for example when the map
                    // is empty.
                    if (barSubItemLanguages.LinksPersistInfo.Count == 0)
                    {
                        barSubItemLanguages.Visibility = BarItemVisibility.Never;
                    }
                }
            }
        }

        static void menuItemLanguage_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.Item is BarCheckItem barCheckItem)
            {
                // The check item was activated while deactivated / undone changes
                if (barCheckItem.Checked == false)
                {
                    barCheckItem.Checked = true;
                    return;
                }
                if (e.Item?.Tag is string)
                {
                    if (MessageBoxHelper.Instance.YesNoQuestion(string.Format(Literals.Instance.GetLiteral("DOWNLOAD_LANGUAGE_PACK"), e.Item.Caption)) == DialogResult.Yes)
                    {
                        try
                        {
                            BackgroundWorker convertWorker = new AbortableBackgroundWorker();
                            convertWorker.DoWork += worker_DoWork;
                            convertWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
                            // The check item is stored in the form's Tag, so the download worker
                            // can find the language code and reset the check state if the download
                            // fails.
                            XtraForm frmInfo = new XtraForm {Text = string.Format(Literals.Instance.GetLiteral("DOWNLOADING_LANGUAGE_PACK"), e.Item.Caption), Size = new System.Drawing.Size(260, 60), MaximumSize = new System.Drawing.Size(260, 60), MinimumSize = new System.Drawing.Size(260, 60), ControlBox = false, Tag = barCheckItem};
                            // Relies on parent having been set by GetOptionalLanuages; an MDI
                            // container gets the progress form as a child window.
                            if (parent.IsMdiContainer)
                                frmInfo.MdiParent = parent;
                            MarqueeProgressBarControl progressBar = new MarqueeProgressBarControl {Size = new System.Drawing.Size(244, 22), Dock = DockStyle.Fill};
                            frmInfo.Controls.Add(progressBar);
                            frmInfo.Show();
                            // The progress form is both the worker's argument and its result, so
                            // the completion handler can close it.
                            convertWorker.RunWorkerAsync(frmInfo);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(string.Format(Literals.Instance.GetLiteral("DOWNLOAD_LANGUAGE_PACK_FAILED"), e.Item.Caption));
                            // Setup failed before any download started, so the menu entry goes
                            // back to unchecked.
                            barCheckItem.Checked = false;
                            log?.Error(ex);
                        }
                    }
                    else
                    {
                        // Declining the question undoes the check made by the click.
                        barCheckItem.Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the progress form whether the download succeeded or failed, because the result is
        /// set before the download starts.
        /// </summary>
        static void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result is XtraForm frmInfo)
                frmInfo.Close();
        }

        static void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Argument is XtraForm frmInfo)
            {
                // Set before downloading so the progress form is still returned if
                // DownloadFileGroup throws.
                e.Result = frmInfo;
                if (frmInfo.Tag is BarCheckItem barCheckItem && barCheckItem.Tag is string languageCode)
                {
                    try
                    {
                        ColibriApplication.DownloadFileGroup(languageCode);
                        if (optionalLanguages != null && optionalLanguages.ContainsKey(languageCode))
                        {
                            // Updates the cached map only for codes already in it, so a later menu
                            // rebuild shows the pack as installed.
                            optionalLanguages[languageCode] = true;
                            onAvailableLanguageChanged?.Invoke(null, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Literals.Instance.GetLiteral("DOWNLOAD_LANGUAGE_PACK_FAILED"), barCheckItem.Caption));
                        barCheckItem.Checked = false;
                        // Marks the language as not installed, so the next menu rebuild shows it
                        // unchecked.
                        if (optionalLanguages != null && optionalLanguages.ContainsKey(languageCode))
                            optionalLanguages[languageCode] = false;
                        log?.Error(ex);
                    }
                }
            }
        }
    }
}
