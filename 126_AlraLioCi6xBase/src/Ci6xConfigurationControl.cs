using System;
using System.Collections.Generic;
using System.Data;
using GalsaTia;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace AlraLioCi6xBase
{
    /// <summary>
    /// Settings panel of the Ci62 and Ci64 drivers: the specular component, the connection method
    /// and the project standards are uploaded to, edited in the driver's Configuration row.
    /// </summary>
    public class Ci6xConfigurationControl : ConfigurationRowControl
    {
        /// <summary>
        /// Without the licence the panel is disabled and the device is not asked for its lists.
        /// </summary>
        public Ci6xConfigurationControl(DataSet configuration, AlraLioCi6xDllDriver driver)
            : base(configuration)
        {
            if (!driver.IsUsageAllowed())
            {
                Enabled = false;
                return;
            }

            // A null stored specular id falls back to the default, and an unknown id does too
            // through FromIdOrDefault.
            var specular = ConfigurationRow.IsNull("Specular")
                ? SpecularComponent.Default()
                : SpecularComponent.FromIdOrDefault((int)ConfigurationRow["Specular"]);
            AddChoice("Specular component", "Specular", SpecularComponent.CompatibleElements(), specular, s => s.Id);

            // The projects are read first, as the device DLL is loaded by connecting and
            // GetConnectionMethods calls it without connecting.
            var projects = driver.Projects();
            var connectionMethod = ConfigurationRow["ConnectionMethod"] as string;
            AddChoice("Connection method", "ConnectionMethod", WithActive(driver.GetConnectionMethods(), connectionMethod), connectionMethod, m => m);

            // With no stored project the list is built around "Colibri", which then becomes the
            // selection.
            var project = ConfigurationRow.IsNull("UploadProject") ? "Colibri" : (string)ConfigurationRow["UploadProject"];
            AddChoice("Project", "UploadProject", WithActive(projects, project), project, p => p);
        }

        /// <summary>
        /// The non-empty names the device reports, with the stored one added when the device
        /// lacks it (compared ignoring case), so it stays selected.
        /// </summary>
        private static List<string> WithActive(string[] available, string active)
        {
            var items = new List<string>();
            var activeItemMissing = true;
            foreach (var item in available ?? [])
            {
                if (!string.IsNullOrEmpty(item))
                {
                    items.Add(item);
                    if (item.Equals(active, StringComparison.CurrentCultureIgnoreCase))
                    {
                        activeItemMissing = false;
                    }
                }
            }

            if (activeItemMissing && active != null)
            {
                items.Add(active);
            }

            return items;
        }
    }
}
