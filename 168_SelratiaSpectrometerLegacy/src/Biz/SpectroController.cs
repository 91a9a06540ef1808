using System;
using System.Data;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Navigators;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;
using System.Diagnostics;
using Selratia.BusinessObject;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;

namespace Selratia.Spectrometer.Legacy.Biz;

/// <summary>
/// Controller for the instrument
/// </summary>
public class SpectroController : ControllerBase
{
    /// <summary>
    /// The UIP block may hand over an existing State; only when none exists is it loaded from disk
    /// and bound to this persistence so State.Save writes back through it.
    /// </summary>
    public SpectroController(Navigator nav)
        : base(nav)
    {
        if (State == null)
        {
            var spsp = new SpectroStatePersistence();
            State = spsp.Load(Guid.Empty);
            State.Accept(spsp);
        }
    }

    /// <summary>
    /// For a view opened by itself rather than by a UIP task (the instrument configuration
    /// dialog): the controller keeps the state in a navigator of its own for that one view.
    /// </summary>
    public SpectroController(IView view)
        : this(new SingleViewNavigator(view))
    {
    }

    /// <summary>
    /// The state of the Spectrometer
    /// </summary>
    public int SpectroState
    {
        // The value is stored as a SpectroState enum; the cast to int unboxes it and throws if
        // anything other than an int-based value is stored.
        [DebuggerStepThrough]
        get => (int)State[SpectroStatePersistenceConstants.StateKey.SpectroStateKey];
        [DebuggerStepThrough]
        set => State[SpectroStatePersistenceConstants.StateKey.SpectroStateKey] = value;
    }

    /// <summary>
    /// The Spectrum of the spectrometer.
    /// </summary>
    public SpectrumBO Spectrum
    {
        // The other properties use "as", so a missing or wrongly typed entry reads as null instead
        // of throwing.
        [DebuggerStepThrough]
        get => State[SpectroStatePersistenceConstants.StateKey.SpectrumKey] as SpectrumBO;
        [DebuggerStepThrough]
        set => State[SpectroStatePersistenceConstants.StateKey.SpectrumKey] = value;
    }

    /// <summary>
    /// Stores current spectrometer.
    /// </summary>
    public InstrumentTypeDto CurrentInstrumentDto
    {
        [DebuggerStepThrough]
        get => State[SpectroStatePersistenceConstants.StateKey.SpectroCurrentInstrumentKey] as InstrumentTypeDto;
        [DebuggerStepThrough]
        set => State[SpectroStatePersistenceConstants.StateKey.SpectroCurrentInstrumentKey] = value;
    }

    /// <summary>
    /// Stores a reference to the driver configuration.
    /// </summary>
    public DataSet InstrumentConfigurationDs
    {
        [DebuggerStepThrough]
        get => State[SpectroStatePersistenceConstants.StateKey.SpectroConfigKey] as DataSet;
        [DebuggerStepThrough]
        set => State[SpectroStatePersistenceConstants.StateKey.SpectroConfigKey] = value;
    }

    /// <summary>
    /// Stores a reference to the driver.
    /// </summary>
    public ISpectroDriver Driver
    {
        [DebuggerStepThrough]
        get => State[SpectroStatePersistenceConstants.StateKey.SpectroDriverKey] as ISpectroDriver;
        [DebuggerStepThrough]
        set => State[SpectroStatePersistenceConstants.StateKey.SpectroDriverKey] = value;
    }

    /// <summary>
    /// Writes the instrument type file and the driver configuration through
    /// SpectroStatePersistence.Save.
    /// </summary>
    public void Save()
    {
        State.Save();
    }

    /// <summary>
    /// Holds the state of a view that no task shows; the view is the only one, so there is no
    /// other view to go to.
    /// </summary>
    private sealed class SingleViewNavigator : Navigator
    {
        private readonly IView view;

        public SingleViewNavigator(IView view)
        {
            this.view = view;
            Name = view.ViewName;
        }

        public override void Navigate(string nextNode)
        {
            throw new ArgumentException($"The view '{view.ViewName}' is shown by itself and has no view named '{nextNode}' to go to.", nameof(nextNode));
        }
    }
} 
