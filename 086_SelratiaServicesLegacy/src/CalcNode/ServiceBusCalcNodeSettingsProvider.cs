/*
 * Supplies calculation-node settings with no parallelism over standards. The worker count is read
 * from the CalculatorNodeTasks setting and defaults to the machine's logical core count.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcNode
{
    public class ServiceBusCalcNodeSettingsProvider : ICalcNodeSettingsProvider
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IConfigurationManager configurationManager;
        private readonly int numLogicalCores = System.Environment.ProcessorCount;

        public ServiceBusCalcNodeSettingsProvider(IColibriLoggerSingleton logger, IConfigurationManager configurationManager)
        {
            this.logger = logger;
            this.configurationManager = configurationManager;

            logger.InfoFormat("We found {0} logical cores ", numLogicalCores);
        }

        public bool GoParallelOverStandards => false;

        /// <summary>
        /// Recomputed and logged on every read, so each access consults the configuration again.
        /// </summary>
        public int NumProcessingTasks => GetDesiredNumberOfCalculationTasks();

        private int GetDesiredNumberOfCalculationTasks()
        {
            int defaultValue = numLogicalCores;

            try
            {
                var cfgValue = GetNumNodeTasksFromConfigFile();
                logger.InfoFormat("Desired number of CalculationNodeTasks: {0}", cfgValue);
                // An empty or missing value gives the core count, e.g. 8 on an eight-core machine.
                // '4' gives 4, and '0' or negatives are returned as parsed. A non-numeric value
                // such as 'four' makes int.Parse throw; the catch logs it and returns the core
                // count.
                return string.IsNullOrEmpty(cfgValue) ? defaultValue : int.Parse(cfgValue);
            }
            catch (System.Exception ex)
            {
                logger.ErrorFormat("Error in ConfigFile '{0}': {1}", "CalculatorNodeTasks", ex);
                return defaultValue;
            }
        }

        private string GetNumNodeTasksFromConfigFile()
        {
            return GetValueFromConfigFile("CalculatorNodeTasks");
        }

        private string GetValueFromConfigFile(string key)
        {
            return configurationManager.GetSetting(key);
        }
    }
}
