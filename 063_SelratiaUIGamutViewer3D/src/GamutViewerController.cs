/*
 * Connects a 3D Lab viewer form to a rendering engine and keeps one Gamut per tab in a dictionary
 * keyed by the tab. Camera edit boxes push typed values into the engine camera, and camera
 * property changes flow back into those boxes rounded to one decimal. Loading samples from a
 * selection dialog fills a gamut's sample list. UpdateSlots then derives the distinct measurement
 * slots and picks a current one, and UpdateCollection turns the samples that fit that slot into
 * the vertex lists the engine draws. Selection runs both ways: grid rows map to point indices that
 * skip samples outside the current slot, and picked points map back to grid rows and a detail
 * view, while the preventUpdateCollection flag holds off rebuilds during slot changes.
 */
using CIELab3D.ConvexHull;
using Selratia.Biz.Datasets;
using Selratia.Biz.GamutViewer3D;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Computation.Colorimetry;
using Selratia.Controls.UI;
using Selratia.Data.DataBrowser;
using Selratia.Data.Sample;
using Selratia.DataBrowser.DetailView;
using Selratia.DataBrowser.SelectionForms.BatchCalculator;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Mosaic.CIELab3D;
using DevExpress.XtraEditors;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Selratia.Domain.Constants;
using Constants = Selratia.Domain.Constants;
using Color = System.Drawing.Color;

namespace Selratia.UI.GamutViewer3D
{
  public class GamutViewerController : IDisposable
  {
    /// <summary>
    /// Folder types the sample selection dialog's browser is limited to in ToStandardSelection.
    /// </summary>
    static readonly Constants.FolderType[] FolderTypes =
    {
      Constants.FolderType.Standard,
      Constants.FolderType.Result,
      Constants.FolderType.Catalog,
      Constants.FolderType.QcJobFolder
    };
    /// <summary>
    /// Alpha used for the hull colour; points keep the colour as passed. For example, red (255,0,0)
    /// gives a hull colour of ARGB (100,255,0,0) out of 255.
    /// </summary>
    const int ColorAlpha = 100;
    protected GamutViewerForm GamutViewerForm;
    /// <summary>
    /// One gamut per tab; Add throws on a tab already present, and indexer lookups throw
    /// KeyNotFoundException for a tab removed by Delete.
    /// </summary>
    readonly Dictionary<TabWithControl, Gamut> collection;
    protected IEngineNew Engine;
    /// <summary>
    /// While true, UpdateCollection returns at once and GamutPropertyChanged ignores changes, so
    /// setting CurrentSlot, Sequence or combo indices mid-update does not trigger a rebuild before
    /// the slot state is complete.
    /// </summary>
    bool preventUpdateCollection;
    readonly Literals literals;
    readonly ILog log;

    public GamutViewerController(GamutViewerForm gamutViewerForm, IEngineNew engine)
    {
      // The constructor registers SelectionChanged with the engine so picked points come back
      // here, then subscribes to camera changes and seeds the edit boxes from the current camera
      // values.
      log = LogManager.GetLogger(typeof(GamutViewerController));
      GamutViewerForm = gamutViewerForm;
      Engine = engine;
      Engine.AddSelectionChangedListener(SelectionChanged);
      literals = Literals.Instance;

      collection = new Dictionary<TabWithControl, Gamut>();

      Engine.Camera.PropertyChanged += CameraPropertyChanged;

      GamutViewerForm.gamutLab3D.textEditTheta.Text =
        Math.Round(Engine.Camera.AngleThetaGrad, 1).ToString(CultureInfo.InvariantCulture);
      GamutViewerForm.gamutLab3D.textEditPhi.Text =
        Math.Round(Engine.Camera.AnglePhiGrad, 1).ToString(CultureInfo.InvariantCulture);
      GamutViewerForm.gamutLab3D.textEditDistance.Text =
        Math.Round(Engine.Camera.Distance, 1).ToString(CultureInfo.InvariantCulture);
      GamutViewerForm.gamutLab3D.textEditPositionL.Text =
        Math.Round(Engine.Camera.CenterL, 1).ToString(CultureInfo.InvariantCulture);
      GamutViewerForm.gamutLab3D.textEditPositionA.Text =
        Math.Round(Engine.Camera.CenterA, 1).ToString(CultureInfo.InvariantCulture);
      GamutViewerForm.gamutLab3D.textEditPositionB.Text =
        Math.Round(Engine.Camera.CenterB, 1).ToString(CultureInfo.InvariantCulture);

      // Each box commits on both Leave and KeyDown; the handler ignores every key except Enter, so
      // typing does not move the camera on each keystroke.
      GamutViewerForm.gamutLab3D.textEditTheta.Leave += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPhi.Leave += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditDistance.Leave += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditTheta.KeyDown += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPhi.KeyDown += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditDistance.KeyDown += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPositionL.Leave += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPositionL.KeyDown += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPositionA.Leave += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPositionA.KeyDown += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPositionB.Leave += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPositionB.KeyDown += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPositionC.Leave += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPositionC.KeyDown += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPositionH.Leave += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.textEditPositionH.KeyDown += CameraPositionTextEditChanged;
      GamutViewerForm.gamutLab3D.CenterSelectionButton.Click += CenterOnSelctionClicked;
    }
    
