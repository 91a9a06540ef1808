/*
 * Sends a device standard to the instrument as command 513. Run serializes a TSpectroGuideStandard
 * to bytes and returns the first byte of the reply. The nested RunParameter, named in the
 * ParameterProvider attribute on Run, assembles a standard from simple settable values. It copies
 * Header, Settings and FluroLimit field by field into a fresh TSpectroGuideStandard and yields
 * that as the single argument for Run.
 */
using System;
using System.Collections.Generic;
using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    /// <summary>
    /// Set Standard.
    /// </summary>
    internal class SetStandardCommand : InstrumentBinaryCommand<byte>
    {
        public SetStandardCommand(Instrument instrument)
            : base(instrument, 513, "SetStandard") { }

        /// <summary>
        /// Sets the specified standard.
        /// </summary>
        /// <param name="standard">The standard.</param>
        [ParameterProvider(typeof (RunParameter))]
        public byte Run(TSpectroGuideStandard standard)
        {
            // A null standard is rejected before serialization.
            Guard.ThrowArgumentNullException(standard);

            // The structure is turned into its binary form by StructuresOperations.ToBinary, and
            // those bytes are the whole payload.
            byte[] data = StructuresOperations.ToBinary(standard);

            return DoRunWithReturn(data);
        }

        protected override byte GetResult(byte[] result)
        {
            // Only the first reply byte is kept; an empty reply throws IndexOutOfRangeException.
            return result[0];
        }

        #region Nested Types

        /// <summary>
        /// Name and Guid copied into standard.settings.header.
        /// </summary>
        internal class Header
        {
            public string Name { get; set; }
            public Guid Guid { get; set; }
        }

        /// <summary>
        /// Settings Class.
        /// </summary>
        internal class Settings
        {
            /// <summary>
            /// Copied into settings.SpinSpexGeometry; the property and structure field names
            /// differ.
            /// </summary>
            public TSpectroGuideGeometry Spectro { get; set; }

            public TSpectroGuideColorEquation ColorEquation { get; set; }

            public TSpectroGuideObserver Observer { get; set; }

            public ESpectroGuideGlossDisplay Gloss { get; set; }

            public bool CameraPreview { get; set; }

            public bool ViewWeighted { get; set; }

            public bool IsAbsolute { get; set; }

            public bool IsMeasured { get; set; }

            public bool IsDeviceStandard { get; set; }

            public byte nSample { get; set; }

            public byte nStandard { get; set; }

            /// <summary>
            /// Copied into settings.bSMC.
            /// </summary>
            public bool SMC { get; set; }

            /// <summary>
            /// Copied into settings.stdErr.
            /// </summary>
            public float StdErr { get; set; }
        }

        /// <summary>
        /// Its values go into settings.limitSpinFluorescence: LowerFail and LowerWarning go to
        /// l_fail and l_warning, and UpperFail and UpperWarning go to u_fail and u_warning.
        /// </summary>
        internal class FluroLimit
        {
            public bool Enabled { get; set; }
            public ESpectroGuideLimitMode Mode { get; set; }

            public float UpperFail { get; set; }
            public float UpperWarning { get; set; }
            public float LowerWarning { get; set; }
            public float LowerFail { get; set; }
            public float Value { get; set; }
            public float Factor { get; set; }
        }

        /// <summary>
        /// Run Parameter.
        /// </summary>
        internal class RunParameter : IInvokeParameterProvider
        {
            public Header Header { get; set; }

            public Settings Settings { get; set; }
            public FluroLimit FluroLimit { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="SetStandardCommand.RunParameter"/> class.
            /// </summary>
            public RunParameter()
            {
                // Each RunParameter gets its own new Guid.
                Header = new Header();
                Header.Guid = Guid.NewGuid();
                // The default name appends the hash code of a freshly created object, e.g.
                // "Standard 12345678"; that number is not guaranteed to differ between instances.
                Header.Name = string.Format("Standard {0}", new object().GetHashCode());

                Settings = new Settings();
                FluroLimit = new FluroLimit();
            }

            #region IInvokeParameterProvider Members

            /// <summary>
            /// <see cref="IInvokeParameterProvider.GetParameter"/>
            /// </summary>
            public virtual IEnumerable<object> GetParameter()
            {
                // Starts from TSpectroGuideStandard.Create, so fields not set below keep whatever
                // values Create gives them.
                TSpectroGuideStandard standard = TSpectroGuideStandard.Create();

                standard.settings.header.Name = Header.Name;
                standard.settings.header.Guid = Header.Guid;

                // Settings are copied one field at a time; a field added to Settings must also be
                // copied here, or it never reaches the structure.
                standard.settings.SpinSpexGeometry = Settings.Spectro;
                standard.settings.ColorEquation = Settings.ColorEquation;
                standard.settings.Observer = Settings.Observer;

                standard.settings.Gloss = Settings.Gloss;
                standard.settings.CameraPreview = Settings.CameraPreview;
                standard.settings.ViewWeighted = Settings.ViewWeighted;
                standard.settings.IsAbsolute = Settings.IsAbsolute;
                standard.settings.IsMeasured = Settings.IsMeasured;
                standard.settings.IsDeviceStandard = Settings.IsDeviceStandard;
                standard.settings.nSample = Settings.nSample;
                standard.settings.nStandard = Settings.nStandard;
                standard.settings.bSMC = Settings.SMC;
                standard.settings.stdErr = Settings.StdErr;

                standard.settings.limitSpinFluorescence.Enabled = FluroLimit.Enabled;
                standard.settings.limitSpinFluorescence.factor = FluroLimit.Factor;
                standard.settings.limitSpinFluorescence.mode = FluroLimit.Mode;
                standard.settings.limitSpinFluorescence.l_fail = FluroLimit.LowerFail;
                standard.settings.limitSpinFluorescence.l_warning = FluroLimit.LowerWarning;
                standard.settings.limitSpinFluorescence.u_fail = FluroLimit.UpperFail;
                standard.settings.limitSpinFluorescence.u_warning = FluroLimit.UpperWarning;
                standard.settings.limitSpinFluorescence.value = FluroLimit.Value;

                // Yields exactly one object, which is the standard argument for Run.
                yield return standard;
            }

            #endregion
        }

        #endregion
    }
}
