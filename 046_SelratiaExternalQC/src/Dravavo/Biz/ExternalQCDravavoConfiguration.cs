namespace Selratia.ExternalQC.Dravavo.Biz
{
	// Datenklasse für die Konfigurationswerte
	public sealed class ExternalQCDravavoConfiguration : Selratia.Biz.ExternalExtensions.ColibriStatusKeyValueControllerBase
	{
		// Diese Guid muss den ExternalProgram-Datensätzen des FeatureLink-Plugins entsprechen!
		private static readonly System.Guid EXTERNAL_QC_Dravavo = new System.Guid("{B52073B6-AE6B-4B74-B46C-1B3F04581A81}");

		// Alle Schlüsselkonstanten der einzelnen Parameter
		public static string EXTERNAL_QC_DRAVAVO_SERVICE_URL = "EXTERNAL_QC_DRAVAVO_SERVICE_URL";

		// Alle zur Verfügung stehenden Schlüssel.
		// Bei Einstellungen, die als Text gespeichert sind, kann man einfach neue Konstanten anlegen und sie in diesem Array eintragen.
		private static readonly string[] ExternalQCConfigurationDravavoKeys = new string[] { EXTERNAL_QC_DRAVAVO_SERVICE_URL};

		#region Singleton-Zeug

		/// <summary>
		/// Reads and writes the stored setting under EXTERNAL_QC_DRAVAVO_SERVICE_URL; a null
		/// assignment is ignored, so the stored value is never cleared this way.
		/// </summary>
		public string QCWebServiceURL
		{
			get { return GetValueByKey(EXTERNAL_QC_DRAVAVO_SERVICE_URL); }
			set { if (value != null) { SetValueForKey(EXTERNAL_QC_DRAVAVO_SERVICE_URL, value); Changed("QCWebServiceURL"); } }
		}
		/// <summary>
		/// Used by the constructor whenever the stored URL is null or empty, so a fresh
		/// installation points at the local named-pipe dispatcher.
		/// </summary>
		public static string DefaultURL = "net.pipe://localhost/ColibriDispatcher/Dispatch";

		/// <summary>
		/// Volatile so the double-checked lock below never hands out a reference to a partly
		/// constructed instance.
		/// </summary>
		private static volatile ExternalQCDravavoConfiguration instance;
		private static object syncRoot = new object();

		// Dies ist der Konstruktor für die ColibriStatusKeyValueControllerBase - Klasse.
		// Das static object, das im Aufruf angegeben wird, MUSS der Eindeutigkeit wegen mit den einzelnen Plugins übereinstimmen!!!
		// Erstmal gibt es nur ein Program für QC, aber sobald es mehrere gibt, brauchen wir hier die shortNames der Programme.
		private ExternalQCDravavoConfiguration()
			: base(EXTERNAL_QC_Dravavo, ExternalQCConfigurationDravavoKeys)
		{
			// Default für den Zugriff: es muss eine URL angegeben sein.
			// Diese besprechen wir ggfs. mit dem IT-Department
			if (string.IsNullOrEmpty(QCWebServiceURL))
				QCWebServiceURL = DefaultURL;
		}

		public static ExternalQCDravavoConfiguration Instance
		{
			get
			{
				// First check skips the lock once the instance exists; the second check inside the
				// lock stops two threads from both constructing it.
				if (instance == null)
				{
					lock (syncRoot)
					{
						if (instance == null)
							instance = new ExternalQCDravavoConfiguration();
					}
				}
				return instance;
			}
		}

		#endregion
	}
}
