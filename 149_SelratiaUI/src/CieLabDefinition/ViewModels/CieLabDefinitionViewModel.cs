/*
 * Runs a modal dialog that turns colour coordinates typed by the user into an artificial spectrum.
 * Initialize must run first: it stores the spectrum format, the callback and the job conditions,
 * and builds the illuminant/observer choices. On submit, the selected coordinate system is
 * converted to LabCh, a spectrum is computed, and that spectrum is converted back. Only when the
 * two LabCh values differ by a DeltaE of 0.2 or less does the callback get the spectrum and the
 * dialog close. Failures show an error toast instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.CieLabDefinition.Models;
using Selratia.Ui.Modal;
using ObriLin.Core.Commands;

namespace Selratia.Ui.CieLabDefinition.ViewModels;

public class CieLabDefinitionViewModel(
    IArtificialSpectrumCalculator artificialSpectrumCalculator,
    IColorCoordinateCalculator coordinateCalculator,
    IWhiteLabelService whiteLabelService,
    IColorDifferenceCalculator colorDifferenceCalculator)
    : ColibriViewModel, IClosableModalDialogViewModel
{
    /// <summary>
    /// Callback set by Initialize; it receives the accepted spectrum and the condition it was built
    /// for.
    /// </summary>
    private Action<double[], JobCondition>? getSpectrumAction;
    private string title = null!;
    /// <summary>
    /// Decides which group of the coordinate fields below GetLabCh reads; defaults to Lab.
    /// </summary>
    private CieCoordinateSelectionEnum cieCoordinateSelectionEnum = CieCoordinateSelectionEnum.Lab;
    private SpectrumFormat spectrumFormat = null!;
    private IReadOnlyCollection<JobCondition> conditions = null!;

    /// <summary>
    /// One entry per job condition, in the same order; SubmitCommand looks up the selected entry
    /// here by Id.
    /// </summary>
    public List<StdIlluminantObserver> IlluminantObservers = null!;
    private int selectedIlluminantObserverId;

    /// <summary>
    /// All coordinate groups are held at once; switching the selection neither clears nor converts
    /// the other values.
    /// </summary>
    private double cieL;
    private double ciea;
    private double cieb;
    private double cieC;
    private double cieh;
    private double cieX;
    private double cieY;
    private double cieZ;
    private double ciex;
    private double ciey;

    private int r;
    private int g;
    private int b;

    public void Initialize(
        SpectrumFormat newSpectrumFormat,
        Action<double[], JobCondition> newGetSpectrumAction,
        IReadOnlyCollection<JobCondition> newConditions,
        JobCondition defaultCondition)
    {
        Title = LiteralsResx.CieLabDefinition;

        spectrumFormat = newSpectrumFormat;
        getSpectrumAction = newGetSpectrumAction;
        conditions = newConditions;
        // Each condition's illuminant and observer pair becomes one entry, so two conditions with
        // the same pair give two entries.
        IlluminantObservers = conditions
            .Select(c => StdIlluminantObserver.TryFromIllAndObs(c.StdIlluminant, c.StdObserver))
            .ToList();
        // The default condition sets the initial selection through the Id of its
        // illuminant/observer pair.
        SelectedIlluminantObserverId = StdIlluminantObserver.TryFromIllAndObs(defaultCondition.StdIlluminant, defaultCondition.StdObserver).Id;
        // IlluminantObservers is a plain field that raises no change event, so the selection is
        // announced again once the list has been rebuilt.
        OnPropertyChanged(nameof(SelectedIlluminantObserverId));
    }

    public bool ModalModeActive => true;
    public event Action? Close;

    public string Title
    {
        get => title;
        private set => SetValue(ref title, value);
    }

    public CieCoordinateSelectionEnum CieCoordinateSelectionEnum
    {
        get => cieCoordinateSelectionEnum;
        set => SetValue(ref cieCoordinateSelectionEnum, value);
    }

    public int SelectedIlluminantObserverId
    {
        get => selectedIlluminantObserverId;
        set => SetValue(ref selectedIlluminantObserverId, value);
    }

    public double CieL
    {
        get => cieL;
        set => SetValue(ref cieL, value);
    }

    public double Ciea
    {
        get => ciea;
        set => SetValue(ref ciea, value);
    }

    public double Cieb
    {
        get => cieb;
        set => SetValue(ref cieb, value);
    }

    public double CieC
    {
        get => cieC;
        set => SetValue(ref cieC, value);
    }

    public double Cieh
    {
        get => cieh;
        set => SetValue(ref cieh, value);
    }

    public double CieX
    {
        get => cieX;
        set => SetValue(ref cieX, value);
    }

    public double CieY
    {
        get => cieY;
        set => SetValue(ref cieY, value);
    }

    public double CieZ
    {
        get => cieZ;
        set => SetValue(ref cieZ, value);
    }

    public double Ciex
    {
        get => ciex;
        set => SetValue(ref ciex, value);
    }

    public double Ciey
    {
        get => ciey;
        set => SetValue(ref ciey, value);
    }

    public int R
    {
        get => r;
        set => SetValue(ref r, value);
    }

    public int G
    {
        get => g;
        set => SetValue(ref g, value);
    }

    public int B
    {
        get => b;
        set => SetValue(ref b, value);
    }

    [RamphastosCommand]
    public void SubmitCommand()
    {
        // An Id with no matching entry throws rather than falling back to a default.
        var illuminantObserver = IlluminantObservers.FirstOrDefault(i => i.Id == SelectedIlluminantObserverId)
                                 ?? throw new Exception("Invalid illuminant observer Id.");

        var stdIlluminant = illuminantObserver.Illuminant;
        var stdObserver = illuminantObserver.Observer;

        // Takes the first condition whose illuminant and observer match the selection; First
        // throws if none does.
        var condition = conditions
            .First(c => c.StdIlluminant == stdIlluminant && c.StdObserver == stdObserver);

        // Converted before the try, so an error here is not turned into a toast.
        var inputColorCoord = GetLabCh(stdIlluminant, stdObserver, condition.BandpassCorrectedState.ConvertToSpectrometer());
        try
        {
            // Asks for a spectrum with the format's value count that should reproduce the L, a and
            // b just computed.
            var spectrum = artificialSpectrumCalculator.GetArtificialSpectrum(
                inputColorCoord.L,
                inputColorCoord.a,
                inputColorCoord.b,
                stdIlluminant,
                stdObserver,
                spectrumFormat.ValuesCount,
                condition.BandpassCorrectedState.ConvertToSpectrometer());
            // The spectrum is accepted only after a round trip back to LabCh; a rejected one
            // leaves the dialog open with its toast shown.
            if (IsValid(spectrum, inputColorCoord, stdIlluminant, stdObserver, condition.BandpassCorrectedState.ConvertToSpectrometer()))
            {
                getSpectrumAction?.Invoke(spectrum, condition);
                OnClose();
            }
        }
        catch (Exception)
        {
            // Any exception while building or checking the spectrum ends here as an invalid-input
            // toast, and the dialog stays open.
            CreateToastr(
                LiteralsResx.InvalidCIELabInput,
                whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                ToastModel.ToastrTypeEnum.Error,
                ToastModel.ToastrMessageTypeEnum.Override);
        }
    }

    private IColorCoordLabCh GetLabCh(StdIlluminant illuminant, StdObserver observer, BandpassCorrectedState bandpassCorrected)
    {
        // Lab, LCh and RGB convert without the illuminant, while XYZ and Yxy go through XYZxy and
        // need the illuminant, observer and bandpass state. Any other value throws.
        return CieCoordinateSelectionEnum switch
        {
            CieCoordinateSelectionEnum.Lab => coordinateCalculator.LabChFromLab(cieL, ciea, cieb),
            CieCoordinateSelectionEnum.Lch => coordinateCalculator.LabChFromLCh(cieL, cieC, cieh),
            CieCoordinateSelectionEnum.XYZ => coordinateCalculator.LabChFromXYZxy(coordinateCalculator.XYZxyFromXYZ(cieX, cieY, cieZ), illuminant, observer, bandpassCorrected),
            CieCoordinateSelectionEnum.Yxy => coordinateCalculator.LabChFromXYZxy(coordinateCalculator.XYZxyFromYxy(cieY, ciex, ciey), illuminant, observer, bandpassCorrected),
            CieCoordinateSelectionEnum.RGB => coordinateCalculator.LabChFromRGB(r, g, b),
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    private bool IsValid(
        double[] spectrum,
        IColorCoordLabCh colorCoordLabCh,
        StdIlluminant illuminant,
        StdObserver observer,
        BandpassCorrectedState bandpassCorrected)
    {
        var coordLabCh = coordinateCalculator.LabChFromSpectrum(spectrum, illuminant, observer, bandpassCorrected);
        // DeltaE between the typed colour and the colour of the generated spectrum.
        var delta = colorDifferenceCalculator.DeltaLabCH(colorCoordLabCh, coordLabCh).DeltaE;

        // Example: a DeltaE of 0.15 is accepted; 0.347 is rejected and shown as 0.35 in the toast.
        if (delta <= 0.2)
        {
            return true;
        }

        var invalid = string.Format(LiteralsResx.InvalidCIELabValues, delta.ToString("0.00"));
        CreateToastr(
            invalid,
            whiteLabelService.ModuleName(ColibriModule.ColorQuality),
            ToastModel.ToastrTypeEnum.Error,
            ToastModel.ToastrMessageTypeEnum.Override);
        return false;
    }

    [RamphastosCommand]
    public void CloseCommand() => OnClose();

    /// <summary>
    /// A successful submit and CloseCommand both close the dialog through this event; with no
    /// subscriber, nothing happens.
    /// </summary>
    private void OnClose() => Close?.Invoke();
}
