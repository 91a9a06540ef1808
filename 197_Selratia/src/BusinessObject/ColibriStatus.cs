/*
 * Exposes process-wide settings through static members, each forwarding to one lazily created
 * IColibriStatusPoco obtained from the service locator's object factory. The first member that
 * touches Instance creates it, runs its async initialization to completion and caches it. Reload
 * drops the cache so the next access builds and loads a fresh one. Members written with ?. return
 * null, or false for ChangeLogEnabled, when no instance exists, while the rest dereference it
 * directly.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.StatusBizServices;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.BusinessObject
{
    public class ColibriStatus
    {
        /// <summary>
        /// Cached settings object; null until first access, and null again after Reload.
        /// </summary>
        private static IColibriStatusPoco instance;

        /// <summary>
        /// Read statically from the implementing type, so it never triggers creation or loading of
        /// the instance.
        /// </summary>
        public static char[] QcSampleNameSeparator => ColibriStatusPoco.QcSampleNameSeparator;

        /// <summary>
        /// Only static members are used, so no instances of this class are created.
        /// </summary>
        private ColibriStatus()
        {
        }

        private static IColibriStatusPoco Instance
        {
            get
            {
                if (instance == null)
                {
                    // Double-checked lock: the inner null test stops a thread that waited here
                    // from creating and loading a second instance after the first thread has
                    // finished.
                    lock (typeof(ColibriStatus))
                    {
                        if (instance == null)
                        {
                            // The instance is assigned after initialization runs, but a failed
                            // load still leaves it cached and later calls get a partly loaded
                            // object until Reload.
                            var created = ServiceLocator.ObjectFactory?.Create<IColibriStatusPoco>();
                            // When the factory is missing or returns null, instance stays null, so
                            // each later access repeats this attempt.
                            if (created != null)
                            {
                                // For desktop applications, initialize synchronously (blocking)
                                // so all settings are loaded before any code accesses them.
                                if(!System.Threading.Tasks.Task.Run(() => created.AssureInitializationAsync(System.Threading.CancellationToken.None)).Result)
                                {
                                    string errorMsg = "Could not load ColibriStatus!";
                                    ServiceLocator.ObjectFactory.CreateLogger<ColibriStatus>().Error(errorMsg);
                                    Console.WriteLine(errorMsg);
                                }
                            }
                            instance = created;
                        }
                    }
                }
                return instance;
            }
        }

        public static void Reload()
        {
            // The next Instance access rebuilds and reloads the settings.
            instance = null;
        }

        public static string GetStatus(Guid key)
        {
            return Instance.GetStatus(key);
        }

        public static void SetStatus(Guid key, string value)
        {
            Instance.SetStatus(key, value);
        }

        public static bool IsQCSampleNameActive(string sampleName)
        {
            return Instance.IsQcSampleNameActive(sampleName);
        }

        public static SPECTRUM_COMPATIBILITY_WARNING GetCompatibleWarningLevel()
        {
            return Instance.GetCompatibleWarningLevel();
        }

        public static IList<string> GetOverwriteCustomPropertiesIds()
        {
            return Instance.GetOverwriteCustomPropertiesIds();
        }

        public static List<string> GetAllQCSampleNames()
        {
            return Instance.GetAllQcSampleNames();
        }

        /// <summary>
        /// Uses ?. so it returns null instead of throwing when no instance could be created;
        /// GetExternalMethodRules and GetExternalConfiguration do the same.
        /// </summary>
        public static string GetClassNameOfExternalQCJob()
        {
            return Instance?.GetClassNameOfExternalQcJob();
        }

        public static string GetDLLNameOfExternalQCJob()
        {
            return Instance.GetDllNameOfExternalQcJob();
        }

        public static string GetExternalQCJobRequestURL()
        {
            return Instance.GetExternalQcJobRequestUrl();
        }

        public static string GetExternalQCJobResponseURL()
        {
            return Instance.GetExternalQcJobResponseUrl();
        }

        public static string GetExternalQCJobQsisURL()
        {
            return Instance.GetExternalQcJobQsisUrl();
        }

        public static string GetExternalQCJobUser()
        {
            return Instance.GetExternalQcJobUser();
        }

        public static string GetExternalQCJobPassword()
        {
            return Instance.GetExternalQcJobPassword();
        }

        public static string GetExternalQCJobSource()
        {
            return Instance.GetExternalQcJobSource();
        }

        public static void SetExternalQCJobRequestURL(string url)
        {
            Instance.SetExternalQcJobRequestUrl(url);
        }

        public static void SetExternalQCJobResponseURL(string url)
        {
            Instance.SetExternalQcJobResponseUrl(url);
        }

        public static void SetExternalQCJobQsisURL(string url)
        {
            Instance.SetExternalQcJobQsisUrl(url);
        }

        public static void SetExternalQCJobSource(string source)
        {
            Instance.SetExternalQcJobSource(source);
        }

        public static List<ExternalMethodRule> GetExternalMethodRules()
        {
            return Instance?.GetExternalMethodRules();
        }

        public static void SetExternalMethodRules(List<ExternalMethodRule> rules)
        {
            Instance.SetExternalMethodRules(rules);
        }
        public static string GetExternalConfiguration(Guid externalGuid)
        {
            return Instance?.GetExternalConfiguration(externalGuid);
        }

        public static void SetExternalConfiguration(Guid externalGuid, string data)
        {
            Instance.SetExternalConfiguration(externalGuid, data);
        }

        public static OBSERVER DefaultObserver
        {
            get => Instance.DefaultObserver;
            set => Instance.DefaultObserver = value;
        }

        public static string DefaultIlluminant
        {
            get=> Instance.DefaultIlluminant;
            set => Instance.DefaultIlluminant = value;
        }

        public static string[] ActiveIlluminants
        {
            get=> Instance.ActiveIlluminants;
            set => Instance.ActiveIlluminants = value;
        }

        public static string[] AllIlluminants => Instance.AllIlluminants;

        public static double[] UserDefinedLight1
        {
            get => Instance.UserDefinedLight1;
            set => Instance.UserDefinedLight1 = value;
        }

        public static double[] UserDefinedLight2
        {
            get => Instance.UserDefinedLight2;
            set => Instance.UserDefinedLight2 = value;
        }

        public static uint DefaultSyncMaxBatchSize => Instance.DefaultSyncMaxBatchSize;

        public static bool ChangeLogEnabled
        {
            // Returns false instead of throwing when no instance exists; the setter has no such
            // check.
            get=> Instance != null && Instance.ChangeLogEnabled; 
            set=> Instance.ChangeLogEnabled = value; 
        }
    }
}
