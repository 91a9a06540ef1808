using System;
using System.Collections.Generic;
using System.Linq;
using Lorvenex.Data.Model.SpectroGuide;

namespace Lorvenex.Data.Model
{
    /// <summary>
    /// A device family a standard's settings are kept for.
    /// </summary>
    public class DeviceFamily
    {
        public DeviceFamily(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;

        public static readonly DeviceFamily SpectroGuide = new DeviceFamily("SpectroGuide");

        /// <summary>
        /// The families of a default (individual) standard of this part.
        /// </summary>
        public static IList<DeviceFamily> DefaultFamilies { get; } = new[] { SpectroGuide };
    }

    /// <summary>
    /// The standard a facade works on.
    /// </summary>
    public class StandardCursor
    {
        public StandardCursor(Standard currentStandard)
        {
            CurrentStandard = currentStandard;
        }

        public Standard CurrentStandard { get; }
    }

    /// <summary>
    /// A view of a standard with its SpectroGuide settings.
    /// </summary>
    public class StandardFascade
    {
        private StandardFascade(Standard standard, IEnumerable<DeviceFamily> families)
        {
            Cursor = new StandardCursor(standard);
            Families = families.ToList();
            if (standard.SpectroGuideSettings == null)
            {
                standard.SpectroGuideSettings = new SpectroGuideSettings();
            }
        }

        public StandardCursor Cursor { get; }

        public IList<DeviceFamily> Families { get; }

        /// <summary>
        /// The settings are kept with the standard, so every facade of a standard shows the same.
        /// </summary>
        public SpectroGuideSettings SpectroGuideSettings => Cursor.CurrentStandard.SpectroGuideSettings;

        public static StandardFascade GetDefaultIndividualFascade(Standard standard, IEnumerable<DeviceFamily> families)
        {
            return new StandardFascade(standard, families);
        }
    }
}

namespace Lorvenex.Data.Operations
{
    using Lorvenex.Data.Model;

    public static class StandardOperations
    {
        /// <summary>
        /// A new individual standard of this name (new Guid and ChangeGuid, created now) with the
        /// default settings of the families.
        /// </summary>
        public static Standard CreateDefaultIndividualStandard(string name, IEnumerable<DeviceFamily> families)
        {
            var standard = new Standard
            {
                Name = name,
                Guid = Guid.NewGuid(),
                ChangeGuid = Guid.NewGuid(),
                Timestamp = DateTimeOffset.Now,
            };
            StandardFascade.GetDefaultIndividualFascade(standard, families);
            return standard;
        }
    }
}

namespace Lorvenex.Data.Math.SpectroGuide
{
    /// <summary>
    /// The results of the illuminant/observer settings 1 to 3 of a solid colour measurement.
    /// </summary>
    public static class SolidColorMathMeasureValueHelper
    {
        public static void AddMeasureValue(MeasureValue measureValue, MeasureValue illObsValue, int illObsSlot)
        {
            measureValue.SetIllObsValue(illObsSlot, illObsValue);
        }
    }

    public static class MultipelIllObsMeasureValueHelper
    {
        /// <summary>
        /// The result of illuminant/observer setting 1 to 3, or null.
        /// </summary>
        public static MeasureValue GetMeasureValueForIllObs(MeasureValue measureValue, int illObsSlot)
        {
            return measureValue.GetIllObsValue(illObsSlot);
        }
    }
}