    /// <summary>
    /// Shared handler for all eight camera boxes: it finds the box by comparing sender by reference
    /// and parses with the invariant culture, so "12.5" is read the same on any locale. Unparsable
    /// text sets that camera value to 0. For example, "abc" in the theta box sets theta to 0.
    /// </summary>
    void CameraPositionTextEditChanged(object sender, EventArgs args)
    {
      // Leave passes plain EventArgs and falls through; a KeyEventArgs for any key other than
      // Enter returns with no change and no render.
      if(args is KeyEventArgs && (args as KeyEventArgs).KeyCode != Keys.Enter)
      {
        return;
      }
      if(sender == GamutViewerForm.gamutLab3D.textEditTheta)
      {
        try
        {
          Engine.Camera.AngleThetaGrad = float.Parse(GamutViewerForm.gamutLab3D.textEditTheta.Text, CultureInfo.InvariantCulture);
        }
        catch(Exception)
        {
          Engine.Camera.AngleThetaGrad = 0;
        }
      }
      if(sender == GamutViewerForm.gamutLab3D.textEditPhi)
      {
        try
        {
          Engine.Camera.AnglePhiGrad = float.Parse(GamutViewerForm.gamutLab3D.textEditPhi.Text, CultureInfo.InvariantCulture);
        }
        catch(Exception)
        {
          Engine.Camera.AnglePhiGrad = 0;
        }
      }
      if(sender == GamutViewerForm.gamutLab3D.textEditDistance)
      {
        try
        {
          Engine.Camera.Distance = float.Parse(GamutViewerForm.gamutLab3D.textEditDistance.Text, CultureInfo.InvariantCulture);
        }
        catch(Exception)
        {
          Engine.Camera.Distance = 0;
        }
      }
      if(sender == GamutViewerForm.gamutLab3D.textEditPositionL)
      {
        try
        {
          Engine.Camera.CenterL = float.Parse(GamutViewerForm.gamutLab3D.textEditPositionL.Text, CultureInfo.InvariantCulture);
        }
        catch(Exception)
        {
          Engine.Camera.CenterL = 0;
        }
      }
      if(sender == GamutViewerForm.gamutLab3D.textEditPositionA)
      {
        try
        {
          Engine.Camera.CenterA = float.Parse(GamutViewerForm.gamutLab3D.textEditPositionA.Text, CultureInfo.InvariantCulture);
        }
        catch(Exception)
        {
          Engine.Camera.CenterA = 0;
        }
      }
      if(sender == GamutViewerForm.gamutLab3D.textEditPositionB)
      {
        try
        {
          Engine.Camera.CenterB = float.Parse(GamutViewerForm.gamutLab3D.textEditPositionB.Text, CultureInfo.InvariantCulture);
        }
        catch(Exception)
        {
          Engine.Camera.CenterB = 0;
        }
      }
      if(sender == GamutViewerForm.gamutLab3D.textEditPositionC)
      {
        try
        {
          Engine.Camera.CenterC = float.Parse(GamutViewerForm.gamutLab3D.textEditPositionC.Text, CultureInfo.InvariantCulture);
        }
        catch(Exception)
        {
          Engine.Camera.CenterC = 0;
        }
      }
      if(sender == GamutViewerForm.gamutLab3D.textEditPositionH)
      {
        try
        {
          Engine.Camera.CenterH = float.Parse(GamutViewerForm.gamutLab3D.textEditPositionH.Text, CultureInfo.InvariantCulture);
        }
        catch(Exception)
        {
          Engine.Camera.CenterH = 0;
        }
      }
      // Renders once after any Enter or Leave, even when the sender matched none of the boxes.
      Engine.Render();
    }

    
    /// <summary>
    /// Reverse direction of the handler above: camera property names are mapped to their boxes. The
    /// names compared here ("AngleTheta", "Dist") differ from the properties read
    /// ("AngleThetaGrad", "Distance"). Values are rounded to one decimal, so 37.46 shows as "37.5",
    /// and a later Leave on that box commits the rounded value back to the camera. Setting Text
    /// does not raise Leave or KeyDown, so no loop occurs.
    /// </summary>
    void CameraPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
      // Change events from any sender other than a Mosaic.Base.Camera are ignored.
      if(sender is Mosaic.Base.Camera)
      {
        if(args.PropertyName == "AngleTheta")
        {
          GamutViewerForm.gamutLab3D.textEditTheta.Text =
            Math.Round(Engine.Camera.AngleThetaGrad, 1).ToString(CultureInfo.InvariantCulture);
        }
        if(args.PropertyName == "AnglePhi")
        {
          GamutViewerForm.gamutLab3D.textEditPhi.Text =
            Math.Round(Engine.Camera.AnglePhiGrad, 1).ToString(CultureInfo.InvariantCulture);
        }
        if(args.PropertyName == "Dist")
        {
          GamutViewerForm.gamutLab3D.textEditDistance.Text =
            Math.Round(Engine.Camera.Distance, 1).ToString(CultureInfo.InvariantCulture);
        }
        if(args.PropertyName == "CenterL")
        {
          GamutViewerForm.gamutLab3D.textEditPositionL.Text =
            Math.Round(Engine.Camera.CenterL, 1).ToString(CultureInfo.InvariantCulture);
        }
        if(args.PropertyName == "CenterA")
        {
          GamutViewerForm.gamutLab3D.textEditPositionA.Text =
            Math.Round(Engine.Camera.CenterA, 1).ToString(CultureInfo.InvariantCulture);
        }
        if(args.PropertyName == "CenterB")
        {
          GamutViewerForm.gamutLab3D.textEditPositionB.Text =
            Math.Round(Engine.Camera.CenterB, 1).ToString(CultureInfo.InvariantCulture);
        }
        if(args.PropertyName == "CenterC")
        {
          GamutViewerForm.gamutLab3D.textEditPositionC.Text =
            Math.Round(Engine.Camera.CenterC, 1).ToString(CultureInfo.InvariantCulture);
        }
        if(args.PropertyName == "CenterH")
        {
          GamutViewerForm.gamutLab3D.textEditPositionH.Text =
            Math.Round(Engine.Camera.CenterH, 1).ToString(CultureInfo.InvariantCulture);
        }
      }
    }

    /// <summary>
    /// The centre button is enabled only while at least one point is selected (see
    /// ToSetSelectionFromGrid and SelectionChanged).
    /// </summary>
    void CenterOnSelctionClicked(object sender, EventArgs args)
    {
      Engine.PanSelectedPoint();
    }

    /// <summary>
    /// Creates the gamut for a new tab and wires the tab to it. The tab title and min/max box
    /// follow the gamut's Name and LabMinMaxInfoString through data binding. The grid and the
    /// geometry, specular and instrument combos use the gamut's observable collections, and their
    /// CollectionChanged events trigger the control's refresh methods. A duplicate tab throws in
    /// Add before any binding happens.
    /// </summary>
    public void ToAddGamutAndBind(TabWithControl tabWithControl, string name, Color color)
    {
      collection.Add(tabWithControl,
                     new Gamut(Engine,
                                        System.Drawing.Color.FromArgb(ColorAlpha, color),
                                        color));
      
      // Fetches the instance just stored so the bindings below target the same object the
      // dictionary holds.
      Gamut gamut = collection[tabWithControl];
      tabWithControl.Tab.DataBindings.Add("Text", gamut, "Name");
      tabWithControl.Control.textBoxLabMinMaxInfo.DataBindings.Add("Text", gamut, "LabMinMaxInfoString");

      tabWithControl.Control.gridControlStandards.DataSource = gamut.SampleSelection;
      gamut.SampleSelection.CollectionChanged += tabWithControl.Control.RefreshDataGrid;

      tabWithControl.Control.comboBoxGeometry.DataSource = gamut.Geometries;
      gamut.Geometries.CollectionChanged += tabWithControl.Control.RefreshGeometries;

      tabWithControl.Control.comboBoxSpecular.DataSource = gamut.Speculars;
      gamut.Speculars.CollectionChanged += tabWithControl.Control.RefreshSpeculars;

      tabWithControl.Control.comboBoxInstrumentType.DataSource = gamut.InstumentTypes;
      gamut.InstumentTypes.CollectionChanged += tabWithControl.Control.RefreshInsturmentTypes;

      // Illuminants come from LightFactory and are shared by all tabs, unlike the per-gamut slot
      // lists above.
      tabWithControl.Control.comboBoxIlluminant.DataSource = new LightFactory().GetActiveIlluminants();
      List<string> observers = new List<string>();
      // String concatenation gives "2°" and "10°"; ToChangeObserver maps the combo index onto
      // OBSERVER enum positions, so this list order must match that enum's value order.
      observers.Add(2 + "°");
      observers.Add(10 + "°");
      tabWithControl.Control.comboBoxObserver.DataSource = observers;
      
      tabWithControl.Control.colorChooser.Color = color;
      tabWithControl.Control.textEditName.Text = name;
      gamut.PropertyChanged += GamutPropertyChanged;

      tabWithControl.Control.SetGridFocusEnabled(false);
      // Index 1 is the "10°" entry.
      tabWithControl.Control.comboBoxObserver.SelectedIndex = 1;

      
      // Fills the detail pane according to how many points this gamut currently has selected.
      SetDetailView(tabWithControl);
    }

