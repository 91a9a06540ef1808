/*
 * Supplies calculation-server settings from configuration on every access: how many standards go
 * into one request and how many saving tasks run. Each getter re-reads its key and falls back to a
 * default when the value is missing, empty or unparsable. It also logs the value it returns.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcServer
{
    public class ServiceBusCalcServiceSettingsProvider : ICalcServerSettingsProvider
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IConfigurationManager configurationManager;
        private readonly int numLogicalCores = System.Environment.ProcessorCount;

        public ServiceBusCalcServiceSettingsProvider(IConfigurationManager configurationManager, IColibriLoggerSingleton log)
        {
            this.configurationManager = configurationManager;
            this.log = log;
        }

        public int NumStandardsPerRequest
        {
            get
            {
                // Each read logs again, so repeated reads produce repeated log lines.
                var result = GetDesiredNumberOfStandardsPerRequest();

                log.InfoFormat("There will be {0} standard(s) per request.", result);

                return result;
            }
        }

        public int NumSavingTasks
        {
            get
            {
                var result = GetDesiredNumberOfSavingTasks();

                log.InfoFormat("We found {0} logical cores and we set the number of saving tasks to {1}.", numLogicalCores, result);

                return result;
            }
        }

        /// <summary>
        /// Returns the setting 'CalculationServerNumStandardsPerRequest' from config file or 8 as default value
        /// </summary>
        private int GetDesiredNumberOfStandardsPerRequest()
        {
            const string settingName = "CalculationServerNumStandardsPerRequest";
            try
            {
                var configuredValue = GetCalculationServerNumStandardsPerRequestFromConfigFile();
                const int defaultValue = 8;
                // '12' gives 12, and an empty or missing value gives 8. A non-numeric value like
                // 'eight' throws in int.Parse, is logged under the setting name, and also yields
                // 8. Zero and negatives pass through unchanged.
                return string.IsNullOrEmpty(configuredValue) ? defaultValue : int.Parse(configuredValue);
            }
            catch (System.Exception ex)
            {
                log.ErrorFormat("Error in ConfigFile '{0}': {1}", settingName, ex);
                return 8;
            }
        }

        /// <summary>
        /// Returns the setting 'CalculationServerSaveTasks' from config file or 1 as default value
        /// </summary>
        private int GetDesiredNumberOfSavingTasks()
        {
            const int defaultValue = 1;
            const string settingName = "CalculationServerSaveTasks";

            try
            {
                var configuredValue = GetNumSaveTasksFromConfigFile();
                // Same pattern with default 1: '3' gives 3, and an empty value gives 1 without
                // logging. An unparsable value gives 1 after an error log.
                return string.IsNullOrEmpty(configuredValue) ? defaultValue : int.Parse(configuredValue);
            }
            catch (System.Exception ex)
            {
                log.ErrorFormat("Error in ConfigFile '{0}': {1}", settingName, ex);
                return defaultValue;
            }
        }

        /// <summary>
        /// These key strings duplicate the settingName constants above, so a rename must change
        /// both places.
        /// </summary>
        private string GetNumSaveTasksFromConfigFile()
        {
            return configurationManager.GetSetting("CalculationServerSaveTasks");
        }

        private string GetCalculationServerNumStandardsPerRequestFromConfigFile()
        {
            return configurationManager.GetSetting("CalculationServerNumStandardsPerRequest");
        }
    }
}
