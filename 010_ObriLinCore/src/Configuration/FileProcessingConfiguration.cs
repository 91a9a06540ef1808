using System.Collections.Generic;
using ObriLin.Core.Files.Processing;

namespace ObriLin.Core.Configuration
{
	public class FileProcessingConfiguration
	{
		private object lockObj = new object();

		/// <summary>
		/// The result is true once any processor has been added and false again after Clear.
		/// </summary>
		public bool Enabled
		{ 
			get
			{
				return processingUnits != null || explicitProcessingUnits != null;
			}
		}
		private Dictionary<string, FileProcessingUnit>? processingUnits;
		private Dictionary<string, FileProcessingUnit>? explicitProcessingUnits;

		private void EnsureProcessingUnitsDictionaryExists()
		{
			if (processingUnits == null) processingUnits = new Dictionary<string, FileProcessingUnit>();
		}
		private void EnsureExplicitProcessingUnitsDictionaryExists()
		{
			if (explicitProcessingUnits == null) explicitProcessingUnits = new Dictionary<string, FileProcessingUnit>();
		}

		/// <summary>
		/// Adds a file processing unit for the given file extension.
		/// If <paramref name="fileExtension"/> is "*", the processing unit will be
		/// applied to every file that is not specifically handled.
		/// </summary>
		public void AddExtensionProcessor(string fileExtension, FileProcessingUnit processingUnit)
		{
			// When a key is added twice, the first unit stays and later ones are ignored without a
			// message.
			lock (lockObj)
			{
				EnsureProcessingUnitsDictionaryExists();
				if (!processingUnits!.ContainsKey(fileExtension))
					processingUnits.Add(fileExtension, processingUnit);
			}
		}

		/// <summary>
		/// Adds a file processing unit for the given explicit file path.
		/// Slashes in <paramref name="explicitFilePath"/> are replaced by dots.
		/// </summary>
		public void AddExplicitProcessor(string explicitFilePath, FileProcessingUnit processingUnit)
		{
			// A path such as "css/site.css" is stored as "css.site.css". GetExplicitProcessor does
			// no such conversion, so the key passed to it must already use dots.
			explicitFilePath = explicitFilePath.Replace('/', '.');
			lock (lockObj)
			{
				EnsureExplicitProcessingUnitsDictionaryExists();
				if (!explicitProcessingUnits!.ContainsKey(explicitFilePath))
					explicitProcessingUnits.Add(explicitFilePath, processingUnit);
			}
		}

		/// <summary>
		/// Reads take the same lock as an add.
		/// </summary>
		public FileProcessingUnit? GetExtensionProcessor(string fileExtension)
		{
			lock (lockObj)
			{
				if (processingUnits == null)
					return null;
				if (processingUnits.TryGetValue(fileExtension, out FileProcessingUnit? fileProcessingUnit))
					return fileProcessingUnit;
				return null;
			}
		}

		public FileProcessingUnit? GetExplicitProcessor(string filePath)
		{
			lock (lockObj)
			{
				if (explicitProcessingUnits == null)
					return null;
				if (explicitProcessingUnits.TryGetValue(filePath, out FileProcessingUnit? fileProcessingUnit))
					return fileProcessingUnit;
				return null;
			}
		}

		public void Clear()
		{
			// Both are set to null instead of emptied, so Enabled becomes false.
			processingUnits = null;
			explicitProcessingUnits = null;
		}
	}
}
