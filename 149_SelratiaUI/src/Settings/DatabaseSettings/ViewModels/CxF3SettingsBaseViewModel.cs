/*
 * Presents the stored CxF3 export options for editing and writes them back when the view model is
 * disposed. The constructor only builds the title. The options object is taken from the shared
 * status object in Init, so Init must run before any CxF3 property is read or written; until then
 * the backing field is null. The boolean properties read and write straight through to that
 * object, and Dispose hands the edited object back to the status object.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Settings.DatabaseSettings.ViewModels
{
    public class CxF3SettingsBaseViewModel : ColibriViewModel, IDisposable
    {
        private readonly IColibriLogger logger;
        private readonly IColibriStatusPoco selratiaStatusPoco;
        /// <summary>
        /// Null until Init runs, and every CxF3 property dereferences it.
        /// </summary>
        private CxF3ExportSettings cxF3ExportSettings;
        private string settingsTitle;

        public CxF3SettingsBaseViewModel(IObjectFactory objectFactory)
        {
            this.logger = objectFactory.Create<IColibriLogger>();
            this.selratiaStatusPoco = objectFactory.Create<IColibriStatusPoco>();

            IWhiteLabelService whiteLabelService = objectFactory.Create<IWhiteLabelService>();
            // With the global settings context active, the title comes from the Cxf3Settings
            // literal; otherwise it comes from CxF3ExportSettings. Both pass through the
            // white-label service.
            var cxF3Title = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten(LiteralsResx.Cxf3Settings) : whiteLabelService.Whiten(LiteralsResx.CxF3ExportSettings);
            // In the global context the title is prefixed, giving "<ColorTools> - <CxF3 title>";
            // otherwise the CxF3 title is used on its own.
            SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten(LiteralsResx.ColorTools) + " - " + cxF3Title : cxF3Title;
        }

        public StdIlluminantObserver CxF3StdIlluminantObserver
        { 
            // Resolved from the stored id on every read, so it follows the id setter without
            // needing a separate field.
            get => StdIlluminantObserver.TryFromId(CxF3StdIlluminantObserverId);
        }

        public int CxF3StdIlluminantObserverId
        {
            get => cxF3ExportSettings.StdIlluminantObserverId;
            set
            {
                cxF3ExportSettings.StdIlluminantObserverId = value;
                logger.DebugFormat("Updated Default Standard Illuminant/Observer to {0}", CxF3StdIlluminantObserver);
                // The id setter raises the notification for the derived observer property, not for
                // the id itself. The boolean setters below raise no notification at all.
                OnPropertyChanged(nameof(CxF3StdIlluminantObserver));
            }
        }

        public StdIlluminantObserver[] AllStdIlluminantObservers 
        {
            get => StdIlluminantObserver.AllStdIlluminantObservers;
        }

        public bool CxF3ExcludeOverBlackSpectra
        {
            get => cxF3ExportSettings.ExcludeOverBlackSpectra;
            set => cxF3ExportSettings.ExcludeOverBlackSpectra = value;
        }

        public bool CxF3ExcludeSpectralValuesInRecipeExport
        {
            get => cxF3ExportSettings.ExcludeSpectralValuesInRecipeExport;
            set => cxF3ExportSettings.ExcludeSpectralValuesInRecipeExport = value;
        }

        public bool CxF3ExcludeSolidRecipeInRecipeExport
        {
            get => cxF3ExportSettings.ExcludeSolidRecipeInRecipeExport;
            set => cxF3ExportSettings.ExcludeSolidRecipeInRecipeExport = value;
        }
        public bool CxF3ExcludeColorDifferencesInRecipeExport
        {
            get => cxF3ExportSettings.ExcludeColorDifferencesInRecipeExport;
            set => cxF3ExportSettings.ExcludeColorDifferencesInRecipeExport = value;
        }

        public bool CxF3ExcludeSubstrateOfSamples
        {
            get => cxF3ExportSettings.ExcludeSubstrateOfSamples;
            set => cxF3ExportSettings.ExcludeSubstrateOfSamples = value;
        }

        public bool CxF3ExcludeSubstrateOfRecipes
        {
            get => cxF3ExportSettings.ExcludeSubstrateOfRecipes;
            set => cxF3ExportSettings.ExcludeSubstrateOfRecipes = value;
        }

        public bool CxF3ExcludeLabOfStandards
        {
            get => cxF3ExportSettings.ExcludeLabOfStandards;
            set => cxF3ExportSettings.ExcludeLabOfStandards = value;
        }


        public string SettingsTitle 
        {
            get => settingsTitle;
            private set => SetValue(ref settingsTitle, value);
        }

        public void Init()
        {
            // Takes the options object from the status object. The assignments below write each
            // value back to itself.
            cxF3ExportSettings = selratiaStatusPoco.CxF3ExportSettings;

            // Reassigning the id goes through its setter, which logs the current observer and
            // notifies bindings of CxF3StdIlluminantObserver.
            CxF3StdIlluminantObserverId = cxF3ExportSettings.StdIlluminantObserverId;
            CxF3ExcludeOverBlackSpectra = cxF3ExportSettings.ExcludeOverBlackSpectra;
            CxF3ExcludeSpectralValuesInRecipeExport = cxF3ExportSettings.ExcludeSpectralValuesInRecipeExport;
            CxF3ExcludeSolidRecipeInRecipeExport = cxF3ExportSettings.ExcludeSolidRecipeInRecipeExport;
            CxF3ExcludeColorDifferencesInRecipeExport = cxF3ExportSettings.ExcludeColorDifferencesInRecipeExport;
            CxF3ExcludeLabOfStandards = cxF3ExportSettings.ExcludeLabOfStandards;
        }

        
        /// <summary>
        /// Assigns back the object read in Init, which now carries every edit made through the
        /// properties, so the status object's setter receives the changes.
        /// </summary>
        public void Dispose()
        {
            selratiaStatusPoco.CxF3ExportSettings = cxF3ExportSettings; // Update CxF3ExportSettings after the settingsview is closed
        }
    }
}
