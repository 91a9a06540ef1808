using System.Collections.Generic;

namespace MelreNix.MelveNex
{
    public partial class MelveNexDictionaries
    {
        /// <summary>
        /// The device's scale table (ids, names, angles of its transfer scales) is not in the tree,
        /// so the list holds no scale and Scale(...) finds none, as for any unknown scale.
        /// </summary>
        private void CreateScaleList()
        {
            scales = new List<DeviceScaleParameter>();
        }
    }
}
