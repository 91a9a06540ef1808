/*
 * Applies a control's localized resources but keeps the location and sizes that the en-US
 * resources produce. A translation can therefore change texts without changing the layout.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Selratia.Client.UI.Winforms
{
    internal static class LimitedResourceApplication
    {
        public static void ApplyResourcesWithDefaultLayout(this ComponentResourceManager resources,
            Control target, string resourceName)
        {
            resources.ApplyResources(target, resourceName, CultureInfo.GetCultureInfo("en-US"));
            var originalPosition = target.Location;
            var originalMaximumSize = target.Size;
            var originalClientSize = target.ClientSize;

            // This second pass uses the current UI culture and may overwrite geometry, which the
            // three assignments below restore.
            resources.ApplyResources(target, resourceName);

            target.ClientSize = originalClientSize;
            target.Size = originalMaximumSize;
            target.Location = originalPosition;
        }
    }
}
