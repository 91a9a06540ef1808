/*
 * Holds an in-memory spectrometer profile built from a list of calibration measurements and an
 * optional master profile. The constructor stamps a new sequential OID, UTC creation and
 * modification times and the current user, rejects measurements whose spectrum conditions are not
 * mutually compatible, and computes the alpha, beta and wavelength-shift vectors only when a
 * master profile is given and IsValid holds. GetProfiledSpectrum then applies these vectors to a
 * measurement's spectra. The persistence members throw NotSupportedException, so this object
 * cannot be saved or reloaded through them.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Profiling;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;
using System;
using System.Collections.Generic;
using System.Data;


namespace Selratia.BusinessObject {
    public class SpectrometerProfileImpl: ISpectrometerProfile {
        private readonly Guid oID;
        private readonly DateTime creationDate;
        private readonly DateTime modificationDate;
        private readonly String user;

        /// <summary>
        /// Null when the one-argument constructor is used; the three vectors then stay null.
        /// </summary>
        readonly ISpectrometerProfile masterProfile;
        readonly IList<ISpectrumMeas> calibrationMeasurements = new List<ISpectrumMeas>();
        readonly ISpectrumConditions spectrumConditions;

        /// <summary>
        /// Assigned only through the out parameters of CalculateProfile; otherwise these stay null.
        /// </summary>
        readonly double[] alphaVectorLr;
        readonly double[] betaVectorLr;
        readonly double[] wavelengthShiftVectorLr;


        public SpectrometerProfileImpl(IList<ISpectrumMeas> calibrationMeasurements)
            : this(calibrationMeasurements, null) {
        }
        public SpectrometerProfileImpl(IList<ISpectrumMeas> calibrationMeasurements, ISpectrometerProfile masterProfile) {

            this.masterProfile = masterProfile;
            this.calibrationMeasurements = calibrationMeasurements;

            oID = SequentialGuidCreator.NewGuid();
            creationDate = DateTime.UtcNow;
            modificationDate = DateTime.UtcNow;

            Selratia.Domain.Interfaces.Biz.AppState.IUserState userState = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Selratia.Domain.Interfaces.Biz.AppState.IUserState>();
            // Resolved through the service locator at construction, so the user is fixed for the
            // object's lifetime.
            user  = userState.GetUserId();
            

            // Throws ApplicationException with a message key when the measurements are not
            // compatible, so a constructed profile always has compatible measurements; its
            // conditions are taken from the first measurement.
            if (AreMeasurementsCompatible) {
                this.spectrumConditions = calibrationMeasurements[0].SpectrumConditions;
            }
            else {
                throw new ApplicationException("PROFILE_MEASUREMENTS_NOT_COMPATIBLE");
            }

            if (masterProfile != null && IsValid) {
                // this is passed while the constructor is still running; the readonly vectors can
                // be filled through out parameters only because this happens inside the
                // constructor.
                ProfilingHelper.CalculateProfile(this, out alphaVectorLr, out betaVectorLr, out wavelengthShiftVectorLr);
            }
        }

        #region IBO members

        public Guid OID {
            get { return oID; }
        }
        public bool Save() {
            throw new NotSupportedException();
        }

        public void Reload() {
            throw new NotSupportedException();
        }

        public bool IsNew {
            get {
                throw new NotSupportedException();
            }
            set {
                throw new NotSupportedException();
            }
        }

        public DataRowState RowState {
            get { throw new NotSupportedException(); }
        }

        #endregion

        public DateTime CreationDate {
            get { return creationDate; }
        }

        public DateTime ModificationDate {
            get { return modificationDate; }
        }

        public string User {
            get { return user; }
        }

        public string TileSetSerialNumber {
            get { throw new NotSupportedException(); }
        }

        public ISpectrumConditions SpectrumConditions {
            get { return spectrumConditions; }
        }

        public double[] AlphaVector {
            get { return alphaVectorLr; }
        }

        public double[] BetaVector {
            get { return betaVectorLr; }
        }

        public double[] WavelengthShiftVector {
            get { return wavelengthShiftVectorLr; }
        }

        public ISpectrometerProfile MasterProfile {
            get { return masterProfile; }
        }

        public IList<ISpectrumMeas> CalibrationMeasurements {
            get { return calibrationMeasurements; }
        }

        public ISpectrumMeas GetProfiledSpectrum(ISpectrumMeas meas) {

            // Needs computed vectors and a master profile: spectrum 1 of the over-white
            // measurement is profiled, and the result is stored on a new master standard under the
            // master profile's spectrum conditions.
            double[] spectrumValuesLr = ProfilingHelper.GetProfiledSpectrum(meas.OverWhiteSpectrum.GetSpectrum(1).YData, alphaVectorLr, betaVectorLr, wavelengthShiftVectorLr);
            ISample sample = ColibriBusinessObjectFactory.CreateMasterStandard();
            ISpectrumMeas profiledMeas = sample.SpectrumMeasCollection.AddMeasurement((SpectrumDS)ColibriBusinessObjectFactory.CreateSpectrum(spectrumValuesLr, MasterProfile.SpectrumConditions));
            // The over-black spectrum is profiled the same way, and only when the measurement has
            // one.
            if (meas.HasOverBlackSpectrum) {
                double[] blackSpectrumValuesLr = ProfilingHelper.GetProfiledSpectrum(meas.OverBlackSpectrum.GetSpectrum(1).YData, alphaVectorLr, betaVectorLr, wavelengthShiftVectorLr);
                profiledMeas.AddOverBlackMeasurement((SpectrumDS)ColibriBusinessObjectFactory.CreateSpectrum(blackSpectrumValuesLr, MasterProfile.SpectrumConditions));
            }

            return profiledMeas;

        }

        public bool AreMeasurementsCompatible {
            get {
                var enumerator = CalibrationMeasurements.GetEnumerator();
                enumerator.MoveNext();
                // The first element is the reference: it must be non-null, and each later element
                // must be non-null and compatible with its conditions through the single-argument
                // IsCompatibleWarningLevel.
                bool compatible = enumerator.Current != null;
                if (compatible) {
                    ISpectrumConditions conditions = enumerator.Current.SpectrumConditions;
                    while (enumerator.MoveNext()) {
                        compatible &= enumerator.Current != null;
                        if (compatible) {
                            compatible &= enumerator.Current.IsCompatibleWarningLevel(conditions);
                        }
                    }
                }
                return compatible;
            }
        }

        public bool IsValid {
            get {
                // Valid needs a master profile, compatible measurements on both sides, and the
                // master's conditions compatible with this profile's at LEVEL_1.
                bool isValid = masterProfile != null;
                if (isValid) {
                    isValid &= masterProfile.AreMeasurementsCompatible;
                    isValid &= AreMeasurementsCompatible;
                    isValid &= masterProfile.SpectrumConditions.IsCompatibleWarningLevel(SpectrumConditions, SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1);
                }
                return isValid;
            }
        }

    }
}
