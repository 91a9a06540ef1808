using Selratia.Domain.Constants;
using Selratia.Framework.EncryptionDecryption;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the optical data row read the way the domain OpticalData reads it; Model is the bit
    // vector of VolumetricCalculation (engine model plus the volumetric flag), the spectra are the
    // stored spectrum strings as arrays.
    public partial class ColorantSetDS {
        public partial class OpticalDataRow {
            public bool Volumetric => VolumetricCalculation.IsModelVolumetric(this.IsModelNull() ? null : this.Model);

            public ScientificEngineModel ScientificEngineModel =>
                VolumetricCalculation.GetScientificEngineModelFromBitVector(this.IsModelNull() ? null : this.Model);

            /// <summary>
            /// Keeps the current engine model and rewrites only the volumetric bit.
            /// </summary>
            public void SetVolumetric(bool volumetric) =>
                this.Model = VolumetricCalculation.GetNewBitVector(this.ScientificEngineModel, volumetric);

            /// <summary>
            /// Keeps the current volumetric flag and rewrites only the engine model part.
            /// </summary>
            public void SetScientificEngineModel(ScientificEngineModel scientificEngineModel) =>
                this.Model = VolumetricCalculation.GetNewBitVector(scientificEngineModel, this.Volumetric);

            // A null column gives a null array.
            public double[] OmegaArray => this.IsOmegaNull() ? null : SpectrumEncryptDecrypt.SpectrumStringToArray(this.Omega);

            public double[] TauArray => this.IsTauNull() ? null : SpectrumEncryptDecrypt.SpectrumStringToArray(this.Tau);

            public double[] BrArray => this.IsBrNull() ? null : SpectrumEncryptDecrypt.SpectrumStringToArray(this.Br);

            public double[] Param0Array => this.IsParam0Null() ? null : SpectrumEncryptDecrypt.SpectrumStringToArray(this.Param0);

            public double[] Param1Array => this.IsParam1Null() ? null : SpectrumEncryptDecrypt.SpectrumStringToArray(this.Param1);

            public double[] Param2Array => this.IsParam2Null() ? null : SpectrumEncryptDecrypt.SpectrumStringToArray(this.Param2);
        }
    }
}