    /// <summary>
    /// Rebuilds the points only for Illuminant, Observer and Sequence changes, because these alter
    /// the Lab coordinates of every sample. The selected indices are captured before
    /// RemoveSelection and written back with ReplaceRange after the rebuild and grid refresh, so
    /// the user's selection is kept across the rebuild.
    /// </summary>
    void GamutPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
      if(sender is Gamut)
      {
        Gamut gamut = (Gamut)sender;
        if(!preventUpdateCollection)
        {
          if(args.PropertyName == "Illuminant" || args.PropertyName == "Observer" || args.PropertyName == "Sequence")
          {
            ObservableCollectionSafe<int> backup = gamut.SelectedPoints;
            gamut.RemoveSelection();
            UpdateCollection(gamut);
            // The dictionary is keyed by tab, so finding the tab that owns this gamut takes a
            // linear scan over all entries.
            foreach(KeyValuePair<TabWithControl, Gamut> pair in collection)
            {
              if(pair.Value == gamut)
              {
                pair.Key.Control.RefreshDataGrid(this, null);
              }
            }
            gamut.SelectedPoints.ReplaceRange(backup);
            Engine.Render();
          }
        }
      }
    }

    /// <summary>
    /// Hull and points are recoloured as in ToAddGamutAndBind. The tab icon is a 12×12 solid swatch
    /// with alpha forced to 255, so it stays opaque whatever alpha the input colour has.
    /// </summary>
    public void ToChangeColor(TabWithControl tabWithControl, Color color)
    {
      collection[tabWithControl].HullColor = System.Drawing.Color.FromArgb(ColorAlpha, color);
      collection[tabWithControl].PointsColor = color;
      Bitmap image = new Bitmap(12, 12);
      using(Graphics g = Graphics.FromImage(image))
      {
        g.Clear(System.Drawing.Color.FromArgb(255, color));
      }
      tabWithControl.Tab.Image = image;
    }

    public void ToChangeName(TabWithControl tabWithControl, string name)
    {
      // The tab title is bound to Name in ToAddGamutAndBind.
      collection[tabWithControl].Name = name;
    }

    /// <summary>
    /// Shows the modal selection dialog, then loads either a whole folder (FolderRow) or an
    /// explicit sample list (Samples). New entries are buffered in newCollection and appended in a
    /// single AddRange only if no OutOfMemoryException occurred, so an aborted load leaves the
    /// gamut unchanged. The duplicate test by OID looks only at samples already in the gamut.
    /// </summary>
    public void ToStandardSelection(TabWithControl tabWithControl)
    {
      StandardSelectionForm selectionForm = new StandardSelectionForm();
      selectionForm.ReturnPredictedSample = true;
      selectionForm.ReturnQCSamples = true;
      selectionForm.ReturnQCStandard = true;
      selectionForm.Browser.BeginInit();
      selectionForm.Browser.BrowseOnly(FolderTypes);
      selectionForm.Browser.EndInit();

      selectionForm.ShowDialog(tabWithControl.Control);
      selectionForm.Dispose();

      // The maximum starts at 1 and is replaced by the real item count once the data set is known.
      ProgressBar progres = new ProgressBar();
      progres.progressBarControl.Properties.Step = 1;
      progres.progressBarControl.Properties.PercentView = true;
      progres.progressBarControl.Properties.Maximum = 1;
      progres.progressBarControl.Properties.Minimum = 0;
      progres.labelControl.Text = literals.GetLiteral("WAITING_FOR_DATABASE");
      progres.Show();
      progres.progressBarControl.Update();
      progres.labelControl.Update();
      // The wait cursor is reset on the normal path, the out-of-memory path and the rethrow path.
      GamutViewerForm.Cursor = Cursors.WaitCursor;
      Gamut gamut = collection[tabWithControl];
      ObservableCollectionSafe<SampleSelection> newCollection = new ObservableCollectionSafe<SampleSelection>();
      bool outOfMemory = false;
      try
      {
        if(selectionForm.FolderRow != null)
        {
          FolderDS.FolderRow folderRow = selectionForm.FolderRow;
          // Result folders: each result row resolves to its predicted sample, then its standard,
          // then its physical sample, stopping at the first one that has spectral measurements.
          // For example, a predicted sample with 0 measurements and a standard with 3 uses the
          // standard. The result OID is stored so HasResult and cost calculation work.
          if(folderRow.FolderType == (int)Constants.FolderType.Result)
          {
            ResultDS resultDs = Results.GetResultsByFoldersAndSubfolders(folderRow.Folder_OID);
            progres.labelControl.Text = literals.GetLiteral("LOADING_DATA");
            progres.labelControl.Update();
            progres.progressBarControl.Properties.Maximum = resultDs.Result.Count;
            for(int i = 0; i < resultDs.Result.Count; i++)
            {
              SampleImpl sample = new SampleImpl(resultDs.Result[i].Predicted_Sample_OID);
              if(sample.SpectrumMeasCollection.AllSpectrumMeas.Count == 0)
              {
                sample = new SampleImpl(resultDs.Result[i].Standard_Sample_OID);
                if(sample.SpectrumMeasCollection.AllSpectrumMeas.Count == 0)
                {
                  sample = new SampleImpl(resultDs.Result[i].Physical_Sample_OID);
                }
              }
              if(!gamut.CheckSampleSelectionAlreadyInside(sample.OID))
              {
                newCollection.Add(new SampleSelection(sample, resultDs.Result[i].Result_OID));
              }
              progres.progressBarControl.PerformStep();
              progres.progressBarControl.Update();
            }
          }
          else if(folderRow.FolderType == (int)Constants.FolderType.QcJobFolder)
          {
            // QC job folders: each job adds its dependent standards and physical samples. The
            // casts assume the concrete type is SampleImpl and throw InvalidCastException
            // otherwise, which reaches the general catch below.
            FolderDS qcJobFolderWithoutChildren = Folders.GetQcJobInFoldersAndSubfolders(folderRow.Folder_OID, false);
            progres.labelControl.Text = literals.GetLiteral("LOADING_DATA");
            progres.labelControl.Update();
            // The progress bar counts jobs, not samples.
            progres.progressBarControl.Properties.Maximum = qcJobFolderWithoutChildren.Folder.Count;
            for(int i = 0; i < qcJobFolderWithoutChildren.Folder.Count; i++)
            {
              JobImpl qcJob = new JobImpl(qcJobFolderWithoutChildren.Folder[i].Folder_OID);
              foreach(IDependentStandard standard in qcJob.DependentStandardList)
              {
                SampleImpl sample = (SampleImpl)standard;
                if(!gamut.CheckSampleSelectionAlreadyInside(sample.OID))
                {
                  newCollection.Add(new SampleSelection(sample));
                }
              }
              foreach(ISample physicalSample in qcJob.PhysicalSamples)
              {
                SampleImpl sample = (SampleImpl)physicalSample;
                if(!gamut.CheckSampleSelectionAlreadyInside(sample.OID))
                {
                  newCollection.Add(new SampleSelection(sample));
                }
              }
              progres.progressBarControl.PerformStep();
              progres.progressBarControl.Update();
            }
          }
          else
          {
            // Any other folder type loads its samples from the folder and its subfolders, keeping
            // only rows returned by GetWithoutArchivedAndHistorized.
            SampleDsWithAllLifeCycles sampleDsWithAllLifeCycle = Samples.GetSamplesByFoldersAndSubfolders(folderRow.Folder_OID, Constants.FolderType.GetFolderType(selectionForm.FolderRow.FolderType));
            progres.labelControl.Text = literals.GetLiteral("LOADING_DATA");
            progres.labelControl.Update();
            progres.progressBarControl.Properties.Maximum = sampleDsWithAllLifeCycle.Sample.Count;
            foreach(SampleDS.SampleRow sampleRow in sampleDsWithAllLifeCycle.GetWithoutArchivedAndHistorized())
            {
              SampleImpl sample = new SampleImpl(sampleRow.Sample_OID);
              if(!gamut.CheckSampleSelectionAlreadyInside(sample.OID))
              {
                newCollection.Add(new SampleSelection(sample));
              }
              progres.progressBarControl.PerformStep();
              progres.progressBarControl.Update();
            }
          }
        }
        else if(selectionForm.Samples != null)
        {
          // Explicitly chosen samples are wrapped in a SampleBO, and their Lab values and colour
          // previews are computed in one pass.
          SampleBO sampleBO = new SampleBO(selectionForm.Samples);
          sampleBO.CalculateLabAndColorPreview(true);
          progres.labelControl.Text = literals.GetLiteral("LOADING_DATA");
          progres.labelControl.Update();
          // For each chosen result OID, the row with the highest Sequence is used; latestResult
          // starts at 0, so a single row is used as is. For example, sequences [1,3,2] pick j = 1.
          // The same predicted, standard, physical fallback then runs against rows held by the
          // SampleBO.
          if(selectionForm.SelectedFolderIsResultType)
          {
            progres.progressBarControl.Properties.Maximum = selectionForm.ResultOIDs.Count;
            for(int i = 0; i < selectionForm.ResultOIDs.Count; i++)
            {
              ResultDS resultDs = new ResultDS();
              new ResultDO().GetResult(resultDs, selectionForm.ResultOIDs[i]);
              int latestResult = 0;
              if(resultDs.Result.Count > 1)
              {
                for(int j = 0; j < resultDs.Result.Count; j++)
                {
                  if(resultDs.Result[j].Sequence > resultDs.Result[latestResult].Sequence)
                  {
                    latestResult = j;
                  }
                }
              }
              SampleImpl sample = new SampleImpl(sampleBO, sampleBO.Sample.FindBySample_OID(resultDs.Result[latestResult].Predicted_Sample_OID));
              if(sample.SpectrumMeasCollection.AllSpectrumMeas.Count == 0)
              {
                sample = new SampleImpl(sampleBO, sampleBO.Sample.FindBySample_OID(resultDs.Result[latestResult].Standard_Sample_OID));
                if(sample.SpectrumMeasCollection.AllSpectrumMeas.Count == 0)
                {
                  sample = new SampleImpl(sampleBO, sampleBO.Sample.FindBySample_OID(resultDs.Result[latestResult].Physical_Sample_OID));
                }
              }
              if(!gamut.CheckSampleSelectionAlreadyInside(sample.OID))
              {
                newCollection.Add(new SampleSelection(sample, selectionForm.ResultOIDs[i]));
              }
            }
          }
          else
          {
            // Non-result samples are reloaded individually by OID.
            progres.progressBarControl.Properties.Maximum = sampleBO.Sample.Count;
            for(int i = 0; i < sampleBO.Sample.Count; i++)
            {
              SampleImpl sample = new SampleImpl(sampleBO.Sample[i].Sample_OID);
              if(!gamut.CheckSampleSelectionAlreadyInside(sample.OID))
              {
                newCollection.Add(new SampleSelection(sample));
              }
              progres.progressBarControl.PerformStep();
              progres.progressBarControl.Update();
            }
          }
        }
      }
      catch(OutOfMemoryException)
      {
        // The partial batch is discarded, and three counts are logged: samples loaded before the
        // failure, samples already in this gamut, and samples across all gamuts.
        int samplesSucceded = newCollection.Count;
        newCollection = new ObservableCollectionSafe<SampleSelection>();
        int tot = 0;
        foreach(Gamut otherGamut in collection.Values)
        {
          tot += otherGamut.SampleSelection.Count;
        }
        log.Info("OutOfMemoryException while loading samples. #Samples till crash:" + samplesSucceded + " #Samples in collection: " + gamut.SampleSelection.Count+" #Samples in all collections: "+tot);
        MessageBox.Show(literals.GetLiteral("GAMUTVIEWER_TOO_MANY_POINTS"));
        outOfMemory = true;
      }
      catch(Exception)
      {
        // After closing the progress window and resetting the cursor, `throw;` rethrows the
        // exception with its original stack.
        log.Info("Exception while loading data. I will do some clean up and then I throw it.");
        GamutViewerForm.Cursor = Cursors.Default;
        progres.Close();
        throw;
      }
      progres.Close();
      if(!outOfMemory)
      {
        // Order matters here: UpdateSlots must rebuild Slots and CurrentSlot from all samples
        // first, because UpdateCollection reads both to build the vertices.
        gamut.SampleSelection.AddRange(newCollection);

        UpdateSlots(tabWithControl);
        UpdateCollection(collection[tabWithControl]);

        // The clear button is only ever switched on here, and only when this batch added at least
        // one sample.
        if(newCollection.Count > 0)
        {
          tabWithControl.Control.clearButton.Enabled = true;
        }
        // Counts result-bearing samples over the whole gamut, not just this batch.
        // NumSampleWithResults later sizes the progress bar in ToCalculateCost.
        bool hasResults = false;
        int numHasResults = 0;
        foreach(SampleSelection entry in gamut.SampleSelection)
        {
          if(entry.HasResult)
          {
            hasResults = true;
            numHasResults++;
          }
        }
        tabWithControl.Control.buttonCalculateCost.Enabled = hasResults;
        collection[tabWithControl].NumSampleWithResults = numHasResults;
      }
      GamutViewerForm.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Collects the distinct slots of all samples using Equals, keeping first-seen order, so
    /// Slots[0] is the first slot of the first sample. For example, sample A with {s1,s2} and
    /// sample B with {s2,s3} give [s1,s2,s3].
    /// </summary>
    void UpdateSlots(TabWithControl tabWithControl)
    {
      Gamut gamut = collection[tabWithControl];
      ObservableCollectionSafe<SlotRepresentation> newCollection = new ObservableCollectionSafe<SlotRepresentation>();
      foreach(SampleSelection sampleSelection in gamut.SampleSelection)
      {
        foreach(SlotRepresentation slotRepresentation in sampleSelection.Slots)
        {
          bool alreadyAdded = false;
          foreach(SlotRepresentation slot in newCollection)
          {
            if(slot.Equals(slotRepresentation))
            {
              alreadyAdded = true;
            }
          }
          if(!alreadyAdded)
          {
            newCollection.Add(slotRepresentation);
          }
        }
      }

      // BlockSlotChange is saved and restored, not forced to false, around the dropdown rebuild.
      // This keeps dropdown refreshes from acting as user slot changes and preserves any block a
      // caller already set.
      bool setDropDownChanged = tabWithControl.Control.BlockSlotChange;
      tabWithControl.Control.BlockSlotChange = true;
      SlotRepresentation.SetDropDownCollections(newCollection, gamut.Geometries, gamut.Speculars, gamut.InstumentTypes);
      tabWithControl.Control.BlockSlotChange = setDropDownChanged;

      // The current slot and the combos are reset only when Equals reports a different slot list;
      // otherwise the user's current slot is left as it is.
      if(!gamut.Slots.Equals(newCollection))
      {
        // The flag stops property changes caused by setting CurrentSlot, Sequence and combo
        // indices from rebuilding the points halfway through. Both exits below clear it, and the
        // caller runs UpdateCollection afterwards.
        preventUpdateCollection = true;
        gamut.Slots.ReplaceRange(newCollection);


        // With no slots, nothing can be drawn: the current slot is cleared and colour travel is
        // unchecked.
        if(gamut.Slots.Count == 0)
        {
          gamut.CurrentSlot = null;
          preventUpdateCollection = false;
          tabWithControl.Control.checkEditColorTravel.Checked = false;
          return;
        }
        if(gamut.Slots.Count > 0)
        {
          gamut.CurrentSlot = gamut.Slots[0];
        }
        // Sequence is cached before the angle combo is rebound and restored afterwards, because
        // rebinding can change it. The combo index is Sequence − 1 because sequences start at 1:
        // sequence 2 selects index 1.
        if(gamut.CurrentSlot.IsMultiAngle)
        {
          int sequence = gamut.CurrentSlot.Sequence;
          tabWithControl.Control.comboBoxAngle.DataSource = null;
          tabWithControl.Control.comboBoxAngle.Items.Clear();
          tabWithControl.Control.comboBoxAngle.DataSource = gamut.CurrentSlot.Angles;
          gamut.CurrentSlot.Sequence = sequence;
          tabWithControl.Control.comboBoxAngle.SelectedIndex = gamut.CurrentSlot.Sequence - 1;
        }
        // Each combo is positioned on the current slot's value by looking it up in the matching
        // dropdown list.
        tabWithControl.Control.comboBoxGeometry.SelectedIndex = Gamut.GetPositionOfDropdownstringInList(gamut.Geometries,
                                                                                                         gamut.CurrentSlot.Geometry);
        tabWithControl.Control.comboBoxSpecular.SelectedIndex = Gamut.GetPositionOfDropdownstringInList(gamut.Speculars,
                                                                                                        gamut.CurrentSlot.Specular);
        tabWithControl.Control.comboBoxInstrumentType.SelectedIndex = Gamut.GetPositionOfDropdownstringInList(gamut.InstumentTypes,
                                                                                                              gamut.CurrentSlot.InstrumentType);
        preventUpdateCollection = false;
      }
    }

    /// <summary>
    /// Rebuilds the drawn points for the current slot, defaulting it to the first slot when it is
    /// null. Samples with no matching real slot are skipped, so point indices differ from grid
    /// indices. In a multi-angle slot each fitting sample adds one point at the current sequence to
    /// the main list and n points (one per angle) to the multi-angle list. The k-th fitting sample
    /// therefore owns multi-angle indices k·n to k·n+n−1, a layout SelectionChanged relies on.
    /// </summary>
    void UpdateCollection(Gamut gamut)
    {
      if(preventUpdateCollection)
      {
        return;
      }
      // With no slots, both point lists are emptied and no progress window is shown.
      if(gamut.Slots.Count == 0)
      {
        gamut.VertexCollectionPoints.Clear();
        gamut.VertexCollectionMultiAnglePoints.Clear();
        return;
      }

      ProgressBar progres = new ProgressBar();
      progres.progressBarControl.Properties.Step = 1;
      progres.progressBarControl.Properties.PercentView = true;
      progres.progressBarControl.Properties.Maximum = 1;
      progres.progressBarControl.Properties.Maximum = gamut.SampleSelection.Count;
      progres.labelControl.Text = progres.labelControl.Text = literals.GetLiteral("LOADING_3D");
      progres.Show();
      progres.progressBarControl.Update();
      progres.labelControl.Update();
      ObservableCollectionSafe<VertexV3F> newCollectionPoints = new ObservableCollectionSafe<VertexV3F>();
      ObservableCollectionSafe<VertexV3F> newMultiAngleCollectionPoints = new ObservableCollectionSafe<VertexV3F>();

      if(gamut.CurrentSlot == null)
      {
        gamut.CurrentSlot = gamut.Slots[0];
      }

      if(gamut.CurrentSlot.IsMultiAngle)
      {
        int numAngles = gamut.CurrentSlot.Angles.Count;
        
        foreach (SampleSelection sample in gamut.SampleSelection)
        {
          SlotRepresentation slot = sample.GetRealSlotFromPossiblyReducedSlot(gamut.CurrentSlot);
          if (slot != null)
          {
            newCollectionPoints.Add(sample.GetCoordinate(slot, gamut.Observer, gamut.Illuminant,
                                                         gamut.CurrentSlot.Sequence));
            // Angles start at 1 and the upper bound is inclusive: n = 3 gives sequences 1, 2 and
            // 3.
            for(int i = 1; i <= numAngles; i++)
            {
              newMultiAngleCollectionPoints.Add(sample.GetCoordinate(slot, gamut.Observer,
                                                                     gamut.Illuminant, i));
            }
            sample.SetGuiCoordinates(slot, gamut.Observer, gamut.Illuminant, gamut.CurrentSlot.Sequence);
          }
          progres.progressBarControl.PerformStep();
          progres.progressBarControl.Update();
        }
      }
      else
      {
        foreach (SampleSelection sample in gamut.SampleSelection)
        {
          if (sample.GetRealSlotFromPossiblyReducedSlot(gamut.CurrentSlot) != null)
          {
            newCollectionPoints.Add(sample.GetCoordinate(gamut.CurrentSlot, gamut.Observer,
                                                    gamut.Illuminant));
            sample.SetGuiCoordinates(gamut.CurrentSlot, gamut.Observer, gamut.Illuminant);
          }
          progres.progressBarControl.PerformStep();
          progres.progressBarControl.Update();
        }
      }
      // Each list is replaced only when Equals reports a difference. The engine is given the angle
      // count, matching the grouping of n consecutive points per sample in the multi-angle list.
      if(!gamut.VertexCollectionPoints.Equals(newCollectionPoints))
      {
        gamut.VertexCollectionPoints.ReplaceRange(newCollectionPoints);
      }
      if(!gamut.VertexCollectionMultiAnglePoints.Equals(newMultiAngleCollectionPoints))
      {
        gamut.VertexCollectionMultiAnglePoints.ReplaceRange(newMultiAngleCollectionPoints);
        Engine.SetPointCloudLineLength(gamut.VertexCollectionMultiAnglePoints, gamut.CurrentSlot.Angles.Count);
      }
      progres.Close();

      // InCurrentSlot must use the same GetRealSlotFromPossiblyReducedSlot test as the loops
      // above. GetForegroundColor and the index translation in ToSetSelectionFromGrid count points
      // by it.
      foreach (var ss in gamut.SampleSelection)
      {
        SlotRepresentation found = ss.GetRealSlotFromPossiblyReducedSlot(gamut.CurrentSlot);
        ss.InCurrentSlot = found != null;
      }
      
    }

    /// <summary>
    /// Builds a new current slot from the three combos, but only when all three have a selection
    /// (−1 means none); otherwise the existing slot stays. With no slots at all, the slot becomes
    /// null. The prevent flag is saved and restored rather than cleared, so a caller that set it
    /// also suppresses the UpdateCollection call below.
    /// </summary>
    public void ToChangeSlot(TabWithControl tabWithControl)
    {
      bool preventUpdateCollectionBins = preventUpdateCollection;
      preventUpdateCollection = true;
      Gamut gamut = collection[tabWithControl];
      if(gamut.Slots.Count > 0)
      {
        if(tabWithControl.Control.comboBoxGeometry.SelectedIndex != -1
           && tabWithControl.Control.comboBoxSpecular.SelectedIndex != -1
           && tabWithControl.Control.comboBoxInstrumentType.SelectedIndex != -1)
        {
          gamut.CurrentSlot = new SlotRepresentation(gamut.Geometries[tabWithControl.Control.comboBoxGeometry.SelectedIndex],
                                                     gamut.Speculars[tabWithControl.Control.comboBoxSpecular.SelectedIndex],
                                                     gamut.InstumentTypes[tabWithControl.Control.comboBoxInstrumentType.SelectedIndex]);
        }
      }
      else
      {
        gamut.CurrentSlot = null;
      }
      bool isMultiSoulitionSlot = false;
      if(gamut.CurrentSlot != null)
      {
        isMultiSoulitionSlot = gamut.CurrentSlot.IsMultiAngle;
      }
      // Rebinds the angle combo with the same sequence caching as in UpdateSlots.
      if(isMultiSoulitionSlot)
      {
        int sequenceCahce = gamut.CurrentSlot.Sequence;
        tabWithControl.Control.comboBoxAngle.DataSource = null;
        tabWithControl.Control.comboBoxAngle.Items.Clear();
        tabWithControl.Control.comboBoxAngle.DataSource = gamut.CurrentSlot.Angles;
        gamut.CurrentSlot.Sequence = sequenceCahce;
        tabWithControl.Control.comboBoxAngle.SelectedIndex = gamut.CurrentSlot.Sequence - 1;
      }
      else
      {
        // Outside multi-angle slots colour travel is switched off, and its checkbox is hidden
        // further down.
        tabWithControl.Control.checkEditColorTravel.Checked = false;
      }
      // Every sample receives the new slot, observer and illuminant, including samples that do not
      // fit the slot.
      foreach(SampleSelection sampleSelection in gamut.SampleSelection)
      {
        sampleSelection.SetGuiCoordinates(gamut.CurrentSlot, gamut.Observer, gamut.Illuminant);
      }
      preventUpdateCollection = preventUpdateCollectionBins;
      UpdateCollection(collection[tabWithControl]);

      tabWithControl.Control.labelControlAngle.Visible = isMultiSoulitionSlot;
      tabWithControl.Control.comboBoxAngle.Visible = isMultiSoulitionSlot;
      tabWithControl.Control.checkEditColorTravel.Visible = isMultiSoulitionSlot;

      tabWithControl.Control.gridViewStandards.RefreshData();
    }

    public void ToChangeIlluminant(TabWithControl tabWithControl)
    {
      // GamutPropertyChanged reacts to a change named Illuminant by rebuilding the points.
      collection[tabWithControl].Illuminant = (string)tabWithControl.Control.comboBoxIlluminant.SelectedItem;
    }

    public void ToChangeObserver(TabWithControl tabWithControl)
    {
      // The combo index selects an entry from Enum.GetValues, which lists OBSERVER values sorted
      // by value. Index 1 therefore means the second enum value, and the cast to int assumes the
      // enum's values fit in int.
      collection[tabWithControl].Observer = Enum.GetValues(typeof (OBSERVER)).Cast<int>().ToList()[tabWithControl.Control.comboBoxObserver.SelectedIndex];
    }

    public void ToChangeSequence(TabWithControl tabWithControl)
    {
      // No angle selected (−1) falls back to the slot's default sequence; otherwise the 1-based
      // sequence is the index plus one. Copying it to gamut.Sequence is the change
      // GamutPropertyChanged watches.
      if(tabWithControl.Control.comboBoxAngle.SelectedIndex == -1)
      {
        collection[tabWithControl].CurrentSlot.Sequence = collection[tabWithControl].CurrentSlot.DefaultSequence;
      }
      else
      {
        collection[tabWithControl].CurrentSlot.Sequence = tabWithControl.Control.comboBoxAngle.SelectedIndex + 1;
      }

      collection[tabWithControl].Sequence = collection[tabWithControl].CurrentSlot.Sequence;
    }

    public void ToSetVisibilityOfHull(TabWithControl tabWithControl, bool visible)
    {
      // The true-colour hull option is available only while the hull is shown.
      tabWithControl.Control.checkEditUseTrueColorHull.Enabled = visible;
      collection[tabWithControl].HullIsVisible = visible;
    }
    
    public void ToSetVisibilityOfPointCloud(TabWithControl tabWithControl, bool visible)
    {
      collection[tabWithControl].PointsAreVisible = visible;
    }


    public void RemoveRow(TabWithControl tabWithControl, int handle)
    {
      // The grid row handle is converted to a data-source index because the grid's row order can
      // differ from the collection's. Slots, points and selection are then recomputed, since
      // removing a sample shifts point indices.
      int indexInDataSource = tabWithControl.Control.gridViewStandards.GetDataSourceRowIndex(handle);
      Gamut gamut = collection[tabWithControl];
      gamut.SampleSelection.RemoveAt(indexInDataSource);

      UpdateSlots(tabWithControl);
      UpdateCollection(gamut);
      ToSetSelectionFromGrid(tabWithControl);
      Engine.Render();
    }

    /// <summary>
    /// Converts grid selections into point indices by subtracting the number of earlier samples
    /// that are not in the current slot. For example, with InCurrentSlot [T,F,T,F,T], selected row
    /// 4 becomes 4 − 2 = 2, the third point. Rows whose sample does not fit the slot are dropped.
    /// When nothing is selected, the focused row is used instead.
    /// </summary>
    public void ToSetSelectionFromGrid(TabWithControl tabWithControl)
    {
      Gamut gamut = collection[tabWithControl];
      gamut.SelectedPoints.Clear();
      List<int> newSelection = new List<int>();
      //no data binding for this will lead to lesse code, but remove will be a horror visual basic like stuff. This is much cleaner.
      int[] rows = tabWithControl.Control.gridViewStandards.GetSelectedRows();
      if(rows.Length == 0 && tabWithControl.Control.gridViewStandards.FocusedRowHandle >= 0)
      {
        rows = new int[] { tabWithControl.Control.gridViewStandards.FocusedRowHandle };
      }
      foreach(int selectedRowHandle in rows)
      {
        int indexInDataSource = tabWithControl.Control.gridViewStandards.GetDataSourceRowIndex(selectedRowHandle);
        if(IsSelectionInCurrentSlot(tabWithControl, indexInDataSource))
        {
          // Relies on the InCurrentSlot flags set by UpdateCollection for the current slot.
          int numAdd = indexInDataSource;
          for(int i = 0; i < indexInDataSource; i++)
          {
            if(!gamut.SampleSelection[i].InCurrentSlot)
            {
              numAdd--;
            }
          }
          newSelection.Add(numAdd);
        }
      }
      gamut.SelectedPoints.ReplaceRange(newSelection);
      
      Engine.Render();

      // Grid focus stays enabled on this tab only, and the centre button follows whether any point
      // is selected.
      SetSelectionEnableTrueOnlyFor(tabWithControl);
      SetDetailView(tabWithControl);

      if(newSelection.Count > 0)
      {
        GamutViewerForm.gamutLab3D.CenterSelectionButton.Enabled = true;
      }
      else
      {
        GamutViewerForm.gamutLab3D.CenterSelectionButton.Enabled = false;
      }
    }

    /// <summary>
    /// Fills the detail pane from the grid's first selected row, or the focused row if none is
    /// selected. Samples with a result get a ResultDetailView loaded with that result; others get a
    /// SampleDetailView for their real slot and sample row. Multiple or zero selected points show
    /// the information label instead.
    /// </summary>
    void SetDetailView(TabWithControl tabWithControl)
    {
      Gamut gamut = collection[tabWithControl];
      if(gamut.SelectedPoints.Count == 1)
      {
        GamutViewerForm.labelControlIinformation.Visible = false;
        int dataRow;
        if(tabWithControl.Control.gridViewStandards.GetSelectedRows().Length == 0)
        {
          // No selected and no focused row means there is no row to show, so the method logs and
          // leaves the pane as it is.
          if(tabWithControl.Control.gridViewStandards.FocusedRowHandle < 0)
          {
            GamutViewerForm.labelControlIinformation.Text = "There was an error with selection";
            log.Info("There was an error with selection. ");
            GamutViewerForm.labelControlIinformation.Visible = false;
            return;
          }
          dataRow = tabWithControl.Control.gridViewStandards.FocusedRowHandle;
        }
        else
        {
          dataRow = tabWithControl.Control.gridViewStandards.GetSelectedRows()[0];
        }
        int dataSourceRow = tabWithControl.Control.gridViewStandards.GetDataSourceRowIndex(dataRow);
        
        SampleSelection sample = collection[tabWithControl].SampleSelection[dataSourceRow];
        GamutViewerForm.detailViewControl = null;
        if (sample.HasResult)
        {
          GamutViewerForm.detailViewControl = new ResultDetailView();
        }
        else
        {
          GamutViewerForm.detailViewControl = new SampleDetailView(sample.GetRealSlot(gamut.CurrentSlot));
        }
        GamutViewerForm.scrollableControlDetailsView.Controls.Clear();

        if (GamutViewerForm.detailViewControl != null)
        {
          GamutViewerForm.detailViewControl.ColibriNode = null;
          SampleBO sampleBO = Selratia.BusinessLayer.Samples.GetSample(sample.Oid);
          if (sample.HasResult)
          {
            ResultDetailView view = (ResultDetailView) GamutViewerForm.detailViewControl;
            ResultDS resultDs = new ResultDS();
            new ResultDO().GetResult(resultDs, sample.ResultOid);
            view.ResultDS = resultDs;
          }
          else
          {
            GamutViewerForm.detailViewControl.DataRow = sampleBO.Sample[0];
          }
          // The view is added to the pane only if Init reports success; otherwise the pane stays
          // empty.
          if (GamutViewerForm.detailViewControl.Init())
          {
            GamutViewerForm.scrollableControlDetailsView.Controls.Add(GamutViewerForm.detailViewControl);
            GamutViewerForm.detailViewControl.ShowDetacher = false;
            GamutViewerForm.detailViewControl.Dock = DockStyle.Fill;
          }
          return;
        }
      }
      else if (gamut.SelectedPoints.Count > 1)
        {
          GamutViewerForm.labelControlIinformation.Text = literals.GetLiteral("MULTIPLE_SAMPLES_SELECTED");
          GamutViewerForm.scrollableControlDetailsView.Controls.Clear();
          GamutViewerForm.labelControlIinformation.Visible = true;
        }
      else if(gamut.SelectedPoints.Count == 0)
      {
        GamutViewerForm.scrollableControlDetailsView.Controls.Clear();
        GamutViewerForm.labelControlIinformation.Text = literals.GetLiteral("GAMUTVIEWER_NO_SELECTION");
        GamutViewerForm.labelControlIinformation.Visible = true;
      }
      // Reached only for multiple or zero selected points, because every single-selection path
      // returns before this line.
      GamutViewerForm.scrollableControlDetailsView.Controls.Add(GamutViewerForm.labelControlIinformation);
    }

    /// <summary>
    /// True when any of the sample's slots fits the current slot; CurrentSlot must not be null.
    /// </summary>
    bool IsSelectionInCurrentSlot(TabWithControl tabWithControl, int indexInDataSource)
    {
      Gamut gamut = collection[tabWithControl];
      foreach(SlotRepresentation slotRepresentation in gamut.SampleSelection[indexInDataSource].Slots)
      {
        if(gamut.CurrentSlot.DoesFitInOtherSlot(slotRepresentation))
        {
          return true;
        }
      }
      return false;
    }

    public Color GetForegroundColor(TabWithControl tabWithControl, int rowHandle)
    {
      // Handles outside the sample count, such as negative special rows, draw black; rows outside
      // the current slot draw light grey.
      if(rowHandle < 0 || rowHandle >= collection[tabWithControl].SampleSelection.Count)
      {
        return System.Drawing.Color.Black;
      }
      int indexInDataSource = tabWithControl.Control.gridViewStandards.GetDataSourceRowIndex(rowHandle);
      if(collection[tabWithControl].SampleSelection[indexInDataSource].InCurrentSlot)
      {
        return System.Drawing.Color.Black;
      }
      return System.Drawing.Color.LightGray;
    }

    /// <summary>
    /// Engine callback for a picked point: the gamut is found by comparing the picked cloud by
    /// reference with each gamut's two lists, and the first match wins. A multi-angle index is
    /// reduced to its sample ordinal. For example, with n = 3, index 7 gives 7 − 1 = 6, and 6 / 3 =
    /// 2, the third fitting sample.
    /// </summary>
    void SelectionChanged(IObservableList<VertexV3F> cloud, int index, VertexV3F point)
    {
      foreach(TabWithControl pair in collection.Keys)
      {
        if(collection[pair].VertexCollectionPoints == cloud)
        {
          SelectTheRightRow(pair, index);
          SetDetailView(pair);
          GamutViewerForm.gamutLab3D.CenterSelectionButton.Enabled = true;
          return;
        }
        if(collection[pair].VertexCollectionMultiAnglePoints == cloud)
        {
          int numAngels = collection[pair].CurrentSlot.Angles.Count;
          int restDivAngels = index%numAngels;
          index = index - restDivAngels;
          SelectTheRightRow(pair, index / numAngels);
          SetDetailView(pair);
          GamutViewerForm.gamutLab3D.CenterSelectionButton.Enabled = true;
          return;
        }
      }
    }

    /// <summary>
    /// Makes the picked point the only selected one, then walks the samples counting only those
    /// that fit the current slot to find the data-source index of the index-th fitting sample. For
    /// example, fits [F,T,T] with index 1 gives data-source index 2. The tab is then brought to the
    /// front.
    /// </summary>
    void SelectTheRightRow(TabWithControl tabWithControl, int index)
    {
      collection[tabWithControl].SelectedPoints.Clear();
      collection[tabWithControl].SelectedPoints.Add(index);
      int i = 0;
      int iDataSource = 0;
      foreach(SampleSelection sampleSelection in collection[tabWithControl].SampleSelection)
      {
        bool fitsInSlot = false;
        foreach(SlotRepresentation slot in sampleSelection.Slots)
        {
          if(collection[tabWithControl].CurrentSlot.DoesFitInOtherSlot(slot))
          {
            fitsInSlot = true;
          }
        }
        if(fitsInSlot)
        {
          if(i == index)
          {
            HighlightSelection(tabWithControl, iDataSource);
          }
          i++;
        }
        iDataSource++;
      }
      
      GamutViewerForm.xtraTabControl1.SelectedTabPage = tabWithControl.Tab;
      tabWithControl.Control.unselect.Enabled = true;
    }

    /// <summary>
    /// Searches row handles linearly for the one mapping to the data-source index; if none matches,
    /// rowFocus stays −1 and that value is passed to the grid.
    /// </summary>
    public void HighlightSelection(TabWithControl tabWithControl, int index)
    {
      int rowFocus = -1;
      for (int rowHandle = 0; rowHandle < collection[tabWithControl].SampleSelection.Count; rowHandle++)
      {
        if (tabWithControl.Control.gridViewStandards.GetDataSourceRowIndex(rowHandle) == index)
        {
          rowFocus = rowHandle;
          break;
        }
      }
      SetSelectionEnableTrueOnlyFor(tabWithControl);
      tabWithControl.Control.gridViewStandards.ClearSelection();
      tabWithControl.Control.gridViewStandards.SelectRow(rowFocus);
      tabWithControl.Control.gridViewStandards.FocusedRowHandle = rowFocus;                
    }

    public void Delete(TabWithControl tabWithControl)
    {
      // The gamut is disposed before its entry is removed, while it can still be looked up.
      collection[tabWithControl].Dispose();
      collection.Remove(tabWithControl);
    }

    public void ToSetShowColorTravel(TabWithControl tabWithControl, bool showColorTravel)
    {
      // While colour travel is on, the angle, hull and true-colour controls are disabled.
      tabWithControl.Control.labelControlAngle.Enabled = !showColorTravel;
      tabWithControl.Control.comboBoxAngle.Enabled = !showColorTravel;
      tabWithControl.Control.checkEditShowHull.Enabled = !showColorTravel;
      tabWithControl.Control.checkEditUseTrueColorHull.Enabled = !showColorTravel;
      tabWithControl.Control.checkEditUseTrueColorPoints.Enabled = !showColorTravel;

      collection[tabWithControl].ShowColorTravel = showColorTravel;
    }

    /// <summary>
    /// Clears the selection in every gamut and refreshes this tab's detail pane, then disables
    /// unselect and grid focus on every tab.
    /// </summary>
    public void ToRemoveSelection(TabWithControl tabWithControl)
    {
      foreach (TabWithControl tabWithCont in collection.Keys)
      {
        collection[tabWithCont].RemoveSelection();
        SetDetailView(tabWithControl);
      }
      SetSelectionEnableForAll(false);
      GamutViewerForm.gamutLab3D.CenterSelectionButton.Enabled = false;
    }
    
    void SetSelectionEnableForAll(bool value)
    {
      foreach(TabWithControl pair in collection.Keys)
      {
        pair.Control.unselect.Enabled = value;
        pair.Control.SetGridFocusEnabled(value);
      }
    }

    void SetSelectionEnableTrueOnlyFor(TabWithControl tabWithControl)
    {
      foreach(TabWithControl pair in collection.Keys)
      {
        pair.Control.unselect.Enabled = true;
        if(tabWithControl == pair)
        {
          pair.Control.SetGridFocusEnabled(true);
        }
        else
        {
          pair.Control.SetGridFocusEnabled(false);
        }
      }
    }

    public void ToCopyScreenshotToClipboard()
    {
      Bitmap bitmap = Engine.GetScreenshot();
      if(bitmap == null)
      {
        return;
      }
      // The second argument true keeps the bitmap on the clipboard after the application exits.
      Clipboard.SetDataObject(bitmap, true);
    }

    public void ToSaveScreenshotToFile()
    {
      Bitmap bitmap = Engine.GetScreenshot();
      if(bitmap == null)
      {
        return;
      }
      SaveFileDialog saveFileScreenshot = new SaveFileDialog();
      // FilterIndex is 1-based and follows the order in this filter string, so the default 4
      // selects PNG, and the switch below uses the same numbering.
      saveFileScreenshot.Filter = "JPeg Image|*.jpg|Bitmap Image|*.bmp|Gif Image|*.gif|PNG Image|*.png";
      saveFileScreenshot.Title = "Save Screenshot";
      saveFileScreenshot.FilterIndex = 4;
      saveFileScreenshot.RestoreDirectory = true;
      if(saveFileScreenshot.ShowDialog() == DialogResult.OK)
      {
        System.IO.Stream fileStream = saveFileScreenshot.OpenFile();

        switch(saveFileScreenshot.FilterIndex)
        {
          case 1:
            bitmap.Save(fileStream, ImageFormat.Jpeg);
            break;
          case 2:
            bitmap.Save(fileStream, ImageFormat.Bmp);
            break;
          case 3:
            bitmap.Save(fileStream, ImageFormat.Gif);
            break;
          case 4:
            bitmap.Save(fileStream, ImageFormat.Png);
            break;
        }

        fileStream.Close();
      }
    }

    public void ToSetUseTrueColorHull(TabWithControl tabWithControl, bool useTrueColor)
    {
      collection[tabWithControl].TrueColorHull = useTrueColor;
    }

    public void ToSetUseTrueColorPoints(TabWithControl tabWithControl, bool useTrueColor)
    {
      collection[tabWithControl].TrueColorPoints = useTrueColor;
    }

    /// <summary>
    /// Calls CalculateCost on every sample in the gamut. The progress maximum comes from
    /// NumSampleWithResults, which ToStandardSelection computes.
    /// </summary>
    public void ToCalculateCost(TabWithControl tabWithControl)
    {
      Gamut gamut = collection[tabWithControl];

      ProgressBar progres = new ProgressBar();
      progres.progressBarControl.Properties.Step = 1;
      progres.progressBarControl.Properties.PercentView = true;
      progres.progressBarControl.Properties.Maximum = 1;
      progres.progressBarControl.Properties.Maximum = gamut.NumSampleWithResults;
      progres.labelControl.Text = progres.labelControl.Text = literals.GetLiteral("CALCULATING_COST");
      progres.Show();
      progres.progressBarControl.Update();
      progres.labelControl.Update();

      foreach (SampleSelection sampleSelection in gamut.SampleSelection)
      {
        sampleSelection.CalculateCost();
        progres.progressBarControl.PerformStep();
        progres.progressBarControl.Update();
      }
      progres.Close();
      tabWithControl.Control.gridViewStandards.RefreshData();
    }

    /// <summary>
    /// Emptying the samples leads UpdateSlots to clear the current slot and UpdateCollection to
    /// empty both point lists. The selection is then removed in all gamuts.
    /// </summary>
    public void ToClearCollection(TabWithControl tabWithControl)
    {
      Gamut gamut = collection[tabWithControl];
      gamut.SampleSelection.Clear();
      UpdateSlots(tabWithControl);
      UpdateCollection(gamut);
      tabWithControl.Control.clearButton.Enabled = false;
      ToRemoveSelection(tabWithControl);
    }

    public void Dispose()
    {
      // Rendering is blocked before the gamuts are disposed, so the engine does not draw them
      // while they are being torn down.
      Engine.BlockRendering();
      foreach(Gamut gamut in collection.Values)
      {
        gamut.Dispose();
      }
    }
  }
}
