/*
 * Decodes one measurement reply from a byte array into fixed-size float fields. These are exposed
 * both as plain arrays and, through ISpectro2GuideMeasureData, as read-only list wrappers on a
 * COM-visible class. The byte constructor first runs the protected one to size every array, then
 * fills them in one pass with a BinaryReader. The read order must therefore match the field order
 * in the reply exactly. The public array properties hand out the arrays themselves, not copies.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Lorvenex.Data.COM;
using Lorvenex.Internal;

namespace Lorvenex.Data
{
    [ComVisible(true)]
    [Guid("FD4E58C8-A860-430B-936A-37C2470D57E3")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Spectro2GuideMeasureData : ISpectro2GuideMeasureData
    {
        #region Constructors

        /// <summary>
        /// Sizes every array: three spectrometer temperatures, two 3 x 256 spectra, seven anode
        /// voltages and 256 raw anode voltages. The byte constructor's loop bounds rely on these
        /// sizes.
        /// </summary>
        protected Spectro2GuideMeasureData()
        {
            TemperatureSpectro = new float[3];
            Temperature4 = 0.0f;
            SpectrometerDataDark = new float[3, 256];
            SpectrometerDataLight = new float[3, 256];
            Gloss = 0.0f;
            AnodeVoltage = new float[7];
            AnodeVoltageRaw = new float[256];
        }

        public Spectro2GuideMeasureData(byte[] data)
            : this()
        {
            // Rejects a null array before any reading starts.
            Guard.ThrowArgumentNullException(data);

            // Read in order: one Int32 status, then 1804 little-endian floats (3 + 1 + 768 + 768 +
            // 1 + 7 + 256), so a complete reply is 4 + 1804 x 4 = 7220 bytes. A shorter array
            // makes BinaryReader throw EndOfStreamException part way through. Any bytes after the
            // last float are never read.
            using(MemoryStream stream = new MemoryStream(data))
            using (BinaryReader reader = new BinaryReader(stream))
            {
                Status = reader.ReadInt32();

                TemperatureSpectro[0] = reader.ReadSingle();
                TemperatureSpectro[1] = reader.ReadSingle();
                TemperatureSpectro[2] = reader.ReadSingle();
                Temperature4 = reader.ReadSingle();

                // The light spectrum comes before the dark one in the data, even though the
                // properties are declared the other way round. With x outer and y inner, the float
                // at position x * 256 + y of this block lands in [x, y]; for example, [1, 0] gets
                // the 257th float.
                for (int x = 0; x < 3; x++)
                {
                    for (int y = 0; y < 256; y++)
                    {
                        SpectrometerDataLight[x, y] = reader.ReadSingle();
                    }
                }

                for (int x = 0; x < 3; x++)
                {
                    for (int y = 0; y < 256; y++)
                    {
                        SpectrometerDataDark[x, y] = reader.ReadSingle();
                    }
                }

                // Gloss sits between the dark spectrum and the anode voltages, as a single float.
                Gloss = reader.ReadSingle();

                for (int i = 0; i < 7; i++)
                {
                    AnodeVoltage[i] = reader.ReadSingle();
                }

                for (int i = 0; i < 256; i++)
                {
                    AnodeVoltageRaw[i] = reader.ReadSingle();
                }
            }
        }

        #endregion

        #region Properties

        public int Status { get; private set; }

        public float[] TemperatureSpectro { get; private set; }
        public float Temperature4 { get; private set; }

        public float[,] SpectrometerDataLight { get; private set; }
        public float[,] SpectrometerDataDark { get; private set; }

        public float Gloss { get; private set; }

        public float[] AnodeVoltage { get; private set; }
        public float[] AnodeVoltageRaw { get; private set; }

        #endregion

        #region ISpectro2GuideMeasureData Members

        int ISpectro2GuideMeasureData.Status
        {
            get { return Status; }
        }

        /// <summary>
        /// Each interface getter builds a new wrapper and passes it a delegate that returns the
        /// property's array, rather than the array itself.
        /// </summary>
        IReadOnlyFloatArrayList ISpectro2GuideMeasureData.TemperatureSpectro
        {
            get { return new ReadOnlyFloatArrayList(() => TemperatureSpectro); }
        }

        float ISpectro2GuideMeasureData.Temperature4
        {
            get { return Temperature4; }
        }

        IReadOnlyFloatArray2DList ISpectro2GuideMeasureData.SpectrometerDataLight
        {
            get { return new ReadOnlyFloatArray2DList(() => SpectrometerDataLight); }
        }

        IReadOnlyFloatArray2DList ISpectro2GuideMeasureData.SpectrometerDataDark
        {
            get { return new ReadOnlyFloatArray2DList(() => SpectrometerDataDark); }
        }

        float ISpectro2GuideMeasureData.Gloss
        {
            get { return Gloss; }
        }

        IReadOnlyFloatArrayList ISpectro2GuideMeasureData.AnodeVoltage
        {
            get { return new ReadOnlyFloatArrayList(() => AnodeVoltage); }
        }

        IReadOnlyFloatArrayList ISpectro2GuideMeasureData.AnodeVoltageRaw
        {
            get { return new ReadOnlyFloatArrayList(() => AnodeVoltageRaw); }
        }

        #endregion
    }
}
