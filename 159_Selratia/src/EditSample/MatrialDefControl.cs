/*
 * Wraps a standard material definition view and keeps it in step with a StandardData object.
 * Assigning StandardData subscribes to its OnValueChanged event, and each change calls UpdateData.
 * UpdateData passes the standard's spectrum measurement collection to the inner view, but only
 * when that collection holds at least one measurement. The old handler is detached whenever the
 * data object is replaced and again on Dispose.
 */
using Selratia.Controls.UI;
using Selratia.Domain.Notification;
using Selratia.EditSample.Interfaces;
using Selratia.EditSample.Model;
using Selratia.UI.ObjectViewer3D.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Selratia.EditSample;

public class MatrialDefControl : DevExpress.XtraEditors.XtraUserControl, INavigationBarControl, IReadOnly, IStandardDataAccessor
{
    private IContainer components;
    private StandardMaterialDefControl standardMaterialDefControl1;

    public MatrialDefControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Change it only through the StandardData property, so that every event subscription is paired
    /// with an unsubscription.
    /// </summary>
    StandardData standardData;
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public StandardData StandardData
    {
        [DebuggerStepThrough]
        get { return standardData; }
        [DebuggerStepThrough]
        set
        {
            // The handler is detached from the previous object so it no longer calls into this
            // control. Assigning the same instance again detaches it and attaches it once more, so
            // it never ends up subscribed twice.
            if (standardData is not null)
            {
                standardData.OnValueChanged -= _standardData_OnValueChanged;
            }

            standardData = value;

            if (standardData is not null)
            {
                standardData.OnValueChanged += _standardData_OnValueChanged;
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        // Runs whether or not disposing is true, so the data object drops its reference to this
        // control.
        if (standardData is not null)
        {
            standardData.OnValueChanged -= _standardData_OnValueChanged;
        }

        base.Dispose(disposing);
    }

    private void _standardData_OnValueChanged(object sender, ValueChangedEvent ev)
    {
        UpdateData();
    }

    /// <summary>
    /// StandardData must be set before this runs. If the collection is null or has no measurements,
    /// the inner view is not updated and keeps showing whatever it had before.
    /// </summary>
    public void UpdateData()
    {
        var spectrumCollection = standardData.Standard.SpectrumMeasCollection;
        if ((spectrumCollection is not null)
            &&
            (spectrumCollection.AllSpectrumMeas.Count > 0)
            &&
            (standardMaterialDefControl1 is not null))
        {
            standardMaterialDefControl1.SetMeasurementCollection(spectrumCollection);
        }
    }

    #region IReadOnly Members

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ReadOnly { get => readOnly; set => readOnly = value; }
    private bool readOnly = false;

    #endregion

    #region IStandardDataAccessor Members

    /// <summary>
    /// Reads through standardData, so StandardData must be assigned first.
    /// </summary>
    public Selratia.Biz.Interfaces.IStandard Standard
    {
        [DebuggerStepThrough]
        get { return standardData.Standard; }
    }

    #endregion

    #region INavigationBarControl Members

    public IList<Control> VisibilityControlledControls
    {
        get
        {
            // A new empty list is built on each call, so this control hands no child controls to
            // visibility handling.
            IList<Control> list =
                new List<Control>();

            return list;
        }
    }

    public UserControl UserControl
    {
        get { return this; }
    }

    public void UpdateVisibility()
    {
    }

    #endregion

    private void MatrialDefControl_Load(object sender, EventArgs e)
    {
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MatrialDefControl));
        this.standardMaterialDefControl1 = new Selratia.UI.ObjectViewer3D.Controls.StandardMaterialDefControl();
        this.SuspendLayout();
        // 
        // standardMaterialDefControl1
        // 
        resources.ApplyResources(this.standardMaterialDefControl1, "standardMaterialDefControl1");
        this.standardMaterialDefControl1.Name = "standardMaterialDefControl1";
        // 
        // MatrialDefControl
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(this.standardMaterialDefControl1);
        this.Name = "MatrialDefControl";
        resources.ApplyResources(this, "$this");
        this.Load += new System.EventHandler(this.MatrialDefControl_Load);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
