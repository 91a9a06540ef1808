using System.Collections.Generic;
using Konicaminolta;

namespace KonicaMinoltaCmSdk
{
    /// <summary>
    /// The calls of the older SDK version the CM-25 drivers were written against: stored targets and
    /// samples as <see cref="TargetData"/> / <see cref="SampleData"/>, the latest reading for one data
    /// form, and the specular component. No instrument is ever connected here (see CmSdk.cs), so every
    /// call fails, reports that none is connected and leaves the given objects untouched.
    /// </summary>
    public partial class CmSdk
    {
        /// <summary>The latest reading for the data form, or null when none could be read.</summary>
        public SpecData ReadLatestData(DataForm dataForm, int comPort)
        {
            NotConnected(comPort);
            return null;
        }

        /// <summary>Fills the given object with the stored target of that number.</summary>
        public bool GetTargetData(int targetNumber, TargetData targetData, int comPort) => !NotConnected(comPort);

        /// <summary>Stores the given target as the target of that number.</summary>
        public bool SetTargetData(TargetData targetData, int targetNumber, int comPort) => !NotConnected(comPort);

        /// <summary>Fills the given object with the stored sample of that number.</summary>
        public bool GetSampleData(int sampleNumber, SampleData sampleData, int comPort) => !NotConnected(comPort);

        /// <summary>The instrument's current specular component setting (SCI / SCE).</summary>
        public bool GetSpecularComponent(out string errorMessage, out MeasCondScie measCondScie, int comPort)
        {
            measCondScie = default;
            return !NotConnected(comPort, out errorMessage);
        }

        /// <summary>Sets the instrument's specular component (SCI / SCE).</summary>
        public bool SetSpecularComponent(out string errorMessage, MeasCondScie measCondScie, int comPort) =>
            !NotConnected(comPort, out errorMessage);

        /// <summary>Reads the latest reading into the spectrum of each data form given.</summary>
        public bool ReadLatestData(Dictionary<DataForm, SpecData> dataFormSpecData, int comPort) => !NotConnected(comPort);

        /// <summary>The state of the running measurement.</summary>
        public bool PollMeasurement(ref string errorMessage, ref MeasStatus measStatus, int comPort) =>
            !NotConnected(comPort, out errorMessage);

        /// <summary>Fills one object per data form (angle) with the stored target of that number.</summary>
        public bool GetTargetData(int targetNumber, IList<TargetData> targetDataList, int comPort) => !NotConnected(comPort);

        /// <summary>Fills one object per data form (angle) with the stored sample of that number.</summary>
        public bool GetSampleData(int sampleNumber, IList<SampleData> sampleDataList, int comPort) => !NotConnected(comPort);
    }
}
