namespace MelreNix.MelveNex
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Describes one instrument parameter, such as its id, value type and names, used to write
    /// typed values to the device.
    /// </summary>
    public class DeviceParameter
    {
        public DeviceParameter()
        {
            // Tags default to empty strings and never to null, so callers can compare them without
            // null checks.
            TagDev = string.Empty;
            TagProp = string.Empty;
            MeasureMethod = MeasureMethod.Unknown;
        }

        /// <summary>
        /// Тэг - Обозначение прибора (нужно для применения настроек к прибору без перенастрйки в Ncolorin'е
        /// </summary>
        public string TagDev { get; set; }

        /// <summary>
        /// Тэг - Имя свойства (нужно для применения настроек к прибору без перенастрйки в Ncolorin'е
        /// </summary>
        public string TagProp { get; set; }

        /// <summary>
        /// Тип значения
        /// </summary>
        public Type TypName { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public string PropName { get; set; }

        public MeasureMethod MeasureMethod { get; set; }

        /// <summary>
        /// Not initialised, so it stays null until it is assigned.
        /// </summary>
        public IList<DeviceParameter> ValueList { get; set; }

        /// <summary>
        /// The device's calculation switches. Its ids are not in the tree; names only (never
        /// exchanged here).
        /// </summary>
        public enum Device100Parameter
        {
            CalcParameter_Weighted,
            CalcParameter_ColorCode,
            CalcParameter_Symmetric,
            CalcParameter_SFactorOnDevice
        }
    }
}
