using System;
using System.Collections.Specialized;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Microsoft.ApplicationBlocks.UIProcess;
using static Selratia.Spectrometer.Legacy.Biz.SpectroStatePersistenceConstants;

namespace Selratia.Spectrometer.Legacy.Biz;

/// <summary>
/// Persistence for <see cref="SpectroController"/>
/// </summary>
public class SpectroStatePersistence : IStatePersistence
{
    /// <summary>
    /// Needs no parameters; the file locations come from ColibriPaths.
    /// </summary>
    public void Init(NameValueCollection statePersistenceParameters)
    {
    }

    /// <summary>
    /// Nothing is stored per task, so there is nothing to remove.
    /// </summary>
    public void Remove(Guid taskId)
    {
    }

    /// <summary>
    /// Load the state of the Spectrometer from the harddisk.
    /// </summary>
    /// <returns>The <see cref="State"/> with the spectrometer data loaded from disk.</returns>
    public State Load(Guid taskId)
    {
        // The taskId only labels the state; the same files are read for every task.
        var state = new State(taskId);

        SpectrumBO spectrumBO = new(state, StateKey.SpectrumKey);
        // Every loaded spectrum starts in gray image mode.
        spectrumBO.ImageMode = Selratia.Domain.Constants.IMAGE_MODE.GRAY;
        state[StateKey.SpectrumKey] = spectrumBO;

        // NotConfigured is the default and stays so unless a saved type and a driver are both
        // found.
        state[StateKey.SpectroStateKey] = SpectroState.NotConfigured;

        //testen ob Datei mit dem aktuellen Spektrometer existiert
        var instrumentTypeDto = LastUsedSpectrometerPersistence.Load();

        if (instrumentTypeDto != null)
        {
            state[StateKey.SpectroCurrentInstrumentKey] = instrumentTypeDto;
            // Reads the same file again inside the driver loader, so the driver follows the file,
            // not this dto.
            var spectroDriver = CurrentSpectroDriverHelperClass.GetCurrentDriver();

            if (spectroDriver != null)
            {
                state[StateKey.SpectroDriverKey] = spectroDriver;
                // The driver gets the same spectrum object that is kept in the state, so both show
                // the same data.
                spectroDriver.Spectrum = spectrumBO;

                state[StateKey.SpectroConfigKey] = spectroDriver.ConfigurationDS;
                state[StateKey.SpectroStateKey] = SpectroState.Configured;
            }
        }

        return state;
    }

    /// <summary>
    /// Saves the Spectrometer State to the harddisk
    /// </summary>
    /// <param name="state">The State to save</param>
    public void Save(State state)
    {
        //Sorgt dafuer, dass das Konfigurationsverzeichnis existiert
        ServiceLocator.ObjectFactory.Create<IFileService>().CreateDirectoryWithFullPermissionToEverybody(ColibriPaths.Instance.ConfigurationPath);

        //Speichert das aktuell benutzte Spektrometer in 'InstrumentType.config'
        var instrumentTypeDTO = state[StateKey.SpectroCurrentInstrumentKey] as InstrumentTypeDto;
        // Without a current instrument the old file is left as it is instead of being cleared.
        if (instrumentTypeDTO != null)
        {

            LastUsedSpectrometerPersistence.Save(instrumentTypeDTO);
        }


        ISpectroDriver spectroDriver = state[StateKey.SpectroDriverKey] as ISpectroDriver;
        if (spectroDriver != null)
        {
            // Driver settings are saved separately from the type file, by the driver.
            spectroDriver.SaveConfiguration();
        }
    }
}
