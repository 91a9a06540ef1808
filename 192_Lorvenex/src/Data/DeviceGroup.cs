using System.Collections.Generic;

namespace Lorvenex.Data
{
    /// <summary>
    /// A group of instrument models known by their catalog numbers.
    /// </summary>
    public class DeviceGroup
    {
        public DeviceGroup(string name, params int[] catalogNumbers)
        {
            Name = name;
            CatalogNumbers = new List<int>(catalogNumbers);
        }

        public string Name { get; }

        public IList<int> CatalogNumbers { get; }

        // The catalog numbers of the D8 models are not part of this tree (the EvleRel drivers name
        // only 7075 and 7087, their 45/0 models), so no instrument is taken for a D8 here.
        public static readonly DeviceGroup Spectro2GuideD8 = new DeviceGroup("Spectro2GuideD8");
    }
}
