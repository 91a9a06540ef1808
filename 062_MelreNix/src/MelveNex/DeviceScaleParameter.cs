/*
 * Describes one measurement scale of the device on top of the shared DeviceParameter fields:
 * angle, measured value, method, and tolerance and spectrum-peak flags. A scale counts as a group
 * when GroupItems holds child scales. Setting ShortName also overwrites the inherited Name, so the
 * two stay equal until Name is set on its own.
 */
namespace MelreNix.MelveNex
{
    using System.Collections.Generic;

    public class DeviceScaleParameter : DeviceParameter
    {
        private string shortName = string.Empty;

        public DeviceScaleParameter()
        {
            this.Angle = ScaleAngle.Unkown;
            this.Value = ScaleMeasureValue.Unknown;
            this.Method = MeasureMethod.Unknown;
            this.GroupItems = new List<DeviceScaleParameter>();
            this.IsToleranceOne = false;
            this.IsSpectrumScale = false;
        }

        public string ShortName
        {
            get { return shortName; }
            set { shortName = value; Name = shortName; }
        }

        public string LongName { get; set; }

        public List<DeviceScaleParameter> GroupItems { get; set; }

        public bool IsGroupScale
        {
            get
            {
                // GroupItems must not be null here; the constructor supplies an empty list, but a
                // setter call with null would make this throw.
                if (GroupItems.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public MeasureMethod Method { get; set; }

        public ScaleAngle Angle { get; set; }

        public ScaleMeasureValue Value { get; set; }

        public bool IsToleranceOne { get; set; }

        /// <summary>
        /// Есть ли отображение пика спектрума
        /// </summary>
        public bool IsSpectrumScale { get; set; }
    }
}
