using Selratia.Services.ImportExport.Jb5.Model;

namespace Selratia.Services.Interfaces
{
    /// <summary>
    /// Turns JB5 spectrum-condition strings into Jb5SpectrumCondition values, with a default set
    /// separately by SetDefaultJb5SpectrumCondition.
    /// </summary>
    public interface IJb5SpectrumConditionInterpreter
    {
        /// <summary>
        /// Sets the default JB5 spectrum condition.
        /// </summary>
        /// <param name="spectrumCondition">The JB5 spectrum condition.</param>
        void SetDefaultJb5SpectrumCondition(Jb5SpectrumCondition spectrumCondition);

        /// <summary>
        /// Gets the spectrum conditions from the specified string.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="jb5SpectrumConditionsString">The string containing the spectrum conditions.</param>
        /// <param name="startWavelength">The start wavelength.</param>
        /// <param name="endWavelength">The end wavelength.</param>
        /// <param name="wavelengthIncrement">The wavelength increment.</param>
        /// <returns>The JB5 spectrum condition.</returns>
        Jb5SpectrumCondition GetSpectrumConditionsFrom(
            string name,
            string jb5SpectrumConditionsString,
            int startWavelength,
            int endWavelength,
            int wavelengthIncrement);
    }
}
