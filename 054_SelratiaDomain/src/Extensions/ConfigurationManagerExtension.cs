/*
 * Reads settings from an IConfigurationManager in two styles: typed getters that fall back to a
 * caller's default when the key is missing or the text does not parse, and SetSettingIfDefined
 * overloads that pass a parsed value to a callback only when the setting has non-blank text. Each
 * path calls GetSetting(key) once. The callback overloads convert the text in one of three ways: a
 * plain string, a ';'-split list, JSON for dictionaries, or a TypeDescriptor converter for bool,
 * int and enums. JSON and converter failures go to one shared logger and skip the callback.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Newtonsoft.Json;

namespace Selratia.Domain.Extensions
{
    public static class ConfigurationManagerExtension
    {
        /// <summary>
        /// Resolved once from the ServiceLocator when the class is first used and shared by every
        /// call; only the JSON and converter paths write to it.
        /// </summary>
        private static readonly IColibriLoggerSingleton Logger = ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>();

        /// <summary>
        /// Gets an optional setting value by given <paramref name="key"/>. Returns <paramref name="defaultValue"/>
        /// if the key is missing.
        /// </summary>
        public static string GetSetting(this IConfigurationManager configurationManager, string key, string defaultValue)
        {
            var value = configurationManager.GetSetting(key);
            // An empty string counts as missing, so "" returns defaultValue, but a whitespace-only
            // value such as " " is returned as it is.
            if (!string.IsNullOrEmpty(value))
                return value;

            return defaultValue;
        }

        /// <summary>
        /// Gets an optional setting value by given <paramref name="key"/>. Returns <paramref name="defaultValue"/>
        /// if the key is missing or the value cannot be parsed as integer.
        /// </summary>
        public static int GetSettingAsInt(this IConfigurationManager configurationManager, string key, int defaultValue)
        {
            // Parsed with the invariant culture and NumberStyles.Integer, so " 42 " and "-7"
            // parse, while "1,000", "4.0" or a value beyond the int range fall back to
            // defaultValue.
            var intValue = int.TryParse(configurationManager.GetSetting(key), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int result) ? result : defaultValue;
            return intValue;
        }
        /// <summary>
        /// Parses the same way as GetSettingAsInt but with a nullable default, so passing null lets
        /// a caller tell that the key was missing or unparseable.
        /// </summary>
        public static int? GetSettingAsIntOrDefault(this IConfigurationManager configurationManager, string key, int? defaultValue)
        {
            var intValue = int.TryParse(configurationManager.GetSetting(key), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int result) ? result : defaultValue;
            return intValue;
        }

        public static bool GetSettingAsBool(this IConfigurationManager configurationManager, string key, bool defaultValue)
        {
            // bool.TryParse accepts only "true" or "false", in any letter case and with
            // surrounding whitespace; "1" or "yes" yield defaultValue.
            var boolValue = bool.TryParse(configurationManager.GetSetting(key), out bool result) ? result : defaultValue;
            return boolValue;
        }
        /// <summary>
        /// Gets an optional setting value by given <paramref name="key"/>. Returns <paramref name="defaultValue"/>
        /// if the key is missing or the value cannot be parsed as Guid.
        /// </summary>
        public static Guid GetSettingAsGuid(this IConfigurationManager configurationManager, string key, Guid defaultValue)
        {
            var guidValue = Guid.TryParse(configurationManager.GetSetting(key), out Guid result) ? result : defaultValue;
            return guidValue;
        }

        public static void SetSettingIfDefined(this IConfigurationManager configurationManager, string key, Action<string> setParameterAction)
        {
            Check.ArgumentNullCheck(key, nameof(key), nameof(SetSettingIfDefined));
            var stringSetting = configurationManager.GetSetting(key);
            // Null, empty or whitespace-only text leaves the target untouched, so the callback
            // runs only when the setting is configured.
            if (string.IsNullOrWhiteSpace(stringSetting))
                return;
            setParameterAction(stringSetting);
        }
        public static void SetSettingIfDefined(this IConfigurationManager configurationManager, string key, Action<List<string>> setParameterAction)
        {
            Check.ArgumentNullCheck(key, nameof(key), nameof(SetSettingIfDefined));
            var stringSetting = configurationManager.GetSetting(key);
            if (string.IsNullOrWhiteSpace(stringSetting))
                return;
            // Empty entries and whitespace are kept: "a;;b " becomes ["a", "", "b "].
            List<string> list = stringSetting.Split(';').ToList();
            setParameterAction(list);
        }

        public static void SetSettingIfDefined(this IConfigurationManager configurationManager, string key, Action<Dictionary<string, string>> setParameterAction)
        {
            // Both dictionary overloads share one JSON path; the Action's parameter type fixes T
            // for the deserializer.
            SetSettingFromJsonIfDefined(configurationManager, key, setParameterAction);
        }
        public static void SetSettingIfDefined(this IConfigurationManager configurationManager, string key, Action<ReadOnlyDictionary<string, string>> setParameterAction)
        {
            SetSettingFromJsonIfDefined(configurationManager, key, setParameterAction);
        }
        private static void SetSettingFromJsonIfDefined<T>(this IConfigurationManager configurationManager, string key, Action<T> setParameterAction)
        {
            Check.ArgumentNullCheck(key, nameof(key), nameof(SetSettingFromJsonIfDefined));
            var stringSetting = configurationManager.GetSetting(key);
            if (string.IsNullOrWhiteSpace(stringSetting))
                return;
            try
            {
                // Expects a JSON object such as {"k":"v"}. Malformed JSON is caught below, and so
                // is any exception thrown by setParameterAction, because the call sits inside the
                // same try.
                var dictValue = JsonConvert.DeserializeObject<T>(stringSetting);
                setParameterAction(dictValue);
            }
            catch (Exception)
            {
                // On failure the callback is not invoked and the problem shows up only in the log.
                Logger.ErrorFormat("Cannot Parse {0} as Dictionary<string,string>", stringSetting);
            }
        }

        public static void SetSettingIfDefined(this IConfigurationManager configurationManager, string key, Action<bool> setParameterAction)
        {
            SetSettingAsTIfDefined(configurationManager, key, setParameterAction);
        }
        public static void SetSettingIfDefined(this IConfigurationManager configurationManager, string key, Action<int> setParameterAction)
        {
            SetSettingAsTIfDefined(configurationManager, key, setParameterAction);
        }
        /// <summary>
        /// The Enum constraint sends enum-typed actions here; Action&lt;bool&gt; and
        /// Action&lt;int&gt; bind to their own exact-match overloads above.
        /// </summary>
        public static void SetSettingIfDefined<T>(this IConfigurationManager configurationManager, string key, Action<T> setParameterAction)
            where T : Enum
        {
            SetSettingAsTIfDefined(configurationManager, key, setParameterAction);
        }

        private static void SetSettingAsTIfDefined<T>(this IConfigurationManager configurationManager, string key, Action<T> setParameterAction)
        {
            Check.ArgumentNullCheck(key, nameof(key), nameof(SetSettingAsTIfDefined));
            var stringSetting = configurationManager.GetSetting(key);
            if (string.IsNullOrWhiteSpace(stringSetting))
                return;
            try
            {
                // The converter for T turns "True" into a bool, "12" into an int and enum member
                // names into enum values; unconvertible text such as "abc" for int throws and is
                // logged below.
                T result = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(stringSetting);
                setParameterAction(result);
            }
            catch (Exception)
            {
                Logger.ErrorFormat("Cannot Parse {0} as {1}", stringSetting, typeof(T));
            }
        }
    }
}
