/*
 * Handles ribbon and menu clicks for the main window, mostly by forwarding them to the main
 * controller, and runs the window's exit, disconnect, language-switch and status-bar logic. The
 * exit, disconnect and language paths share one order: save open folders, user settings and form
 * layout, log out through ILoginStateController, and only then exit or restart the process. A
 * timer keeps the status bar showing memory use and the current spectrometer. A test submenu built
 * in code adds clipboard compression, memory-stress and form-launch actions. UserSettings.Instance
 * and OpenFoldersKeeper.Instance are the shared state that every save path writes.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Diagnostics.Windows;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Client.UI;
using Selratia.Controls.UI;
using Selratia.Domain;
using Selratia.Domain.AppState;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui;
using Selratia.Ui.Forms.WinApp;
using Selratia.Ui.Message.MessageBoxEx;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;
using Selratia.Utils;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.Serialization;

namespace Selratia.Client
{
	public partial class ColibriMainForm : RootForm
	{
		/// <summary>
		/// Like most handlers below, this only forwards to MainController; the cast throws
		/// InvalidCastException if TheMainController holds a different implementation.
		/// </summary>
		private void NewColorantSetItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewColorantSet();
		}

		private void DBAdminItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToDBAdmin(false);
		}

		private void UserAdminItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToUserAdmin(false);
		}

		private void menuItemGroupAdmin_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToGroupAdmin(false);
		}

		private void menuItemRoleAdmin_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToRoleAdmin(false);
		}

		private void InstrumentSettingsItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToInstrumentConfiguration();
		}

		private void HelpItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToHelp();
		}

		private void menuItemUpdateCheck_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Goes through TheMainController directly, so unlike its neighbours this handler needs
			// no cast.
			TheMainController.CheckForUpdate(true);
		}

		private void AboutBoxBarItem_Click(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToAboutBox(false);
		}

		private void menuItemCatalogAdmin_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditCatalog(false);
		}

		private void menuItemCreateDatabase_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToCreateDatabase();
		}

		private void barItemStandardAdmin_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditStandard(false);
		}

		/// <summary>
		/// Returns true on every path that returns; when all MDI children close, the process is
		/// restarted and exits, so the caller never sees a return value.
		/// </summary>
		public bool DbDisconnect(bool showErrors)
		{
				// With no persistence layer there is nothing to save or log out of, so the user
				// goes straight to the login screen.
				if (!SelratiaPersistenceManager.IsInitialized)
				{
					TheMainController.ToLogin();
					return true;
				}
				// Saves all state before any window closes, so the saved layout and settings still
				// reflect what was open.
				TheMainController.State.Save();
				OpenFoldersKeeper.Instance.SaveToDisk();
				
				UserSettings.Instance.Save();

				UIFormsBO.DefaultInstance.FormKeeperSet.Save(this);

				ObjectFactory.Create<ColibriWindowsApplication>().OnBeforeApplicationExit(this, null);

				// Walks backwards and reads MdiChildren again at each step because each close
				// shrinks the array; walking forwards from 0 would skip children or run past the
				// end.
				for (int i = MdiChildren.Length - 1; i >= 0; i--)
				{
					MdiChildren[i].Close();
				}

				// A child can cancel its own close; if any stays open, the logout and restart are
				// skipped and the user stays connected.
				if (MdiChildren.Length == 0)
				{
					// Task.Run moves the async logout onto the thread pool, so blocking the UI
					// thread with Wait cannot deadlock on a continuation that needs that thread.
					Task.Run(() => ObjectFactory.Create<ILoginStateController>().ToLogoutStateAsync(CancellationToken.None)).Wait();
					
					// Restart starts a new instance; Environment.Exit then ends this process at
					// once, with exit code 1.
					Application.Restart();
					ShutDownNotifier.WantToShutDown();
					Environment.Exit(1);
				}

				return true;
		}

		private void menuItemBatchRecipeUpdate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToBatchRecipeUpdate(false);
		}

		private void BarButtonRecipeSearch_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToExtendedSearch(false);
		}

		private void BarItemTinting_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToTinting();
		}

		private void MenuItemManualDispense_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToManualTinting(false);
		}

		private void MenuItemRecipeSearchConfig_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToRecipeSearchConfiguration(false);
		}



		private void buttonNewMasterStandard_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewMasterStandard(false);
		}

		private void menuItemNewStandardFromTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewStandardFromTemplate(false);
		}

		private void menuItemRegistration_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToRegistration(false);
		}

		/// <summary>
		/// Passes the logged-in user's id taken from the claims principal, so the dialog changes
		/// that user's own password.
		/// </summary>
		private void barItemChangePassword_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToChangePassword(ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.UserId(), false);
		}

		private void ColibriMainForm_FormClosing(object sender, FormClosingEventArgs closingEventArgs)
		{
			// Delegates to the static version so the same closing logic can run with any
			// ColibriMainForm instance.
			ColibriMainForm_FormClosingInternal(this, closingEventArgs);
		}

		internal static void ColibriMainForm_FormClosingInternal(ColibriMainForm instance, FormClosingEventArgs closingEventArgs)
		{
			var colibriPermissions = ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal;
			// Users without the exit permission cannot close the window; this cancellation also
			// skips the confirm dialog and all saving below.
			if (!colibriPermissions.HasColibriPermission(Permission.ExitApplicationAllowed))
			{
				closingEventArgs.Cancel = true;
			}


			// Closes started by Application.Exit skip the confirmation and the save block.
			if (closingEventArgs.CloseReason != CloseReason.ApplicationExitCall && !closingEventArgs.Cancel)
			{
				if (UserSettings.Instance.ConfirmClose)
				{
					string message = LiteralsResx.CLOSE_COLIBRI;
					Selratia.Ui.Message.MessageBoxEx.MessageBoxExResult ok = MessageBoxHelper.Instance.YesAllYesNoQuestionInvoked(instance,
						message);
				
					// A No answer lets the close go ahead, and any other answer cancels it;
					// ticking the save-answer box with No turns the confirmation off for later
					// closes.
					if (ok.Button == Selratia.Ui.Message.MessageBoxEx.MessageBoxExResult.ButtonEnum.No)
					{
						if (ok.SaveAnswer)
						{
							UserSettings.Instance.ConfirmClose = false;
						}
					}
					else
					{
						closingEventArgs.Cancel = true;
					}
				}


				// Same save-then-logout order as DbDisconnect, plus the settings-file cache;
				// Environment.Exit ends the process, so nothing after this block runs on this
				// path.
				if (!closingEventArgs.Cancel)
				{
						OpenFoldersKeeper.Instance.SaveToDisk();
						UserSettings.Instance.Save();
						UIFormsBO.DefaultInstance.FormKeeperSet.Save(instance);
						var settingsFileAccessor = ObjectFactory.Create<ISettingsFileAccessor>();
						settingsFileAccessor.SaveCache();
						Task.Run(() => ObjectFactory.Create<ILoginStateController>().ToLogoutStateAsync(CancellationToken.None)).Wait();
						Application.Exit();
						Environment.Exit(1);
				}

			}
			// Reached only when the close was cancelled or came from Application.Exit, because the
			// save path has already exited the process.
			ShutDownNotifier.WantToShutDown();
		}

		private void ColibriMainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Unsubscribes itself so the handler cannot run a second time for this form.
			FormClosed -= ColibriMainForm_FormClosed;
		}

		private void menuItemSelveRa_ItemClick_1(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToSelveRaImport();
		}

		private void menuItemLargoMatch_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToLargoMatchImport();
		}

		private void menuItemLargoRFL_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToLargoRFLImport();
		}

		private void menuItemSelveRa_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToQTXImport(false);
		}

		private void menuItemIMatchImport_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToIMatchImport();
		}

		private void menuItemIfrxRecipeImport_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToIFRXImport();
		}

		private static void menuItemSkin_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Skin items carry the skin name in Tag; items without a string Tag are ignored
			// silently.
			object tag = e.Item?.Tag;
			if (tag is string skinName) {
				UI.Skins.SetSkinTo(skinName);
				// Storing the name in UserSettings lets the next settings save keep the chosen
				// skin.
				UserSettings.Instance.Skin = skinName;
			}
		}

		private void menuItemLanguage_ItemClick(object sender, ItemClickEventArgs e)
		{
			object tag = e.Item?.Tag;
			// Language items carry the language code in Tag; without it nothing is changed, and
			// only a log entry is written.
			if (tag is not string newLanguageCode)
			{
				Log?.Info("menuItemLanguage_ItemClick: tag cannot be read");
				return;
			}

			try
			{
				ILanguageService19 languageService;
				Log?.InfoFormat("menuItemLanguage_ItemClick: newLanguageCode: {0}",newLanguageCode);

				languageService = ObjectFactory.Create<ILanguageService19>();
				
				((BarCheckItem)e.Item).Checked = false;

				// Takes the current language from the user's claims culture and falls back to the
				// thread's current culture, keeping only its two-letter code.
				ColibriLanguage currentUserLanguageCode = ColibriLanguage.FromCodeOrDefault((PrincipalExtension.TryGetCultureOrDefault(
					ColibriClaimsPrincipalProvider.ClaimsPrincipal) ?? CultureInfo.CurrentCulture).TwoLetterISOLanguageName);

				ColibriLanguage newLanguage = ColibriLanguage.FromCodeOrDefault(newLanguageCode);
				Log?.InfoFormat("menuItemLanguage_ItemClick: currentUserLanguageCode: {0} - new language: '{1}'",currentUserLanguageCode,newLanguage);
				// First compares the raw tag text, so a click on the language already in use only
				// logs and returns.
				if (newLanguageCode != currentUserLanguageCode.LanguageCode)
				{
					// The tag can differ from the current code as text and still resolve to the
					// same ColibriLanguage; that case is logged as a warning and nothing changes.
					if (newLanguage.LanguageCode != currentUserLanguageCode.LanguageCode)
					{
						ApplyResourcesToEverything();

						// The user is asked before anything is stored; on No the language stays
						// and the clicked item stays unchecked.
						var changeOkAnswer = MessageBoxHelper.Instance.YesNoQuestion(LiteralsResx.LANGUAGE_CHANGE_OK);
						
						if (changeOkAnswer == DialogResult.Yes)
						{
							Application.UseWaitCursor = true;

							// Clears every language check and then checks only the clicked item,
							// so the check mark moves only after the user confirms.
							foreach (BarItemLink control in barSubItemLanguage.ItemLinks)
							{
								((BarCheckItem)control.Item).Checked = false;
							}

							((BarCheckItem)e.Item).Checked = true;

							// Stores the new language through the service on the thread pool and
							// blocks until it finishes, so the restart below cannot start before
							// the language has been saved.
							Task<ColibriLanguage> languageTask = Task.Run(() => languageService.CheckChangeAndStoreUserLanguageAsync(ColibriLanguage.FromCodeOrDefault(newLanguageCode)));
							languageTask.Wait();

							OpenFoldersKeeper.Instance.SaveToDisk();

							UserSettings.Instance.Save();
							var settingsFileAccessor = ObjectFactory.Create<ISettingsFileAccessor>();
							settingsFileAccessor.SaveCache();
							// The new language takes effect in the restarted instance; settings
							// are saved first so the new process reads them.
							Application.Restart();
						}
					}
					else
					{
						((BarCheckItem)e.Item).Checked = false;
						Log?.WarnFormat("menuItemLanguage_ItemClick ChangeToLanguageAndSaveOnDbAsync {0}->{1} => no change!?", currentUserLanguageCode,newLanguageCode);
					}
				}
				else
				{
					Log?.InfoFormat("menuItemLanguage_ItemClick: newLanguageCode: {0} is the same as the currentUserLanguageCode: {1}", newLanguageCode, currentUserLanguageCode);
				}
			}
			catch (Exception exception)
			{
				// Any failure in the steps above, including the language-storing task, ends here
				// and shows an error naming the requested code.
				Log?.Error("menuItemLanguage_ItemClick", exception);
				string message = Literals.Instance.GetLiteral(LiteralsResx.LANGUAGE_CHANGE_NOT_OK,newLanguageCode);
				MessageBoxHelper.Instance.ErrorWithCaption(
					message,
					LiteralsResx.LANGUAGE_CHANGE_NOT_OK_TITLE);
			}
		}

		private void menuItemEditCosts_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditCosts(false);
		}

		private void menuItemEditTintStrength_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditTintStrengths(false);
		}

		private void barItemChangeDefaultGroup_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToChangeDefaultGroup(false);
		}

		private void menuItemNewQCTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewQCTemplate(false);
		}

		private void menuItemEditQCTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditQCTemplate(false);
		}

		private void menuItemNewStandardTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewStandardTemplate(false);
		}

		private void menuItemEditStandardTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditStandardTemplate(false);
		}

		private void menuItemNewJobReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewJobReportTemplate(false);
		}

		private void menuItemEditJobReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditJobReportTemplate(false);
		}

		private void menuItemNewAdvancedJobReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewAdvancedJobReportTemplate();
		}

		private void menuItemEditAdvancedJobReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditAdvancedJobReportTemplate(false);
		}

		private void menuItemNewStandardReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewStandardReportTemplate(false);
		}

		private void menuItemEditStandardReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditStandardReportTemplate(false);
		}

		private void menuItemNewAdvancedStandardReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewAdvancedStandardReportTemplate();
		}

		private void menuItemEditAdvancedStandardReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditAdvancedStandardReportTemplate(false);
		}

		private void menuItemNewRecipeReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewRecipeReportTemplate(false);
		}

		private void menuItemEditRecipeReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditRecipeReportTemplate(false);
		}

		private void menuItemNewAdvancedRecipeReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewAdvancedRecipeReportTemplate();
		}

		private void menuItemEditAdvancedRecipeReportTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditAdvancedRecipeReportTemplate(false);
		}

		private void menuItemEditQCJob_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToEditQCJob();
		}

		private void menuItemCxF_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToImportCxF();
		}

		private void menuItemCxF3_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToImportCxF3();
		}

		private void barItemResetUI_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToResetUI();
		}

		private void buttonNewMeasurement_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToNewMeasurement(false);
		}

		private void barButtonItemDispenserMaintenance_ItemClick(object sender, ItemClickEventArgs e)
		{
			((MainController)TheMainController).ToDispenserMaintenance(false);
		}

		#region TaskManagerUpdate

		/// <summary>
		/// Collects, waits for finalizers and collects again, so objects freed only by their
		/// finalizers are reclaimed in the same call.
		/// </summary>
		private void CleanCachesAndMemory()
		{
			ColibriBusinessObjectFactory.ClearCache(true);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}

		/// <summary>
		/// Called by the timer, by a click on the memory item and by the memory test; it reads
		/// memory and spectrometer state fresh on each call.
		/// </summary>
		private void UpdateStatusbar()
		{
			Skin skin = BarSkins.GetSkin(LookAndFeel);
			string statusbarColor = BarSkins.SkinStatusBar;
			Color defaultForeColor = skin[statusbarColor].Color.ForeColor;

			try
			{
				// The percentage comes back as a fraction and is scaled just below; for example
				// 0.734 becomes 73.4 and shows as "73".
				MemoryInfo.MemoryCondition memory =MemoryInfo.CurrentMemoryCondition(out float mem, out float lwc, out float memUsePercent);

				memUsePercent *= 100;
				if (memory==MemoryInfo.MemoryCondition.Unknown) {
					Log?.Debug("MemoryCondition.Unknown");
					barStaticItemMemory.Appearance.ForeColor = defaultForeColor;

					// When the condition is unknown, implausible values show as "???": memory at
					// or below 1 MB, or a percentage outside the open range from 1 to 100.
					var memString = mem > 1.0 ? mem.ToString("f2") : "???";
					var memUseString = memUsePercent > 1.0 && memUsePercent < 100.0
						                   ? memUsePercent.ToString("f0")
						                   : "???";

					barStaticItemMemory.Caption = LiteralsResx.MEMORY + @" " + memString + LiteralsResx.MEGABYTE + @" = " + memUseString + "%";
					return;
				}
				else {
					var color = defaultForeColor;
					barStaticItemMemory.Caption = LiteralsResx.MEMORY + @" " + mem.ToString("f2") + LiteralsResx.MEGABYTE + @" = " + memUsePercent.ToString("f0") + "%";
					// The colour depends on the order of the MemoryCondition values: Bad and
					// above turn orange and trigger a cache clear, Catastrophic and above turn
					// red.
					if (memory>=MemoryInfo.MemoryCondition.Bad) {
						color = Color.Orange;
						
						// The caches are cleared on every tick while memory stays at Bad or worse,
						// not only on the first tick.
						CleanCachesAndMemory();

						if (memory>=MemoryInfo.MemoryCondition.Catastrophic) {
							color = Color.Red;
						}
					}
				
					barStaticItemMemory.Appearance.ForeColor =
						color;
			
				}
			}
			catch (Exception e)
			{
				// Only the memory part is guarded; failures in the spectrometer part below leave
				// this method.
				Log?.Debug(e);
			}

			// The caption stays empty when there is no driver or the driver has no
			// spectrum-condition rows.
			string spectroCaption = "";
			ISpectroDriver spectroDriver = CurrentSpectroDriverHelperClass.GetCurrentDriver();
			
			if (spectroDriver != null)
			{
				SpectrumConditionsDS scds = spectroDriver.SpectrumConditions;
				if (scds.SpectrumConditions.Count > 0)
				{
					// Only the first spectrum-condition row is used for the caption.
					var dr = scds.SpectrumConditions[0];

					SpectrumConditionsBO.UpdateOriginInfo(dr);

					spectroCaption = SpectrumConditionsBO.GetDisplayName(dr);
				}
				
				Color normalColor=defaultForeColor;
				bool isBalanced;
				
				if (spectroDriver is ISpectroDriverNeedsCalibrationAsync needsCalibrationAsync)
				{
					// Blocks on the async check through the thread pool, like the logout calls, to
					// avoid a deadlock on the UI thread.
					isBalanced = Task.Run(() => needsCalibrationAsync.NeedsCalibrationAsync()).Result;
				}
				else if (spectroDriver is ISpectroDriverNeedsCalibrationSync needsCalibrationSync)
				{
					isBalanced = needsCalibrationSync.NeedsCalibration;
				}
				else
				{
					// A driver implementing neither calibration interface throws out of
					// UpdateStatusbar, because this part is outside the try block.
					throw new NotImplementedException();
				}
				
				// The spectrometer label turns red when the driver reports true from its
				// needs-calibration check.
				barStaticItemSpectrometer.Appearance.ForeColor = isBalanced?Color.Red:normalColor;
			}

			barStaticItemSpectrometer.Caption = spectroCaption;
		}

		private void timerFreeMemUpdate_Tick(object sender, EventArgs e)
		{
			UpdateStatusbar();
		}

		#region PerformanceData

		private void barStaticItemMemory_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			CleanCachesAndMemory();
			// The short pause gives the freed memory time to show in the next reading before the
			// status bar is refreshed.
			Thread.Sleep(200);
			UpdateStatusbar();
			this.Cursor = Cursors.Default;
		}

		#endregion PerformanceData

		#region Hotkey
		private void AddTestMenu()
		{
			// Clearing the links first keeps repeated calls from adding the test items twice.
			barSubItemTest.ItemLinks.Clear();
			BarButtonItem item = new BarButtonItem();
			item.Caption = "Main Form";
			item.ItemClick += TestNewMainForm;
			barSubItemTest.AddItem(item);


			item = new BarButtonItem();
			item.Caption = "Test Calc Node Server";
			item.ItemClick += TestCalcNodeServer;
			barSubItemTest.AddItem(item);

			item = new BarButtonItem();
			item.Caption = "Memory Allocation";
			item.ItemClick += TestMemoryAllocation;
			barSubItemTest.AddItem(item);

			item = new BarButtonItem();
			item.Caption = "Decompress Clipboard into Clipboard";
			item.ItemClick += TestDecompressClipboard;
			barSubItemTest.AddItem(item);

			item = new BarButtonItem();
			item.Caption = "Compress Clipboard into Clipboard";
			item.ItemClick += TestCompressClipboard;
			barSubItemTest.AddItem(item);
		}

		private void TestDecompressClipboard(object sender, ItemClickEventArgs e)
		{
			IStreamCompressor compressor = ObjectFactory.Create<IStreamCompressor>();
			string text = Clipboard.GetText();
			string outtext = "";
			if (!string.IsNullOrEmpty(text))
			{
				// The clipboard text is split on '|' and each segment is decompressed alone, one
				// result per line.
				string[] lines = text.Split('|');
				for (int i = 0; i < lines.Length; i++)
				{
					string t = lines[i];
					try
					{
						string xml = compressor.DeCompress(t);
						outtext+=(xml + System.Environment.NewLine);

					}catch(Exception exception)
					{
						// A failed segment does not stop the others; its error message and
						// original text go into the output in its place.
						outtext += ("!!! " + exception.Message + System.Environment.NewLine + "Original:'" + t+ "'" + System.Environment.NewLine+System.Environment.NewLine);
					}
				}
			}
			Clipboard.SetText(outtext);
		}

		private void TestCompressClipboard(object sender, ItemClickEventArgs e)
		{
			IStreamCompressor compressor = ObjectFactory.Create<IStreamCompressor>();
			string text = Clipboard.GetText();
			string outtext = "";
			if (!string.IsNullOrEmpty(text))
			{

				try
				{
					// Unlike decompression, the whole clipboard text is compressed as one string.
					outtext = compressor.Compress(text);

				}
				catch (Exception exception)
				{
					outtext += (
						"!!! Compress didn't work!! " + exception.Message + System.Environment.NewLine + "Original:'" + System.Environment.NewLine+text + System.Environment.NewLine+ "'" + System.Environment.NewLine );
				}
			}
			Clipboard.SetText(outtext);
		}


		private async void TestMemoryAllocation(object sender, ItemClickEventArgs itemClickEvent)
		{
			long availableBefore = GC.GetTotalMemory(false);

			// Holding Ctrl while clicking picks the slow mode, which pauses and refreshes the
			// status bar during allocation.
			bool slow = (ModifierKeys & Keys.Control) == Keys.Control;
			

			await TestMemoryAllocationAsync(slow);

			// GetTotalMemory(false) forces no collection, so this difference includes anything
			// still uncollected; for example 52,428,800 bytes gives 50.00 MB.
			long used = GC.GetTotalMemory(false) - availableBefore;
			double usedMB = used / 1024.0 / 1024;

			var mem=MemoryInfo.CurrentMemoryCondition(out float memAtMB, out float lwcAtMB, out float memUsagePercentage);
			var message =
				"Memory Allocated: "+usedMB.ToString("N2")+"MB"+Environment.NewLine+
				"Used: "+memAtMB.ToString("N2")+"MB";
			MessageBoxHelper.Instance.Information(message);
		}
		
		
		/// <summary>
		/// Adds ints until an OutOfMemoryException, starting a new list every 10,000 items, so
		/// memory grows in chunks of 10,000 ints.
		/// </summary>
		private async Task<int> TestMemoryAllocationAsync(bool slow)
		{
			int i = 0;
			var outOfMemory = false;
			var stupidList = new List<List<int>>();

			List<int> item =new List<int>();
			stupidList.Add(item);
			while (!outOfMemory)
			{
				try
				{
					item.Add(i);
					i++;


					if (i % 10000 == 0)
					{
						item = new List<int>();
						stupidList.Add(item);

						// In slow mode each millionth item awaits 50 ms, which lets the UI thread
						// process messages and repaint the status bar.
						if (slow && i % (1000000) == 0)
						{
							await Task.Delay(50);

							if (i % (1000000) == 0)
							{
								UpdateStatusbar();
							}
						}
						else 
						{
							// In fast mode nothing is awaited, so the loop holds the UI thread
							// until memory runs out; the status bar refreshes every ten million
							// items.
							if (i % (10000000) == 0)
							{
								UpdateStatusbar();
							}
						}
					}
				}
				catch (OutOfMemoryException outOfMemoryException)
				{
					// Running out of memory is the loop's normal end; the exception is written to
					// the console and the count of added items is returned.
					Console.WriteLine(outOfMemoryException);
					outOfMemory = true;
				}
				
			}
			return i;
		}


		public void TestNewMainForm(object sender, ItemClickEventArgs itemClickEvent)
		{
			// Opens a separate top-level window of 1200 by 800, not an MDI child.
			var mf = ObjectFactory.Create<IMainFormFactory>().CreateCefGlueForm();

			mf.Size=new Size(1200,800);
#pragma warning disable CA1416
			mf.Show();
#pragma warning restore CA1416
		}
		#endregion

		public void TestCalcNodeServer(object sender, ItemClickEventArgs itemClickEvent)
		{
			var mf = ObjectFactory.Create<ICalcServerNodeControlFormFactory>().CreateCefGlueForm();
			// Unlike the main-form test, this window opens as an MDI child of this form, at 800 by
			// 600.
			mf.MdiParent = this;
			mf.Size=new Size(800,600);
#pragma warning disable CA1416
			mf.Show();
#pragma warning restore CA1416

		}

		#endregion
	}
}
