/*
 * Runs as a scheduled task that imports cost data from a file only when that file has changed
 * since the last run. It records the file's last write time and length in two STATUS rows whose
 * keys are the task's 34-character compare key plus "c0" or "c1". When either value differs, it
 * saves the new values first, then loads all colorant ingredients with their prices, runs the cost
 * import on them and saves the colorant set. A missing or unchanged file is only logged.
 */
namespace Selratia.Scheduler
{
	using System;
	using System.IO;
	using System.Globalization;
	using Selratia.DataImport.ImportExport;
	using Selratia.Framework.Interfaces;
	using Selratia.Biz.Datasets;
	using Selratia.DataLayer;
	using Selratia.Domain;
	using Selratia.Domain.Abstractions.Factory;

	public class CostImportScheduledTask : ScheduledTaskBase
	{
        /// <summary>
        /// Null when no object factory is registered, so every log call is null-conditional.
        /// </summary>
        static readonly IColibriLogger log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        /// <summary>
        /// Two-character suffixes of STATUS keys; "80" is filled by the scheduler from the task's
        /// own rows, while "c0" and "c1" rows are read and written by this task.
        /// </summary>
        private const string SUBKEY_PATH = "80";
		private const string SUBKEY_LAST_FILE_TIMESTAMP = "c0";
		private const string SUBKEY_LAST_FILE_LENGTH = "c1";

		#region ScheduledTaskBase Members

		/// <summary>
		/// Executes this scheduled task. Synchronous method!
		/// If it returns false the task has failed. This state is logged.
		/// True is returned on success.
		/// </summary>
		/// <value>True if upload is OK otherwise false.</value>
		override public bool Execute()
		{
			// Stays true when the file is missing or unchanged, so only a failed import reports
			// failure to the scheduler.
			bool ok = true;
			string fileName = this.Parameters[SUBKEY_PATH];
			string localKey = this.Parameters["CompareKey"];

			if (File.Exists(fileName))
			{
				// Get the entries of our STATUS timestamp and fileLength (valid since last schedule)
				Guid timestampGuid = new Guid(localKey + SUBKEY_LAST_FILE_TIMESTAMP);
				// The compare key is the first 34 characters of a GUID string, so adding two hex
				// digits gives a full 36-character GUID, for example a task key ending in "00"
				// yields keys ending in "c0" and "c1".
				Guid fileLengthGuid = new Guid(localKey + SUBKEY_LAST_FILE_LENGTH);
				StatusDS statusDS = new StatusDS();
				StatusDO statusDO = new StatusDO();
				statusDO.GetStatusByKey(statusDS, timestampGuid);
				statusDO.GetStatusByKey(statusDS, fileLengthGuid);
				if (statusDS.Status.FindByStatusKey(timestampGuid) == null)
				{
					// Defaults of DateTime.MinValue and Int64.MaxValue differ from any real file's
					// values, so the first run after the rows are created always imports.
					statusDS.Status.AddStatusRow(timestampGuid, DateTime.MinValue.ToString(CultureInfo.InvariantCulture));
				}
				DateTime lastInspectedTimestamp = DateTime.Parse(
					statusDS.Status.FindByStatusKey(timestampGuid).StatusValue, CultureInfo.InvariantCulture);
				if (statusDS.Status.FindByStatusKey(fileLengthGuid) == null)
				{
					statusDS.Status.AddStatusRow(fileLengthGuid, Int64.MaxValue.ToString());
				}
				long lastInspectedFileLength = Int64.Parse(statusDS.Status.FindByStatusKey(fileLengthGuid).StatusValue);

				// Get the current fileInfo entries
				FileInfo fileInfo = new FileInfo(fileName);
				DateTime currentTimestamp = fileInfo.LastWriteTime;
				long currentFileLength = fileInfo.Length;

				// Compared as invariant strings, which include seconds but not fractions, so a
				// change within the same second and with the same length goes unnoticed.
				if ((currentTimestamp.ToString(CultureInfo.InvariantCulture) != lastInspectedTimestamp.ToString(CultureInfo.InvariantCulture))
					|| (lastInspectedFileLength != currentFileLength))
				{
					// Preparation
					statusDS.Status.FindByStatusKey(timestampGuid).StatusValue = currentTimestamp.ToString(CultureInfo.InvariantCulture);
					statusDS.Status.FindByStatusKey(fileLengthGuid).StatusValue = currentFileLength.ToString();
					// The new state is stored before the import runs, so a file whose import fails
					// or throws is not tried again until it changes once more.
					statusDO.SaveStatus(statusDS);

					// The file has changed since last time we started the import
					CostImport costImport = new CostImport(fileName);
					ColorantSetDS colorantSetDS = new ColorantSetDS();
					ColorantSetDO colorantSetDO = new ColorantSetDO();
					colorantSetDO.GetAllIngredientsWithAllPrices(colorantSetDS);
					costImport.ColorantSetDS = colorantSetDS;
					ok = costImport.Import();
					// The colorant set is saved whether Import returned true or false.
					colorantSetDO.SaveColorantSet(colorantSetDS);

					// Protocoll the import
					log?.Info($"Cost import processed {costImport.NumberProcessedEntries} entries. {costImport.NumberFailedEntries} of them failed!");
				}
				else
				{
					log?.Debug($"File '{fileName}' did not change.");
				}
			}
			else
			{
				log?.Warn($"Cannot read '{fileName}' for import as this file does not exist!");
			}
			return ok;
		}

		#endregion
	}
}
