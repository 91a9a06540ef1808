using System;
using System.Collections.Generic;
using System.Linq;
using Lorvenex.Data.Model.SpectroGuide;

namespace Lorvenex.Data
{
    /// <summary>
    /// A measurement with its values: scale values and spectra by their number range id, and the
    /// per illuminant/observer results (slots 1 to 3) of a solid colour measurement.
    /// </summary>
    public class MeasureValue
    {
        private readonly List<DataValue> values = new List<DataValue>();
        private readonly List<Spectrum> spectra = new List<Spectrum>();
        private readonly Dictionary<int, MeasureValue> illObsValues = new Dictionary<int, MeasureValue>();

        public MeasureValue()
        {
        }

        public MeasureValue(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; set; }

        public string Name { get; set; }

        public string SerialNumber { get; set; }

        public int CatalogNumber { get; set; }

        /// <summary>
        /// Marks the value set as the reference (master) of its tolerance group.
        /// </summary>
        public bool IsMaster { get; set; }

        public DateTimeOffset TimestampWithOffset { get; set; }

        public IEnumerable<DataValue> Values => values;

        /// <summary>
        /// The scale value of this id, or null.
        /// </summary>
        public DataValueFloat GetScaleValue(int id)
        {
            return values.OfType<DataValueFloat>().FirstOrDefault(v => v.Id == id);
        }

        /// <summary>
        /// The scale value of this id; a new one (value NaN) is added when there is none.
        /// </summary>
        public DataValueFloat GetOrCreateScaleValue(int id)
        {
            var value = GetScaleValue(id);
            if (value == null)
            {
                value = new DataValueFloat(id);
                values.Add(value);
            }

            return value;
        }

        /// <summary>
        /// Puts the value in place of the one with the same id (or adds it).
        /// </summary>
        public void Replace(DataValue value)
        {
            values.RemoveAll(v => v.Id == value.Id);
            values.Add(value);
        }

        public Spectrum GetSpectrum(int id)
        {
            return spectra.FirstOrDefault(s => s.Id == id);
        }

        public IEnumerable<Spectrum> GetSpectrums()
        {
            return spectra;
        }

        /// <summary>
        /// Adds the spectrum; one of the same id is replaced.
        /// </summary>
        public void AddSpectrum(Spectrum spectrum)
        {
            spectra.RemoveAll(s => s.Id == spectrum.Id);
            spectra.Add(spectrum);
        }

        internal void SetIllObsValue(int slot, MeasureValue value)
        {
            illObsValues[slot] = value;
        }

        internal MeasureValue GetIllObsValue(int slot)
        {
            return illObsValues.TryGetValue(slot, out var value) ? value : null;
        }
    }

    /// <summary>
    /// A spectrum: values from StartValue in steps of Resolution (nm).
    /// </summary>
    public class Spectrum
    {
        public Spectrum(int id, float startValue, float resolution, IEnumerable<float> values)
        {
            Id = id;
            StartValue = startValue;
            Resolution = resolution;
            Items = values.Select(v => new DataValueFloat(id, v)).ToList();
        }

        public int Id { get; }

        public float StartValue { get; }

        public float Resolution { get; }

        public IList<DataValueFloat> Items { get; }
    }

    /// <summary>
    /// A series of measurements.
    /// </summary>
    public class MeasureSeries
    {
        private readonly List<DataValue> values = new List<DataValue>();
        private readonly Dictionary<int, string> parameters = new Dictionary<int, string>();

        public MeasureSeries(Guid guid)
        {
            Guid = guid;
            Items = new List<MeasureValue>();
        }

        public Guid Guid { get; }

        public string Name { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public DateTimeOffset LastModified { get; set; }

        public string DeviceSerialNumber { get; private set; }

        public IList<MeasureValue> Items { get; }

        public IEnumerable<DataValue> Values => values;

        public void SetValueBool(int id, bool value)
        {
            values.RemoveAll(v => v.Id == id);
            values.Add(new DataValueBool(id, value));
        }

        public void SetDeviceSerialNumber(string serialNumber)
        {
            DeviceSerialNumber = serialNumber;
        }

        /// <summary>
        /// Sets series parameter 1 to 5.
        /// </summary>
        public void SetParameterValue(int number, string value)
        {
            parameters[number] = value;
        }

        public string GetParameterValue(int number)
        {
            return parameters.TryGetValue(number, out var value) ? value : null;
        }
    }

    /// <summary>
    /// A standard (reference) with its settings.
    /// </summary>
    public class Standard
    {
        public Guid Guid { get; set; }

        public Guid ChangeGuid { get; set; }

        public string Name { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        /// <summary>
        /// The SpectroGuide settings of the standard (created with the standard's first facade).
        /// </summary>
        internal SpectroGuideSettings SpectroGuideSettings { get; set; }
    }
}
namespace Lorvenex.Data.Model.MelveNex { }
namespace Lorvenex.Data.Math.SpectroGuide { }
namespace Lorvenex.Data.Operations { }
namespace Lorvenex.Data.Common { }
namespace Lorvenex.Instruments.Core.Wrapper { }
