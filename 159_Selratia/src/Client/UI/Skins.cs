/*
 * Static helpers for DevExpress skins. RegisterAllSkinAssemblies finds skin DLLs in a directory
 * and registers each with SkinManager, reusing assemblies that are already loaded.
 * GetAvailableSkins caches the registered skin names. SetSkinTo switches the default look and
 * feel, routing the XP_SKIN name to the Windows XP theme. Skin assemblies should be registered
 * before GetAvailableSkins is first called, because its list is built once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DevExpress.Skins;
using Selratia.Domain.WinForms.Services;
using log4net;

namespace Selratia.Client.UI
{
    public class Skins
    {
        public static string XP_SKIN = "Windows XP";
        /// <summary>
        /// Filled on the first GetAvailableSkins call and never rebuilt. Skins registered later do
        /// not appear in it.
        /// </summary>
        private static List<string> availableSkins;

        public static void RegisterAllSkinAssemblies()
        {
            RegisterAllSkinAssemblies(ColibriPaths.Instance.ApplicationPath);
        }

        public static void RegisterAllSkinAssemblies(string directory)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(directory);
            // Matches any DLL whose file name contains "skin".
            FileInfo[] skinFiles = directoryInfo.GetFiles("*skin*.dll");
            foreach (FileInfo skinFile in skinFiles)
            {
                // Each file is handled on its own, so one failing assembly is logged at Debug
                // level and the rest are still registered.
                try
                {
                    Assembly assembly = GetAssembly(skinFile.FullName);
                    SkinManager.Default.RegisterAssembly(assembly);
                }
                catch (Exception e)
                {
                    ILog log = LogManager.GetLogger(typeof(Skins));
                    log.Debug("Cannot register skin " + skinFile.FullName, e);
                }
            }
        }

        public static Assembly GetAssembly(String assemblyName)
        {
            // Both the argument and each location are lower-cased before the EndsWith comparison,
            // so an already loaded assembly is found regardless of case and is returned instead of
            // being loaded a second time.
            assemblyName = assemblyName.ToLowerInvariant();
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assembly in asms)
            {
                // Dynamic assemblies have no file location, so they are skipped before Location is
                // read.
                if (assembly.IsDynamic == false)
                {
                    if (assembly.Location.ToLower().EndsWith(assemblyName))
                    {
                        return assembly;
                    }
                }
            }
            // The existence check uses the lower-cased path. Null is returned when no file exists
            // there.
            if (File.Exists(assemblyName) == false)
                return null;
            return Assembly.LoadFile(new FileInfo(assemblyName).FullName);
        }

        public static List<string> GetAvailableSkins()
        {
            if (availableSkins == null)
            {
                availableSkins = new List<string>();
                SkinCollection skins = SkinManager.Default.Skins;

                foreach (SkinContainer s in skins)
                {
                    availableSkins.Add(s.SkinName);
                }
            }
            return availableSkins;
        }

        public static void SetToWindowsXPTheme()
        {
            // Form skins are turned off, and the XP theme is applied to the default look and feel.
            SkinManager.DisableFormSkins();
            DevExpress.LookAndFeel.UserLookAndFeel.Default.UseWindowsXPTheme = true;
            DevExpress.LookAndFeel.LookAndFeelHelper.ForceDefaultLookAndFeelChanged();
        }

        public static void SetSkinTo(string skinName)
        {
            // The comparison is ordinal and case-sensitive, so only the exact XP_SKIN text selects
            // the XP theme.
            if (skinName == Skins.XP_SKIN)
            {
                SetToWindowsXPTheme();
            }
            else
            {
                // Both form and MDI form skins are enabled before the style and name change. The
                // forced change notification then makes controls pick up the new skin.
                SkinManager.EnableFormSkins();
                SkinManager.EnableMdiFormSkins();
                DevExpress.LookAndFeel.UserLookAndFeel uLF = DevExpress.LookAndFeel.UserLookAndFeel.Default;
                uLF.UseWindowsXPTheme = false;
                uLF.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
                uLF.SkinName = skinName;
                DevExpress.LookAndFeel.LookAndFeelHelper.ForceDefaultLookAndFeelChanged();
            }
        }

        /// <summary>
        /// Reports the default look and feel's SkinName even while the XP theme is active.
        /// </summary>
        public static string CurrentSkinName
        {
            get
            { return DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName; }
        }
    }
}
