/*
 * Lets the user type one color as Lab, LCh, XYZ, Yxy or RGB and builds a SampleBO from it by
 * calling the matching SampleBO factory with the observer, illuminant and one spectrum-conditions
 * row. The constructor prepares that row once: it uses a default or a copy of the caller's
 * conditions, swaps multi-angle geometries for single ones, resets unit, origin and identity, and
 * shows the result in labels. Callers set Observer and Illuminant before the user presses OK,
 * because both feed every conversion. The radio group decides which editors are enabled. OK turns
 * the selected value into an INPUT_FORMAT and stores the built sample, which callers read through
 * Sample.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

using C5;

namespace Selratia.Dialogs;

public partial class LabChInputDialog : RootForm2
{
    private SampleBO sample;
    private int observer;
    private string illuminant;
    private readonly string savedWindowTitle;

    /// <summary>
    /// Row taken from a private dataset copy, so the changes below never reach the caller's
    /// dataset.
    /// </summary>
    private readonly SpectrumConditionsDS.SpectrumConditionsRow currentConditions;

    /// <summary>
    /// Passed as the last argument to every SampleBO factory call.
    /// </summary>
    private const bool ForceRealisticSpectrum = true;

    public LabChInputDialog() : this(null) { }

    public LabChInputDialog(SpectrumConditionsDS spectrumCondition)
    {
        InitializeComponent();
        savedWindowTitle = Text;

        // The default row covers 31 values from 400 in steps of 10, so the display reads
        // 400...700nm, 10nm.
        if (spectrumCondition == null || spectrumCondition.SpectrumConditions.Count == 0)
        {
            spectrumCondition = new SpectrumConditionsDS();
            spectrumCondition.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_D8.Code,
                "SPIN",
                400, 10, 31,
                "nm",
                "absolute",
                SpectrumOriginType.Artificial.OriginId,
                "", "", "", "", "", 0, 0);
        }
        else
        {
            // Copied before the row is edited below.
            spectrumCondition = (SpectrumConditionsDS)spectrumCondition.Copy();
        }

        currentConditions = spectrumCondition.SpectrumConditions[0];
        GeometryType oldGeometry = GeometryType.GetGeometryType(currentConditions.Geometry);

        // Circular multi-angle geometries become D8 with SPIN. Other multi-angle ones become 45/0
        // with SPEX.
        if (oldGeometry.IsMultiAngle)
        {
            if (oldGeometry.IsCircular)
            {
                currentConditions.Geometry = GeometryType.GEOMETRY_D8.Code;
                currentConditions.Specular = "SPIN";
            }
            else
            {
                currentConditions.Geometry = GeometryType.GEOMETRY_45_0.Code;
                currentConditions.Specular = "SPEX";
            }
        }
        // Whatever the source, the row is marked absolute and artificial, with no serial number
        // and an empty OID.
        currentConditions.YUnit = "absolute";
        currentConditions.Origin = SpectrumOriginType.Artificial.OriginId;
        currentConditions.InstrumentSerialNumber = "";
        currentConditions.SpectrumConditions_OID = Guid.Empty;
        SetSpectrumConditionsDisplay();
    }

    /// <summary>
    /// Null until OK builds a sample. It stays null after Cancel.
    /// </summary>
    public SampleBO Sample => sample;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Observer
    {
        // Write-only. Each assignment rebuilds the window title.
        set
        {
            observer = value;
            SetWindowTitle();
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Illuminant
    {
        set
        {
            illuminant = value;
            SetWindowTitle();
        }
    }

    /// <summary>
    /// L seeds both the Lab and LCh editors. The XYZ, Yxy and RGB editors are not seeded.
    /// </summary>
    public void SetInitialValues(double cieL, double a, double b, double cieC, double h)
    {
        snapSpinEditLab_L.DoubleValue = snapSpinEditLCh_L.DoubleValue = cieL;
        snapSpinEditLab_a.DoubleValue = a;
        snapSpinEditLab_b.DoubleValue = b;
        snapSpinEditLCh_C.DoubleValue = cieC;
        snapSpinEditLCh_h.DoubleValue = h;
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
        snapSpinEditLab_L.Enabled = snapSpinEditLab_a.Enabled = snapSpinEditLab_b.Enabled = (int)radioGroupLabSelected.EditValue == 0;
        snapSpinEditLCh_L.Enabled = snapSpinEditLCh_C.Enabled = snapSpinEditLCh_h.Enabled = (int)radioGroupLabSelected.EditValue == 1;
        snapSpinEditXYZ_X.Enabled = snapSpinEditXYZ_Y.Enabled = snapSpinEditXYZ_Z.Enabled = (int)radioGroupLabSelected.EditValue == 2;
        snapSpinEditYxy_Y.Enabled = snapSpinEditYxy_x.Enabled = snapSpinEditYxy__y.Enabled = (int)radioGroupLabSelected.EditValue == 3;

        // The cast assumes the radio item values line up with INPUT_FORMAT members. If no case
        // matches, sample keeps its previous value while DialogResult is still OK.
        INPUT_FORMAT comp = (INPUT_FORMAT)(int)radioGroupLabSelected.EditValue;

        switch (comp)
        {
            case INPUT_FORMAT.Lab:
                sample = SampleFromLab();
                break;
            case INPUT_FORMAT.LCh:
                sample = SampleFromLCH();
                break;

            case INPUT_FORMAT.XYZ:
                sample = SampleFromXYZ();
                break;

            case INPUT_FORMAT.Yxy:
                sample = SampleFromYxy();
                break;
            case INPUT_FORMAT.RGB:
                sample = SampleFromRgb();
                break;
        } // switch
        DialogResult = DialogResult.OK;
        Close();
    }

    private void SetSpectrumConditionsDisplay()
    {
        Literals lit = Literals.Instance;

        // Last wavelength = first + step × (count − 1), for example 400 + 10 × 30 = 700.
        int foundLastValue = currentConditions.FirstValue +
                             currentConditions.Step * (currentConditions.ValuesCount - 1);
        labelGeometry.Text = currentConditions.Geometry;
        // SPIN is shown as SCI and SPEX as SCE. Anything else is shown as N/A.
        switch (currentConditions.Specular)
        {
            case "SPIN":
                labelSpecular.Text = "SCI";
                break;
            case "SPEX":
                labelSpecular.Text = "SCE";
                break;
            default:
                labelSpecular.Text = "N/A";
                break;
        }
        labelSpectrumFormat.Text = $"{currentConditions.FirstValue}...{foundLastValue}nm, {currentConditions.Step}nm";
        // Any mode other than exactly "Reflectance" is labelled as transmission.
        labelSpectrumType.Text = currentConditions.Mode == "Reflectance" ? lit.GetLiteral("REFLECTANCE") : lit.GetLiteral("TRANSMISSION");
        labelInstrument.Text = currentConditions.InstrumentType;
    }

    /// <summary>
    /// Built from the title captured in the constructor, so setting Observer and Illuminant
    /// repeatedly replaces the suffix instead of stacking it. For example, illuminant D65 with
    /// observer 10 gives "… (D65/10)".
    /// </summary>
    private void SetWindowTitle() => Text = $"{savedWindowTitle} ({illuminant}/{observer})";

    private SampleBO SampleFromLCH()
    {
        double l = snapSpinEditLCh_L.DoubleValue;
        double c = snapSpinEditLCh_C.DoubleValue;
        double h = snapSpinEditLCh_h.DoubleValue;
        // Catch values like h = -2 in LCh calculations.
        if (h < 0)
        {
            // The h editor allows −360 to 360, so a single addition brings any value into 0 to
            // 360. For example, −2 becomes 358 and −360 becomes 0.
            h += 360;
        }

        return SampleBO.GetSampleFromLCh(l, c, h, observer, illuminant, currentConditions, ForceRealisticSpectrum);
    }

    private SampleBO SampleFromLab()
    {
        double l = snapSpinEditLab_L.DoubleValue;
        double a = snapSpinEditLab_a.DoubleValue;
        double b = snapSpinEditLab_b.DoubleValue;
        return SampleBO.GetSampleFromLab(l, a, b, observer, illuminant, currentConditions, ForceRealisticSpectrum);
    }

    private SampleBO SampleFromXYZ()
    {
        double x = snapSpinEditXYZ_X.DoubleValue;
        double y = snapSpinEditXYZ_Y.DoubleValue;
        double z = snapSpinEditXYZ_Z.DoubleValue;

        return SampleBO.GetSampleFromXyz(x, y, z, observer, illuminant, currentConditions, ForceRealisticSpectrum);
    }

    private SampleBO SampleFromYxy()
    {
        // Capital Y comes from the 0 to 110 editor. x and y are chromaticities limited to 0 to 1,
        // with spin steps of 0.1.
        double Y = snapSpinEditYxy_Y.DoubleValue;
        double x = snapSpinEditYxy_x.DoubleValue;
        double y = snapSpinEditYxy__y.DoubleValue;

        return SampleBO.GetSampleFromYxy(Y, x, y, observer, illuminant, currentConditions, ForceRealisticSpectrum);
    }

    private SampleBO SampleFromRgb()
    {
        // RGB editors hold whole numbers from 0 to 255.
        int r = snapSpinEditR.IntValue;
        int g = snapSpinEditG.IntValue;
        int b = snapSpinEditB.IntValue;

        return SampleBO.GetSampleFromRgb(r, g, b, observer, illuminant, currentConditions, ForceRealisticSpectrum);
    }

    /// <summary>
    /// The comparisons enable exactly one editor group for values 0 to 4: Lab, LCh, XYZ, Yxy, then
    /// RGB.
    /// </summary>
    private void radioGroupLabSelected_SelectedIndexChanged(object sender, EventArgs e)
    {
        snapSpinEditLab_L.Enabled = snapSpinEditLab_a.Enabled = snapSpinEditLab_b.Enabled = (int)radioGroupLabSelected.EditValue == 0;
        snapSpinEditLCh_L.Enabled = snapSpinEditLCh_C.Enabled = snapSpinEditLCh_h.Enabled = (int)radioGroupLabSelected.EditValue == 1;
        snapSpinEditXYZ_X.Enabled = snapSpinEditXYZ_Y.Enabled = snapSpinEditXYZ_Z.Enabled = (int)radioGroupLabSelected.EditValue == 2;
        snapSpinEditYxy_Y.Enabled = snapSpinEditYxy_x.Enabled = snapSpinEditYxy__y.Enabled = (int)radioGroupLabSelected.EditValue == 3;
        snapSpinEditR.Enabled = snapSpinEditG.Enabled = snapSpinEditB.Enabled = (int)radioGroupLabSelected.EditValue == 4;
    }

    /// <summary>
    /// Selecting the first item on load makes Lab the starting input format.
    /// </summary>
    private void LabChInputForm_Load(object sender, EventArgs e) => radioGroupLabSelected.SelectedIndex = 0;
}
