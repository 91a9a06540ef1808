/*
 * Holds translations loaded from the database as tables keyed by language code, each mapping keys
 * to text, in a lazily created singleton. The constructor subscribes to connection-string changes
 * and loads once, and every change to a non-null connection string reloads all tables. Translate
 * looks up a key in one language's table and falls back to a supplied default label.
 */
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;

namespace Selratia.BusinessObject
{
    public class Translation
    {
        private static Translation instance;
        /// <summary>
        /// Cleared and refilled in place by Reload, so the readonly reference stays the same.
        /// </summary>
        private readonly IDictionary<string, IDictionary<string, string>> translationTables;

        private Translation()
        {
            // Subscribed before the first load, so a connection string that is set later still
            // triggers loading.
            Selratia.DataLayer.ConnectionString.Instance.OnValueChanged += OnConnectionStringChanged;
            translationTables = new Dictionary<string, IDictionary<string, string>>();
            Reload();
        }

        public void OnConnectionStringChanged(object sender, ConnectionStringChangedEventArgs eventArgs)
        {
            // A null new connection string keeps the previously loaded tables.
            if (eventArgs.NewConnectionString != null)
            {
                Reload();
            }
        }

        public static Translation Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (typeof(Translation))
                    {
                        if (instance == null)
                        {
                            instance = new Translation();
                        }
                    }
                }
                return instance;
            }
        }

        public void Reload()
        {
            translationTables.Clear();
            // Without a connection string the tables stay empty and every Translate call returns
            // its default.
            if (Selratia.DataLayer.ConnectionString.Instance.Value != null)
            {
                TranslationDS ds = new TranslationDS();
                TranslationDO _do = new TranslationDO();
                _do.GetTranslation(ds);
                _do.Dispose();
                foreach (TranslationDS.TranslationRow row in ds.Translation)
                {
                    string languageIsoCode = row.LanguageCode;
                    if (!translationTables.ContainsKey(languageIsoCode))
                    {
                        translationTables.Add(languageIsoCode, new Dictionary<string, string>());
                    }
                    IDictionary<string, string> currentTable = translationTables[languageIsoCode];
                    // A key that appears twice for one language keeps the text of the later row.
                    if (currentTable.ContainsKey(row.TranslationKey))
                    {
                        currentTable[row.TranslationKey] = row.TranslationText;
                    }
                    else
                    {
                        currentTable.Add(row.TranslationKey, row.TranslationText);
                    }
                }
            }
        }

        public string Translate(string key, string language)
        {
            // The key doubles as the default, so Translate("Save", "fr") with no French table or
            // no "Save" entry returns "Save".
            return Translate(key, key, language);
        }

        public string Translate(string key, string defaultLabel, string language)
        {
            if (!translationTables.ContainsKey(language))
            {
                return defaultLabel;
            }
            IDictionary<string,string> currentTable = translationTables[language];
            if (!currentTable.ContainsKey(key))
            {
                return defaultLabel;
            }
            string translation = currentTable[key];
            return translation;
        }

        public static readonly string DefaultLanguage = "";

    }
}
