/*
 * Builds a material editor around a live 3D preview sphere, where each group of DevExpress
 * controls edits one material layer: transparency, noise, BRDF with metallic flakes, bump map and
 * environment map. Control changes are packed into positional object arrays by the Send* methods
 * and pushed into the shared material, which the sphere renders. Loading a file or a built-in
 * preset replaces that material and copies its values back into the controls through SetMaterial,
 * with the loading flag set so the change handlers do not push half-filled values back. A measured
 * spectrum chosen from a measurement collection is applied to the material's BRDF, or kept until
 * the preview is ready. Nearly every method first checks the ObjectViewer3D permission on the
 * current principal and does nothing without it.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using DevExpress.XtraEditors;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Thr = System.Threading;

using Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector;
using Selratia.UI.ObjectViewer3D.Controls.EnvironmentMapSelector;
using Selratia.UI.ObjectViewer3D.Tools;

using Selratia.Auth.Infrastructure.Extensions;

using OB = Selratia.Biz.Interfaces;

using OV3M = Selratia.Biz.ObjectViewer3D.Material;

using OV3C = Selratia.Biz.ObjectViewer3D.Core;

namespace Selratia.UI.ObjectViewer3D.Controls
{
    /// <summary>
    /// User control whose controls are created only when the ObjectViewer3D permission is granted
    /// at construction; without it the designer controls, dialogs and sphere stay unassigned.
    /// </summary>
    public class StandardMaterialDefControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Resolved through the service locator on every access; yields null when no object factory
        /// is registered. Only the constructor guards against that null.
        /// </summary>
        private IUserState userState => ServiceLocator.ObjectFactory?.Create<IUserState>();

        #region Private members

        /// <summary>
        /// Stays false until Initialize runs or a load or preset succeeds; while false, the first
        /// check-button change calls Initialize so all control values reach the material once.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// The material being edited and rendered; load and preset replace this reference, so any
        /// holder of the old instance, such as the sphere, must be repointed.
        /// </summary>
        private OV3M.Material material = new OV3M.Material();
        /// <summary>
        /// Set while a file or preset is copied into the controls, so edit handlers return early
        /// instead of writing partly updated values into the material.
        /// </summary>
        private bool loading = false;
        /// <summary>
        /// The selector dialogs live as long as the control, so their SelectedMap survives between
        /// openings and is what SendBumpMap and SendEnvironment read.
        /// </summary>
        private readonly BumpMapSelectorForm bumpMapSelector;
        private readonly EnvironmentMapSelectorForm environmentMapSelector;
        /// <summary>
        /// Last over-white spectrum accepted by SetSpectrum; its YData is reapplied to every
        /// material created by load or preset.
        /// </summary>
        private OB.ISpectrumLegacy currentOverWhiteSpectrum;
        /// <summary>
        /// Collection given to SetMeasurementCollection; the measurement combo's indices refer to
        /// its compatible "d/8" subset.
        /// </summary>
        private OB.ISpectrumMeasCollection measurements;
        /// <summary>
        /// Preview object built around the initial material; its Material property is reassigned
        /// whenever the material is replaced.
        /// </summary>
        private readonly Biz.ObjectViewer3D.Objects.Object3D sphere;
        /// <summary>
        /// Display names of the presets; BApplyPreset_Click turns the selected name into an
        /// embedded resource name, so each entry needs a matching resource.
        /// </summary>
        private readonly List<string> presets = new List<string>();

        #endregion

        #region Construction

        public StandardMaterialDefControl()
        {
            // The null check here keeps construction from throwing when no user state can be
            // resolved; in that case the whole setup below is skipped.
            if (userState != null
            && userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
                InitializeComponent();

                bumpMapSelector = new BumpMapSelectorForm();
                environmentMapSelector = new EnvironmentMapSelectorForm();

                // BRDF starts active on the material, in line with CBBRDF being checked by default
                // in the designer.
                material.ToggleBrdf(true);
                sphere = new Biz.ObjectViewer3D.Objects.PreviewSphere(material);

                // Fixed-rotation camera whose viewing distance starts at 8 and is limited to 5.05
                // to 12, so the user can zoom only within that band around the sphere.
                var cam = new OV3C.CameraFixedRotation()
                {
                    NearZ = 3.0f,
                    FarZ = 25.0f,
                    MinDist = 5.05f,
                    MaxDist = 12.0f,
                    MaxPhi = 1.55f,
                    MaxTheta = 1.55f,
                    Distance = 8.0f
                };
                // The camera has to be on the engine before the sphere is added, so the preview
                // renders with this camera setup from the start.
                preview.Engine.Camera = cam;
                preview.AddObject(sphere);

                presets.Add("Neutral");
                presets.Add("Glass");
                presets.Add("Metal - Matt");
                presets.Add("Metal - Shiny");
                presets.Add("Metal - Fine metallic");
                presets.Add("Metal - Medium metallic");
                presets.Add("Metal - Coarse metallic");
                presets.Add("Paint - Fine structure");
                presets.Add("Paint - Medium structure");
                presets.Add("Paint - Coarse structure");
                presets.Add("Plastic - Opaque - Gloss");
                presets.Add("Plastic - Opaque - Matt");
                presets.Add("Plastic - Transparent");
                presets.Add("Plastic - Semi Opaque - Gloss");
                presets.Add("Plastic - Semi Opaque - Matt");
                presets.Add("Wood");

                // Selecting index 0 only shows "Neutral" in the combo; nothing is applied until
                // BApplyPreset is clicked, because no selection-change handler is wired for
                // CBPresets.
                CBPresets.Properties.Items.AddRange(presets);
                CBPresets.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Pushes the current value of every control group into the material, then marks the
        /// control initialized. Unlike the constructor it dereferences userState without a null
        /// check.
        /// </summary>
        public void Initialize()
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            // The icon is set at run time and replaces the caption image loaded from resources.
            WarningGroup.CaptionImage = SystemIcons.Warning.ToBitmap();
            SendTransparency();
            SendNoise();
            SendEnvironment();
            SendBumpMap();
            // SendBrdf runs last and also calls SendMetallicFlakes, so the flake parameters are
            // derived from the BRDF spin edits already in place.
            SendBrdf();
            initialized = true;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Copies a material's values into the controls; callers set loading first, so spin-edit
        /// handlers return early, while check-button handlers still enable or disable the sibling
        /// controls to match the loaded flags.
        /// </summary>
        private void SetMaterial(OV3M.Material mat)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            CBTransparency.Checked = mat.Transparency.Active;
            CBBRDF.Checked = mat.BrdfBase.Active;
            CBBumpMap.Checked = mat.BumpMap.Active;
            CBEnvironment.Checked = mat.EnvironmentMap.Active;
            CBNoise.Checked = mat.Noise.Active;
            SBShowGlitter.Checked = mat.MetallicFlakes.Active;

            // Storing the maps in the selectors means the next SendBumpMap or SendEnvironment
            // sends the loaded maps, not an earlier choice.
            bumpMapSelector.SelectedMap = mat.BumpMap.Map;
            environmentMapSelector.SelectedMap = mat.EnvironmentMap.Map;

            SENoiseFrequency.Value = (decimal)mat.Noise.Frequency;
            SENoiseAmplitude.Value = (decimal)mat.Noise.Amplitude;
            SENoisePersistence.Value = (decimal)mat.Noise.Persistance;
            SENoiseOctaves.Value = (decimal)mat.Noise.Octaves;

            SETransparencyAlpha.Value = (decimal)mat.Transparency.Alpha;
            SETransparencyRefractiveIndex.Value = (decimal)mat.Transparency.IndexOfRefraction;
            SBBeerLambert.Checked = mat.Transparency.BeerLambert;
            SETransparencyScatter.Value = (decimal)mat.Transparency.Scatter;

            SEEnvironmentAmount.Value = (decimal)mat.EnvironmentMap.Amount;
            // Blur is shown at one tenth of the stored value and SendEnvironment multiplies it
            // back, e.g. stored 5.0 shows as 0.5 and is sent again as 5.0.
            SEEnvironmentBlur.Value = (decimal)mat.EnvironmentMap.Blur / 10M;
            SBEnvironmentLinear.Checked = mat.EnvironmentMap.Linear;

            try  // pretty ugly, but I needed a fast implementation without updates to everything (material interface needs update to control the new BRDF 
            {
                // If BrdfBase is not a DurikovicBRDF2, the first cast throws, all four controls
                // keep their previous values, and the exception is logged at debug level only; the
                // bump map lines after the block still run.
                SBClearCoat.Checked = ((OV3M.BRDF.DurikovicBRDF2)mat.BrdfBase).ClearCoat;
                SEBRDFAmount.Value = (decimal)((OV3M.BRDF.DurikovicBRDF2)mat.BrdfBase).RatioMetal;
                SEBRDFDistribution.Value = (decimal)((OV3M.BRDF.DurikovicBRDF2)mat.BrdfBase).AngularDistMetal;
                SEBRDFReflectance.Value = (decimal)((OV3M.BRDF.DurikovicBRDF2)mat.BrdfBase).ReflectanceMetallicFlakeAtNormalAngle;
            }
            catch (Exception e)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(e);
            }

            SEBumpMapAmount.Value = (decimal)mat.BumpMap.BumpSize;
            SEBumpMapScale.Value = (decimal)mat.BumpMap.Scale;
            SBBumpMapInvert.Checked = mat.BumpMap.Invert;
            }
        }
        #endregion

        #region Load / Save Methods

        /// <summary>
        /// Returns the chosen path, null when the dialog is cancelled or the name is empty, and an
        /// empty string when the permission is missing.
        /// </summary>
        private string GetLoadFile()
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            OpenFileDialog dlg = new OpenFileDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string filename = dlg.FileName;
                if (filename != "") return filename;
            }

            return null;
            }

            return "";
        }

        /// <summary>
        /// Same result rules as GetLoadFile, for the save dialog.
        /// </summary>
        private string GetSaveFile()
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            SaveFileDialog dlg = new SaveFileDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string filename = dlg.FileName;
                if (filename != "") return filename;
            }

            return null;
            }

            return "";
        }
        #endregion

        #region EventHandlers

        private void BSave_Click(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            // The material is serialized before the dialog opens, so the saved data reflects the
            // material as it was when the button was clicked.
            string data = material.ToDataSet().GetCompressedData();
            string filename = GetSaveFile();
            if (filename != null && data != null)
            {
                // StreamWriter on a path creates or overwrites the file; the success message shows
                // only after the writer is closed.
                using (TextWriter writer = new StreamWriter(filename))
                {
                    writer.Write(data);
                }

                MessageBox.Show("Save Successful");
            }
            }
        }

        /// <summary>
        /// Reads a compressed material file, builds a new material bound to the preview engine and
        /// swaps it in. Any failure, including a cancelled dialog (GetLoadFile returns null, which
        /// StreamReader rejects), ends at the "loading not successful" message.
        /// </summary>
        private void BLoad_Click(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            // Set before the swap so the control updates made by SetMaterial do not call back into
            // the Send methods.
            loading = true;

            try
            {
                string data;
                using (TextReader reader = new StreamReader(GetLoadFile()))
                {
                    data = reader.ReadToEnd();
                }

                var mat = OV3M.Material.FromDataSet(Biz.ObjectViewer3D.Data.MaterialParameterDS.FromData(data), preview.Engine as OV3C.IEngineForObject);
                // A newly read material does not carry the measured spectrum already chosen, so it
                // is applied here before the material is shown.
                if (currentOverWhiteSpectrum != null)
                {
                    mat.SetBrdfSpectrum(currentOverWhiteSpectrum.YData);
                }

                material = mat;
                // The sphere must be given the new instance; otherwise it would keep rendering the
                // replaced material.
                sphere.Material = material;
                SetMaterial(mat);

                initialized = true;

                MessageBox.Show("Loading Successful");
                // Returning skips the failure message; the finally block still clears loading.
                return;
            }
            catch (Exception ex)
            {
                // Errors go to the console only, then the generic failure message below is shown.
                Console.WriteLine("ERROR: " + ex.Message);
            }
            finally
            {
                loading = false;
            }

            MessageBox.Show("loading not successful");
            }
        }
        #endregion

        #region SendUpdates
        /// <summary>
        /// Transparency's active flag is taken from the material, not from CBTransparency, because
        /// the check button is applied separately through ToggleTransparency. The array is
        /// positional, so entry order matters.
        /// </summary>
        private void SendTransparency()
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                object[] param = new object[5] {
                     material.Transparency.Active,
                     (double)SETransparencyAlpha.Value,
                     (double)SETransparencyRefractiveIndex.Value,
                     SBBeerLambert.Checked,
                     (double)SETransparencyScatter.Value
                };
                material.SetTransparency(param);
            }
            catch (Exception e)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(e);
            }
            }
        }


        /// <summary>
        /// Depth is always sent as 1.0. After the BRDF is set, the metallic flakes are recomputed
        /// from the same spin edits.
        /// </summary>
        private void SendBrdf()
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                object[] param = new object[6] {
                    material.BrdfBase.Active,
                    (double)SEBRDFAmount.Value,
                    (double)SEBRDFDistribution.Value,
                    1.0d, // depth
                    (double)SEBRDFReflectance.Value,
                    SBClearCoat.Checked
                };
                material.SetBrdf(param);
                SendMetallicFlakes();
            }
            catch (Exception e)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(e);
            }
            }
        }

        /// <summary>
        /// Unlike transparency and noise, the bump map's active flag is read from its check button,
        /// and the map comes from the selector dialog.
        /// </summary>
        private void SendBumpMap()
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                object[] param = new object[5] {
                    CBBumpMap.Checked,
                    bumpMapSelector.SelectedMap,
                    (double)SEBumpMapAmount.Value,
                    (double)SEBumpMapScale.Value,
                    SBBumpMapInvert.Checked
                };
                material.SetBumpMap(param);
            }
            catch (Exception e)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(e);
            }
            }
        }

        /// <summary>
        /// Blur is multiplied by 10 to undo the scaling shown in SetMaterial; e.g. a spin value of
        /// 0.3 is sent as 3.0.
        /// </summary>
        private void SendEnvironment()
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                object[] param = new object[5] {
                    CBEnvironment.Checked,
                    environmentMapSelector.SelectedMap,
                    (double)SEEnvironmentAmount.Value,
                    (double)(SEEnvironmentBlur.Value * 10M),
                    SBEnvironmentLinear.Checked
                 };
                material.SetEnvironmentMap(param);
            }
            catch (Exception e)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(e);
            }
            }
        }

        /// <summary>
        /// Octaves is an integer spin edit (1 to 16) but goes in as a double like the other
        /// entries.
        /// </summary>
        private void SendNoise()
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                object[] param = new object[5] {
                    material.Noise.Active,
                    (double)SENoiseFrequency.Value,
                    (double)SENoiseAmplitude.Value,
                    (double)SENoisePersistence.Value,
                    (double)SENoiseOctaves.Value
                 };
                material.SetNoise(param);
            }
            catch (Exception e)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(e);
            }
            }
        }

        /// <summary>
        /// Flake values are derived from the BRDF spin edits: with reflectance 0.5 and amount 0.4,
        /// the second entry is 0.5 × 0.4 × 10000 = 2000 and the last is 0.4 × 3 = 1.2; distribution
        /// passes unchanged.
        /// </summary>
        private void SendMetallicFlakes()
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                object[] param = new object[4]
                {
                    material.MetallicFlakes.Active,
                    (double)(SEBRDFReflectance.Value*SEBRDFAmount.Value)*10000.0D,
                    (double)SEBRDFDistribution.Value,
                    (double)SEBRDFAmount.Value*3.0D
                };
                material.SetMetallicFlakes(param);
            }
            catch(Exception e)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(e);
            }
            }
        }

        /// <summary>
        /// Enables or disables every other control in the check button's parent to match its state;
        /// sibling group controls keep their own state but have their children toggled. For CBBRDF
        /// this reaches the children of groupControl2, groupControl1 and GMeasurements, including
        /// CBMeasurements.
        /// </summary>
        private void CheckButton_CheckedChanged(CheckButton checkButton)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                // Lazy first-time initialization; skipped during loading because the load path
                // sets initialized itself.
                if (!initialized && !loading)
                    Initialize();
                bool active = checkButton.Checked;
                foreach (var component in checkButton.Parent.Controls)
                {
                    if (!component.Equals(checkButton))
                    {
                        var groupControl = component as GroupControl;
                        if (groupControl != null)
                            ToggleChildrenOfGroupControl(groupControl, active);
                        else
                            ((Control)component).Enabled = active;
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(e);
            }
            }
        }

        private void ToggleChildrenOfGroupControl(GroupControl groupControl, bool active)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            foreach(var component in groupControl.Controls)
            {
                ((Control)component).Enabled = active;
            }
            }
        }

        /// <summary>
        /// The enabling of siblings happens even while loading, so the UI follows loaded flags;
        /// only the material toggle is skipped then.
        /// </summary>
        private void CBTransparency_CheckedChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                var checkButton = sender as CheckButton;
                CheckButton_CheckedChanged(checkButton);
                if (loading)
                    return;
                material.ToggleTransparency(checkButton.Checked);
            }
            catch (Exception ex)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(ex);
            }
            }
        }

        private void CBNoise_CheckedChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                var checkButton = sender as CheckButton;
                CheckButton_CheckedChanged(checkButton);
                if (loading)
                    return;
                material.ToggleNoise(checkButton.Checked);
            }
            catch (Exception ex)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(ex);
            }
            }
        }

        private void CBBRDF_CheckedChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                var checkButton = sender as CheckButton;
                CheckButton_CheckedChanged(checkButton);
                if (loading)
                    return;
                material.ToggleBrdf(checkButton.Checked);
                // Flakes are shown only when both the BRDF and the glitter option are on, e.g.
                // turning the BRDF off also hides flakes even if SBShowGlitter stays checked.
                material.ToggleMetallicFlakes(checkButton.Checked && SBShowGlitter.Checked);
            }
            catch (Exception ex)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(ex);
            }
            }
        }

        private void CBBumpMap_CheckedChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                var sb = sender as CheckButton;
                CheckButton_CheckedChanged(sb);
                if (loading)
                    return;

                material.ToggleBumpMap(sb.Checked);
            }
            catch (Exception ex)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(ex);
            }
            }
        }

        private void CBEnvironment_CheckedChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            try
            {
                var sb = sender as CheckButton;
                CheckButton_CheckedChanged(sb);
                if (loading)
                    return;
                material.ToggleEnvironmentMap(sb.Checked);
            }
            catch (Exception ex)
            {
                LogManager.GetLogger(typeof(StandardMaterialDefControl)).Debug(ex);
            }
            }
        }

        private void SETransparencyAlpha_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendTransparency();
            }
        }

        private void SETransparencyRefractiveIndex_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendTransparency();
            }
        }

        private void SENoiseFrequency_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendNoise();
            }
        }

        private void SENoiseAmplitude_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendNoise();
            }
        }

        private void SENoisePersistence_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendNoise();
            }
        }

        private void SENoiseOctaves_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendNoise();
            }
        }

        private void SEBRDFAmount_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendBrdf();
            }
        }

        private void SEBRDFDistribution_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendBrdf();
            }
        }

        /// <summary>
        /// Wired to SBClearCoat's EditValueChanged. It has no permission check of its own, but
        /// SendBrdf makes one.
        /// </summary>
        private void SEBRDFDepth_EditValueChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            SendBrdf();
        }

        /// <summary>
        /// Besides SEBRDFReflectance, the designer wires the EditValueChanged events of
        /// SBBeerLambert, SBShowGlitter, SBBumpMapInvert and SBEnvironmentLinear here, so toggling
        /// any of them also resends the BRDF parameters.
        /// </summary>
        private void SEBRDFReflectance_EditValueChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            SendBrdf();
        }

        private void SEBumpMapAmount_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendBumpMap();
            }
        }

        private void SEEnvironmentAmount_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendEnvironment();
            }
        }

        /// <summary>
        /// Parameters are sent only when the dialog closes with OK; a cancelled dialog leaves the
        /// material unchanged.
        /// </summary>
        private void BSelectBumpMap_Click(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            bumpMapSelector.ShowDialog();
            if (bumpMapSelector.DialogResult == DialogResult.OK)
                SendBumpMap();
            }
        }

        private void BSelectEnvironment_Click(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            environmentMapSelector.ShowDialog();
            if (environmentMapSelector.DialogResult == DialogResult.OK)
                SendEnvironment();
            }
        }

        /// <summary>
        /// Toggles flakes from the glitter box alone; the combined rule with the BRDF flag is
        /// applied only in CBBRDF_CheckedChanged.
        /// </summary>
        private void SBShowGlitter_CheckedChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            material.ToggleMetallicFlakes(SBShowGlitter.Checked);
            }
        }
        #endregion

        #region Some glitter

        /// <summary>
        /// Wired to SBClearCoat's CheckedChanged, so changing clear coat resends the BRDF.
        /// </summary>
        private void spinEdit1_CheckedChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendBrdf();
            }
        }

        private void SBBeerLambert_CheckedChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;

            // With Beer-Lambert on, the alpha spin edit is relabelled "Extinction" and accepts up
            // to 10; otherwise it is "Alpha" with a maximum of 1. During loading this relabelling
            // is skipped.
            if (SBBeerLambert.Checked)
            {
                LBLTransparencyAlpha.Text = "Extinction";
                SETransparencyAlpha.Properties.MaxValue = 10;
            }
            else
            {
                LBLTransparencyAlpha.Text = "Alpha";
                SETransparencyAlpha.Properties.MaxValue = 1;
            }
            SendTransparency();
            }
        }

        #endregion

        /// <summary>
        /// Loads the selected preset from embedded resources and swaps it in as the current
        /// material, following the same steps as BLoad_Click.
        /// </summary>
        private void BApplyPreset_Click(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            loading = true;
            try
            {
                string preset = (string)CBPresets.SelectedItem;
                // The resource name is built from the display name, e.g. "Metal - Shiny" becomes
                // "Presets.Metal - Shiny.txt".
                using (TextReader reader = new StreamReader(OV3C.EngineCoreHelper.GetResource("Presets." + preset + ".txt")))
                {
                    var mat = OV3M.Material.FromDataSet(Biz.ObjectViewer3D.Data.MaterialParameterDS.FromData(reader.ReadToEnd()), preview.Engine as OV3C.IEngineForObject);
                    if (currentOverWhiteSpectrum != null)
                    {
                        mat.SetBrdfSpectrum(currentOverWhiteSpectrum.YData);
                    }
                    material = mat;
                    sphere.Material = material;
                    SetMaterial(mat);
                    // Cleared here and again in finally; the finally block is what covers the
                    // failure path.
                    loading = false;
                    initialized = true;
                }
                return;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR: " + ex.Message);
            }
            finally
            {
                loading = false;
            }

            MessageBox.Show("loading not successful");
            }
        }

        private void SEEnvironmentBlur_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendEnvironment();
            }
        }

        /// <summary>
        /// Recomputes the compatible "d/8" list on each change, so the index is only meaningful
        /// while measurements is the collection the combo was filled from. A null collection or an
        /// out-of-range index does nothing.
        /// </summary>
        private void CBMeasurements_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            int index = CBMeasurements.SelectedIndex;
            var compatible = measurements?.GetCompatibleSpectrumMeas(Selratia.BusinessObject.SlotImpl.CreateSlotForGeometry("d/8"));

            if (compatible != null && index >= 0 && compatible.Count > index)
            {
                var meas = compatible[index];
                OB.ISpectrumLegacy overWhite = meas.DefaultOverWhiteSpectrum;
                OB.ISpectrumLegacy overBlack = meas.DefaultOverBlackSpectrum;
                SetSpectrum(overWhite, overBlack);
            }
            }
        }

        private void SEBumpMapScale_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendBumpMap();
            }
        }

        private void SETransparencyScatter_EditValueChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendTransparency();
            }
        }

        private void SBEnvironmentLinear_CheckedChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendEnvironment();
            }
        }

        private void SBBumpMapInvert_CheckedChanged(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (loading)
                return;
            SendBumpMap();
            }
        }

        /// <summary>
        /// Applies the stored spectrum once the preview is loaded; does nothing when no spectrum
        /// has been stored yet or the preview is still loading.
        /// </summary>
        public void SetCurrentSpectrum()
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (currentOverWhiteSpectrum == null)
                return;
            if (!preview.IsLoaded())
                return;
            material.SetBrdfSpectrum(currentOverWhiteSpectrum.YData);
            }
        }

        /// <summary>
        /// Fills the measurement combo with the collection's compatible "d/8" measurements, each
        /// labelled by creation date and conditions, and applies the first one's spectrum. A null
        /// collection throws at the compatibility query.
        /// </summary>
        public void SetMeasurementCollection(OB.ISpectrumMeasCollection measurementCollection)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            measurements = measurementCollection;

            // The combo is null when the constructor skipped InitializeComponent; the collection
            // is still stored in that case.
            if(CBMeasurements == null)
                return;

            CBMeasurements.Properties.Items.Clear();
            List<string> items = new List<string>();
            OB.ISlot slot = Selratia.BusinessObject.SlotImpl.CreateSlotForGeometry("d/8");
            var compatible = measurementCollection.GetCompatibleSpectrumMeas(slot);

            if (compatible.Count > 0)
            {
                foreach (OB.ISpectrumMeas meas in compatible)
                {
                    items.Add(meas.CreationDate.ToString() + " - " + meas.SpectrumConditions);
                }

                CBMeasurements.Properties.Items.AddRange(items);
                // If setting the index raises SelectedIndexChanged, that handler already applies
                // this spectrum, and the explicit SetSpectrum call below then returns at its
                // equality check.
                CBMeasurements.SelectedIndex = 0;
                var selected = compatible[0];
                OB.ISpectrumLegacy overWhite = selected.DefaultOverWhiteSpectrum;
                OB.ISpectrumLegacy overBlack = selected.DefaultOverBlackSpectrum;
                SetSpectrum(overWhite, overBlack);
            }
            }
        }

        /// <summary>
        /// Records the over-white spectrum and applies its YData to the BRDF; a null spectrum or
        /// one equal to the current one is ignored.
        /// </summary>
        public void SetSpectrum(OB.ISpectrumLegacy overWhite, OB.ISpectrumLegacy overBlack)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            if (overWhite == null)
                return;
            if (currentOverWhiteSpectrum != null && equalSpectrum(currentOverWhiteSpectrum, overWhite))

                return;
            // Stored before the loaded check, so a spectrum received before OpenGL is ready can be
            // applied later by SetCurrentSpectrum.
            currentOverWhiteSpectrum = overWhite;
            if (!preview.IsLoaded())
                return;
            material.SetBrdfSpectrum(overWhite.YData);
            }
        }

        /// <summary>
        /// Compares YData element by element with a tolerance of 1e-7: 0.5 and 0.50000005 are
        /// equal, arrays of different length never are. Returns false without the permission.
        /// </summary>
        private bool equalSpectrum(OB.ISpectrumLegacy spec1, OB.ISpectrumLegacy spec2)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
            var spec1data = spec1.YData;
            var spec2data = spec2.YData;
            if (spec1data.Length != spec2data.Length)
                return false;
            int i;
            for (i = 0; i < spec1data.Length; i++)
            {
                if (Math.Abs(spec1data[i] - spec2data[i]) > 0.0000001)
                    return false;
            }

            return true;
            }
            return false;
        }

        private void StandardMaterialDefControl_Paint(object sender, PaintEventArgs e)
        {
            // Skipped when the process is named devenv, so the version check does not run inside
            // the Visual Studio designer.
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D)
            && System.Diagnostics.Process.GetCurrentProcess().ProcessName != "devenv")
            {
                // Shows the warning when the preview reports an OpenGL major version below 3 and
                // hides it again once the version is 3 or higher; the visibility checks keep
                // repeated paints from doing the work again.
                if (preview.Version.Major < 3 && !WarningGroup.Visible)
                {
                    WarningGroup.Visible = true;
                    var version = Selratia.Biz.ObjectViewer3D.Tools.OpenGLCommunicator.GetOpenGLVersion();
                    // The queried version is appended as major.minor to the label text loaded from
                    // resources.
                    GLVersionLabel.Text += version[0].ToString() + "." + version[1].ToString();
                }
                else if (preview.Version.Major >= 3 && WarningGroup.Visible) 
                {
                    WarningGroup.Visible = false;
                }
            }
        }

        /// <summary>
        /// Runs Waiter.WaitForOpenGLInitialize on a separate thread so the UI thread is not
        /// blocked. As a background thread, it does not keep the process alive on exit.
        /// </summary>
        private void StandardMaterialDefControl_Load(object sender, EventArgs e)
        {
            if (userState.Principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
                var waiter = new Waiter()
                {
                    StandardMaterialDefControl = this,
                    ObjectViewer3DControl = preview
                };
                var checkThread = new Thr.Thread(waiter.WaitForOpenGLInitialize);
                checkThread.IsBackground = true;
                checkThread.Start();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardMaterialDefControl));
            this.GTransparency = new DevExpress.XtraEditors.GroupControl();
            this.SETransparencyScatter = new DevExpress.XtraEditors.SpinEdit();
            this.SETransparencyRefractiveIndex = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.SETransparencyAlpha = new DevExpress.XtraEditors.SpinEdit();
            this.LBLTransparencyRefractiveIndex = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.CBTransparency = new DevExpress.XtraEditors.CheckButton();
            this.LBLTransparencyAlpha = new DevExpress.XtraEditors.LabelControl();
            this.SBBeerLambert = new DevExpress.XtraEditors.CheckEdit();
            this.GNoise = new DevExpress.XtraEditors.GroupControl();
            this.SENoiseOctaves = new DevExpress.XtraEditors.SpinEdit();
            this.SENoiseAmplitude = new DevExpress.XtraEditors.SpinEdit();
            this.SENoisePersistence = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.SENoiseFrequency = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.CBNoise = new DevExpress.XtraEditors.CheckButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.GBRDF = new DevExpress.XtraEditors.GroupControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.SEBRDFAmount = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.SEBRDFReflectance = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.SEBRDFDistribution = new DevExpress.XtraEditors.SpinEdit();
            this.SBShowGlitter = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.SBClearCoat = new DevExpress.XtraEditors.CheckEdit();
            this.CBBRDF = new DevExpress.XtraEditors.CheckButton();
            this.GMeasurements = new DevExpress.XtraEditors.GroupControl();
            this.CBMeasurements = new DevExpress.XtraEditors.ComboBoxEdit();
            this.GBumpMap = new DevExpress.XtraEditors.GroupControl();
            this.BSelectBumpMap = new DevExpress.XtraEditors.SimpleButton();
            this.SEBumpMapScale = new DevExpress.XtraEditors.SpinEdit();
            this.SEBumpMapAmount = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.CBBumpMap = new DevExpress.XtraEditors.CheckButton();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.SBBumpMapInvert = new DevExpress.XtraEditors.CheckEdit();
            this.GEnvironment = new DevExpress.XtraEditors.GroupControl();
            this.BSelectEnvironment = new DevExpress.XtraEditors.SimpleButton();
            this.SEEnvironmentBlur = new DevExpress.XtraEditors.SpinEdit();
            this.SEEnvironmentAmount = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.CBEnvironment = new DevExpress.XtraEditors.CheckButton();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.SBEnvironmentLinear = new DevExpress.XtraEditors.CheckEdit();
            this.GAdmin = new DevExpress.XtraEditors.GroupControl();
            this.BLoad = new DevExpress.XtraEditors.SimpleButton();
            this.BSave = new DevExpress.XtraEditors.SimpleButton();
            this.errorLabel = new DevExpress.XtraEditors.LabelControl();
            this.GPresets = new DevExpress.XtraEditors.GroupControl();
            this.CBPresets = new DevExpress.XtraEditors.ComboBoxEdit();
            this.BApplyPreset = new DevExpress.XtraEditors.SimpleButton();
            this.WarningGroup = new DevExpress.XtraEditors.GroupControl();
            this.GLVersionLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this.preview = new ObjectViewer3DControl();
            ((System.ComponentModel.ISupportInitialize)(this.GTransparency)).BeginInit();
            this.GTransparency.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SETransparencyScatter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SETransparencyRefractiveIndex.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SETransparencyAlpha.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBBeerLambert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GNoise)).BeginInit();
            this.GNoise.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SENoiseOctaves.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENoiseAmplitude.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENoisePersistence.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENoiseFrequency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GBRDF)).BeginInit();
            this.GBRDF.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SEBRDFAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SEBRDFReflectance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SEBRDFDistribution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBShowGlitter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SBClearCoat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GMeasurements)).BeginInit();
            this.GMeasurements.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CBMeasurements.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GBumpMap)).BeginInit();
            this.GBumpMap.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SEBumpMapScale.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SEBumpMapAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBBumpMapInvert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GEnvironment)).BeginInit();
            this.GEnvironment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SEEnvironmentBlur.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SEEnvironmentAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBEnvironmentLinear.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GAdmin)).BeginInit();
            this.GAdmin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GPresets)).BeginInit();
            this.GPresets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CBPresets.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarningGroup)).BeginInit();
            this.WarningGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // GTransparency
            // 
            this.GTransparency.Controls.Add(this.SETransparencyScatter);
            this.GTransparency.Controls.Add(this.SETransparencyRefractiveIndex);
            this.GTransparency.Controls.Add(this.labelControl15);
            this.GTransparency.Controls.Add(this.SETransparencyAlpha);
            this.GTransparency.Controls.Add(this.LBLTransparencyRefractiveIndex);
            this.GTransparency.Controls.Add(this.labelControl5);
            this.GTransparency.Controls.Add(this.CBTransparency);
            this.GTransparency.Controls.Add(this.LBLTransparencyAlpha);
            this.GTransparency.Controls.Add(this.SBBeerLambert);
            resources.ApplyResources(this.GTransparency, "GTransparency");
            this.GTransparency.Name = "GTransparency";
            // 
            // SETransparencyScatter
            // 
            resources.ApplyResources(this.SETransparencyScatter, "SETransparencyScatter");
            this.SETransparencyScatter.Name = "SETransparencyScatter";
            this.SETransparencyScatter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SETransparencyScatter.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.SETransparencyScatter.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SETransparencyScatter.Properties.Mask.BeepOnError")));
            this.SETransparencyScatter.Properties.Mask.EditMask = resources.GetString("SETransparencyScatter.Properties.Mask.EditMask");
            this.SETransparencyScatter.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            65536});
            this.SETransparencyScatter.EditValueChanged += new System.EventHandler(this.SETransparencyScatter_EditValueChanged);
            // 
            // SETransparencyRefractiveIndex
            // 
            resources.ApplyResources(this.SETransparencyRefractiveIndex, "SETransparencyRefractiveIndex");
            this.SETransparencyRefractiveIndex.Name = "SETransparencyRefractiveIndex";
            this.SETransparencyRefractiveIndex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SETransparencyRefractiveIndex.Properties.Increment = new decimal(new int[] {
            25,
            0,
            0,
            196608});
            this.SETransparencyRefractiveIndex.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SETransparencyRefractiveIndex.Properties.Mask.BeepOnError")));
            this.SETransparencyRefractiveIndex.Properties.Mask.EditMask = resources.GetString("SETransparencyRefractiveIndex.Properties.Mask.EditMask");
            this.SETransparencyRefractiveIndex.Properties.MaxValue = new decimal(new int[] {
            15,
            0,
            0,
            65536});
            this.SETransparencyRefractiveIndex.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SETransparencyRefractiveIndex.EditValueChanged += new System.EventHandler(this.SETransparencyRefractiveIndex_EditValueChanged);
            // 
            // labelControl15
            // 
            resources.ApplyResources(this.labelControl15, "labelControl15");
            this.labelControl15.Name = "labelControl15";
            // 
            // SETransparencyAlpha
            // 
            resources.ApplyResources(this.SETransparencyAlpha, "SETransparencyAlpha");
            this.SETransparencyAlpha.Name = "SETransparencyAlpha";
            this.SETransparencyAlpha.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SETransparencyAlpha.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.SETransparencyAlpha.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SETransparencyAlpha.Properties.Mask.BeepOnError")));
            this.SETransparencyAlpha.Properties.Mask.EditMask = resources.GetString("SETransparencyAlpha.Properties.Mask.EditMask");
            this.SETransparencyAlpha.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SETransparencyAlpha.EditValueChanged += new System.EventHandler(this.SETransparencyAlpha_EditValueChanged);
            // 
            // LBLTransparencyRefractiveIndex
            // 
            resources.ApplyResources(this.LBLTransparencyRefractiveIndex, "LBLTransparencyRefractiveIndex");
            this.LBLTransparencyRefractiveIndex.Name = "LBLTransparencyRefractiveIndex";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // CBTransparency
            // 
            resources.ApplyResources(this.CBTransparency, "CBTransparency");
            this.CBTransparency.Name = "CBTransparency";
            this.CBTransparency.CheckedChanged += new System.EventHandler(this.CBTransparency_CheckedChanged);
            // 
            // LBLTransparencyAlpha
            // 
            resources.ApplyResources(this.LBLTransparencyAlpha, "LBLTransparencyAlpha");
            this.LBLTransparencyAlpha.Name = "LBLTransparencyAlpha";
            // 
            // SBBeerLambert
            // 
            resources.ApplyResources(this.SBBeerLambert, "SBBeerLambert");
            this.SBBeerLambert.Name = "SBBeerLambert";
            this.SBBeerLambert.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.SBBeerLambert.Properties.Caption = resources.GetString("SBBeerLambert.Properties.Caption");
            this.SBBeerLambert.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.SBBeerLambert.CheckedChanged += new System.EventHandler(this.SBBeerLambert_CheckedChanged);
            this.SBBeerLambert.EditValueChanged += new System.EventHandler(this.SEBRDFReflectance_EditValueChanged);
            // 
            // GNoise
            // 
            this.GNoise.Controls.Add(this.SENoiseOctaves);
            this.GNoise.Controls.Add(this.SENoiseAmplitude);
            this.GNoise.Controls.Add(this.SENoisePersistence);
            this.GNoise.Controls.Add(this.labelControl4);
            this.GNoise.Controls.Add(this.SENoiseFrequency);
            this.GNoise.Controls.Add(this.labelControl1);
            this.GNoise.Controls.Add(this.labelControl3);
            this.GNoise.Controls.Add(this.CBNoise);
            this.GNoise.Controls.Add(this.labelControl2);
            resources.ApplyResources(this.GNoise, "GNoise");
            this.GNoise.Name = "GNoise";
            // 
            // SENoiseOctaves
            // 
            resources.ApplyResources(this.SENoiseOctaves, "SENoiseOctaves");
            this.SENoiseOctaves.Name = "SENoiseOctaves";
            this.SENoiseOctaves.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SENoiseOctaves.Properties.IsFloatValue = false;
            this.SENoiseOctaves.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SENoiseOctaves.Properties.Mask.BeepOnError")));
            this.SENoiseOctaves.Properties.Mask.EditMask = resources.GetString("SENoiseOctaves.Properties.Mask.EditMask");
            this.SENoiseOctaves.Properties.MaxValue = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.SENoiseOctaves.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SENoiseOctaves.EditValueChanged += new System.EventHandler(this.SENoiseOctaves_EditValueChanged);
            // 
            // SENoiseAmplitude
            // 
            resources.ApplyResources(this.SENoiseAmplitude, "SENoiseAmplitude");
            this.SENoiseAmplitude.Name = "SENoiseAmplitude";
            this.SENoiseAmplitude.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SENoiseAmplitude.Properties.Increment = new decimal(new int[] {
            2,
            0,
            0,
            131072});
            this.SENoiseAmplitude.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SENoiseAmplitude.Properties.Mask.BeepOnError")));
            this.SENoiseAmplitude.Properties.Mask.EditMask = resources.GetString("SENoiseAmplitude.Properties.Mask.EditMask");
            this.SENoiseAmplitude.Properties.MaxValue = new decimal(new int[] {
            4,
            0,
            0,
            65536});
            this.SENoiseAmplitude.EditValueChanged += new System.EventHandler(this.SENoiseAmplitude_EditValueChanged);
            // 
            // SENoisePersistence
            // 
            resources.ApplyResources(this.SENoisePersistence, "SENoisePersistence");
            this.SENoisePersistence.Name = "SENoisePersistence";
            this.SENoisePersistence.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SENoisePersistence.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.SENoisePersistence.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SENoisePersistence.Properties.Mask.BeepOnError")));
            this.SENoisePersistence.Properties.Mask.EditMask = resources.GetString("SENoisePersistence.Properties.Mask.EditMask");
            this.SENoisePersistence.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SENoisePersistence.EditValueChanged += new System.EventHandler(this.SENoisePersistence_EditValueChanged);
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // SENoiseFrequency
            // 
            resources.ApplyResources(this.SENoiseFrequency, "SENoiseFrequency");
            this.SENoiseFrequency.Name = "SENoiseFrequency";
            this.SENoiseFrequency.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SENoiseFrequency.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.SENoiseFrequency.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SENoiseFrequency.Properties.Mask.BeepOnError")));
            this.SENoiseFrequency.Properties.Mask.EditMask = resources.GetString("SENoiseFrequency.Properties.Mask.EditMask");
            this.SENoiseFrequency.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SENoiseFrequency.EditValueChanged += new System.EventHandler(this.SENoiseFrequency_EditValueChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // CBNoise
            // 
            resources.ApplyResources(this.CBNoise, "CBNoise");
            this.CBNoise.Name = "CBNoise";
            this.CBNoise.CheckedChanged += new System.EventHandler(this.CBNoise_CheckedChanged);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // GBRDF
            // 
            this.GBRDF.Controls.Add(this.groupControl2);
            this.GBRDF.Controls.Add(this.groupControl1);
            this.GBRDF.Controls.Add(this.CBBRDF);
            this.GBRDF.Controls.Add(this.GMeasurements);
            resources.ApplyResources(this.GBRDF, "GBRDF");
            this.GBRDF.Name = "GBRDF";
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.SEBRDFAmount);
            this.groupControl2.Controls.Add(this.labelControl10);
            this.groupControl2.Controls.Add(this.SEBRDFReflectance);
            this.groupControl2.Controls.Add(this.labelControl11);
            this.groupControl2.Controls.Add(this.labelControl8);
            this.groupControl2.Controls.Add(this.labelControl12);
            this.groupControl2.Controls.Add(this.SEBRDFDistribution);
            this.groupControl2.Controls.Add(this.SBShowGlitter);
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.Name = "groupControl2";
            // 
            // SEBRDFAmount
            // 
            resources.ApplyResources(this.SEBRDFAmount, "SEBRDFAmount");
            this.SEBRDFAmount.Name = "SEBRDFAmount";
            this.SEBRDFAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SEBRDFAmount.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.SEBRDFAmount.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SEBRDFAmount.Properties.Mask.BeepOnError")));
            this.SEBRDFAmount.Properties.Mask.EditMask = resources.GetString("SEBRDFAmount.Properties.Mask.EditMask");
            this.SEBRDFAmount.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SEBRDFAmount.EditValueChanged += new System.EventHandler(this.SEBRDFAmount_EditValueChanged);
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // SEBRDFReflectance
            // 
            resources.ApplyResources(this.SEBRDFReflectance, "SEBRDFReflectance");
            this.SEBRDFReflectance.Name = "SEBRDFReflectance";
            this.SEBRDFReflectance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SEBRDFReflectance.Properties.Increment = new decimal(new int[] {
            25,
            0,
            0,
            196608});
            this.SEBRDFReflectance.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SEBRDFReflectance.Properties.Mask.BeepOnError")));
            this.SEBRDFReflectance.Properties.Mask.EditMask = resources.GetString("SEBRDFReflectance.Properties.Mask.EditMask");
            this.SEBRDFReflectance.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SEBRDFReflectance.EditValueChanged += new System.EventHandler(this.SEBRDFReflectance_EditValueChanged);
            // 
            // labelControl11
            // 
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labelControl12
            // 
            resources.ApplyResources(this.labelControl12, "labelControl12");
            this.labelControl12.Name = "labelControl12";
            // 
            // SEBRDFDistribution
            // 
            resources.ApplyResources(this.SEBRDFDistribution, "SEBRDFDistribution");
            this.SEBRDFDistribution.Name = "SEBRDFDistribution";
            this.SEBRDFDistribution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SEBRDFDistribution.Properties.Increment = new decimal(new int[] {
            25,
            0,
            0,
            196608});
            this.SEBRDFDistribution.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SEBRDFDistribution.Properties.Mask.BeepOnError")));
            this.SEBRDFDistribution.Properties.Mask.EditMask = resources.GetString("SEBRDFDistribution.Properties.Mask.EditMask");
            this.SEBRDFDistribution.Properties.MaxValue = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.SEBRDFDistribution.EditValueChanged += new System.EventHandler(this.SEBRDFDistribution_EditValueChanged);
            // 
            // SBShowGlitter
            // 
            resources.ApplyResources(this.SBShowGlitter, "SBShowGlitter");
            this.SBShowGlitter.Name = "SBShowGlitter";
            this.SBShowGlitter.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.SBShowGlitter.Properties.Caption = resources.GetString("SBShowGlitter.Properties.Caption");
            this.SBShowGlitter.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.SBShowGlitter.CheckedChanged += new System.EventHandler(this.SBShowGlitter_CheckedChanged);
            this.SBShowGlitter.EditValueChanged += new System.EventHandler(this.SEBRDFReflectance_EditValueChanged);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.labelControl6);
            this.groupControl1.Controls.Add(this.SBClearCoat);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // SBClearCoat
            // 
            resources.ApplyResources(this.SBClearCoat, "SBClearCoat");
            this.SBClearCoat.Name = "SBClearCoat";
            this.SBClearCoat.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.SBClearCoat.Properties.Caption = resources.GetString("SBClearCoat.Properties.Caption");
            this.SBClearCoat.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.SBClearCoat.CheckedChanged += new System.EventHandler(this.spinEdit1_CheckedChanged);
            this.SBClearCoat.EditValueChanged += new System.EventHandler(this.SEBRDFDepth_EditValueChanged);
            // 
            // CBBRDF
            // 
            this.CBBRDF.Checked = true;
            resources.ApplyResources(this.CBBRDF, "CBBRDF");
            this.CBBRDF.Name = "CBBRDF";
            this.CBBRDF.CheckedChanged += new System.EventHandler(this.CBBRDF_CheckedChanged);
            // 
            // GMeasurements
            // 
            this.GMeasurements.Controls.Add(this.CBMeasurements);
            resources.ApplyResources(this.GMeasurements, "GMeasurements");
            this.GMeasurements.Name = "GMeasurements";
            // 
            // CBMeasurements
            // 
            resources.ApplyResources(this.CBMeasurements, "CBMeasurements");
            this.CBMeasurements.Name = "CBMeasurements";
            this.CBMeasurements.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CBMeasurements.Properties.Buttons"))))});
            this.CBMeasurements.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.CBMeasurements.SelectedIndexChanged += new System.EventHandler(this.CBMeasurements_SelectedIndexChanged);
            // 
            // GBumpMap
            // 
            this.GBumpMap.Controls.Add(this.BSelectBumpMap);
            this.GBumpMap.Controls.Add(this.SEBumpMapScale);
            this.GBumpMap.Controls.Add(this.SEBumpMapAmount);
            this.GBumpMap.Controls.Add(this.labelControl9);
            this.GBumpMap.Controls.Add(this.CBBumpMap);
            this.GBumpMap.Controls.Add(this.labelControl17);
            this.GBumpMap.Controls.Add(this.labelControl14);
            this.GBumpMap.Controls.Add(this.SBBumpMapInvert);
            resources.ApplyResources(this.GBumpMap, "GBumpMap");
            this.GBumpMap.Name = "GBumpMap";
            // 
            // BSelectBumpMap
            // 
            resources.ApplyResources(this.BSelectBumpMap, "BSelectBumpMap");
            this.BSelectBumpMap.Name = "BSelectBumpMap";
            this.BSelectBumpMap.Click += new System.EventHandler(this.BSelectBumpMap_Click);
            // 
            // SEBumpMapScale
            // 
            resources.ApplyResources(this.SEBumpMapScale, "SEBumpMapScale");
            this.SEBumpMapScale.Name = "SEBumpMapScale";
            this.SEBumpMapScale.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SEBumpMapScale.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.SEBumpMapScale.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SEBumpMapScale.Properties.Mask.BeepOnError")));
            this.SEBumpMapScale.Properties.Mask.EditMask = resources.GetString("SEBumpMapScale.Properties.Mask.EditMask");
            this.SEBumpMapScale.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.SEBumpMapScale.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.SEBumpMapScale.EditValueChanged += new System.EventHandler(this.SEBumpMapScale_EditValueChanged);
            // 
            // SEBumpMapAmount
            // 
            resources.ApplyResources(this.SEBumpMapAmount, "SEBumpMapAmount");
            this.SEBumpMapAmount.Name = "SEBumpMapAmount";
            this.SEBumpMapAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SEBumpMapAmount.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.SEBumpMapAmount.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SEBumpMapAmount.Properties.Mask.BeepOnError")));
            this.SEBumpMapAmount.Properties.Mask.EditMask = resources.GetString("SEBumpMapAmount.Properties.Mask.EditMask");
            this.SEBumpMapAmount.Properties.MaxValue = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.SEBumpMapAmount.EditValueChanged += new System.EventHandler(this.SEBumpMapAmount_EditValueChanged);
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // CBBumpMap
            // 
            resources.ApplyResources(this.CBBumpMap, "CBBumpMap");
            this.CBBumpMap.Name = "CBBumpMap";
            this.CBBumpMap.CheckedChanged += new System.EventHandler(this.CBBumpMap_CheckedChanged);
            // 
            // labelControl17
            // 
            resources.ApplyResources(this.labelControl17, "labelControl17");
            this.labelControl17.Name = "labelControl17";
            // 
            // labelControl14
            // 
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            // 
            // SBBumpMapInvert
            // 
            resources.ApplyResources(this.SBBumpMapInvert, "SBBumpMapInvert");
            this.SBBumpMapInvert.Name = "SBBumpMapInvert";
            this.SBBumpMapInvert.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.SBBumpMapInvert.Properties.Caption = resources.GetString("SBBumpMapInvert.Properties.Caption");
            this.SBBumpMapInvert.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.SBBumpMapInvert.CheckedChanged += new System.EventHandler(this.SBBumpMapInvert_CheckedChanged);
            this.SBBumpMapInvert.EditValueChanged += new System.EventHandler(this.SEBRDFReflectance_EditValueChanged);
            // 
            // GEnvironment
            // 
            this.GEnvironment.Controls.Add(this.BSelectEnvironment);
            this.GEnvironment.Controls.Add(this.SEEnvironmentBlur);
            this.GEnvironment.Controls.Add(this.SEEnvironmentAmount);
            this.GEnvironment.Controls.Add(this.labelControl7);
            this.GEnvironment.Controls.Add(this.CBEnvironment);
            this.GEnvironment.Controls.Add(this.labelControl16);
            this.GEnvironment.Controls.Add(this.labelControl13);
            this.GEnvironment.Controls.Add(this.SBEnvironmentLinear);
            resources.ApplyResources(this.GEnvironment, "GEnvironment");
            this.GEnvironment.Name = "GEnvironment";
            // 
            // BSelectEnvironment
            // 
            resources.ApplyResources(this.BSelectEnvironment, "BSelectEnvironment");
            this.BSelectEnvironment.Name = "BSelectEnvironment";
            this.BSelectEnvironment.Click += new System.EventHandler(this.BSelectEnvironment_Click);
            // 
            // SEEnvironmentBlur
            // 
            resources.ApplyResources(this.SEEnvironmentBlur, "SEEnvironmentBlur");
            this.SEEnvironmentBlur.Name = "SEEnvironmentBlur";
            this.SEEnvironmentBlur.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SEEnvironmentBlur.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.SEEnvironmentBlur.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SEEnvironmentBlur.Properties.Mask.BeepOnError")));
            this.SEEnvironmentBlur.Properties.Mask.EditMask = resources.GetString("SEEnvironmentBlur.Properties.Mask.EditMask");
            this.SEEnvironmentBlur.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SEEnvironmentBlur.EditValueChanged += new System.EventHandler(this.SEEnvironmentBlur_EditValueChanged);
            // 
            // SEEnvironmentAmount
            // 
            resources.ApplyResources(this.SEEnvironmentAmount, "SEEnvironmentAmount");
            this.SEEnvironmentAmount.Name = "SEEnvironmentAmount";
            this.SEEnvironmentAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SEEnvironmentAmount.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.SEEnvironmentAmount.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SEEnvironmentAmount.Properties.Mask.BeepOnError")));
            this.SEEnvironmentAmount.Properties.Mask.EditMask = resources.GetString("SEEnvironmentAmount.Properties.Mask.EditMask");
            this.SEEnvironmentAmount.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.SEEnvironmentAmount.EditValueChanged += new System.EventHandler(this.SEEnvironmentAmount_EditValueChanged);
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // CBEnvironment
            // 
            resources.ApplyResources(this.CBEnvironment, "CBEnvironment");
            this.CBEnvironment.Name = "CBEnvironment";
            this.CBEnvironment.CheckedChanged += new System.EventHandler(this.CBEnvironment_CheckedChanged);
            // 
            // labelControl16
            // 
            resources.ApplyResources(this.labelControl16, "labelControl16");
            this.labelControl16.Name = "labelControl16";
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // SBEnvironmentLinear
            // 
            resources.ApplyResources(this.SBEnvironmentLinear, "SBEnvironmentLinear");
            this.SBEnvironmentLinear.Name = "SBEnvironmentLinear";
            this.SBEnvironmentLinear.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.SBEnvironmentLinear.Properties.Caption = resources.GetString("SBEnvironmentLinear.Properties.Caption");
            this.SBEnvironmentLinear.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.SBEnvironmentLinear.CheckedChanged += new System.EventHandler(this.SBEnvironmentLinear_CheckedChanged);
            this.SBEnvironmentLinear.EditValueChanged += new System.EventHandler(this.SEBRDFReflectance_EditValueChanged);
            // 
            // GAdmin
            // 
            this.GAdmin.Controls.Add(this.BLoad);
            this.GAdmin.Controls.Add(this.BSave);
            resources.ApplyResources(this.GAdmin, "GAdmin");
            this.GAdmin.Name = "GAdmin";
            // 
            // BLoad
            // 
            resources.ApplyResources(this.BLoad, "BLoad");
            this.BLoad.Name = "BLoad";
            this.BLoad.Click += new System.EventHandler(this.BLoad_Click);
            // 
            // BSave
            // 
            resources.ApplyResources(this.BSave, "BSave");
            this.BSave.Name = "BSave";
            this.BSave.Click += new System.EventHandler(this.BSave_Click);
            // 
            // errorLabel
            // 
            this.errorLabel.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("errorLabel.Appearance.BackColor")));
            this.errorLabel.Appearance.BackColor2 = ((System.Drawing.Color)(resources.GetObject("errorLabel.Appearance.BackColor2")));
            this.errorLabel.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("errorLabel.Appearance.GradientMode")));
            this.errorLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.errorLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.errorLabel, "errorLabel");
            this.errorLabel.Name = "errorLabel";
            // 
            // GPresets
            // 
            this.GPresets.Controls.Add(this.CBPresets);
            this.GPresets.Controls.Add(this.BApplyPreset);
            resources.ApplyResources(this.GPresets, "GPresets");
            this.GPresets.Name = "GPresets";
            // 
            // CBPresets
            // 
            resources.ApplyResources(this.CBPresets, "CBPresets");
            this.CBPresets.Name = "CBPresets";
            this.CBPresets.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("CBPresets.Properties.Buttons"))))});
            this.CBPresets.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // BApplyPreset
            // 
            resources.ApplyResources(this.BApplyPreset, "BApplyPreset");
            this.BApplyPreset.Name = "BApplyPreset";
            this.BApplyPreset.Click += new System.EventHandler(this.BApplyPreset_Click);
            // 
            // WarningGroup
            // 
            this.WarningGroup.CaptionImage = ((System.Drawing.Image)(resources.GetObject("WarningGroup.CaptionImage")));
            this.WarningGroup.CaptionImageLocation = DevExpress.Utils.GroupElementLocation.BeforeText;
            this.WarningGroup.CaptionImagePadding = new System.Windows.Forms.Padding(-8, 0, 0, 0);
            this.WarningGroup.Controls.Add(this.GLVersionLabel);
            this.WarningGroup.Controls.Add(this.labelControl18);
            resources.ApplyResources(this.WarningGroup, "WarningGroup");
            this.WarningGroup.Name = "WarningGroup";
            // 
            // GLVersionLabel
            // 
            resources.ApplyResources(this.GLVersionLabel, "GLVersionLabel");
            this.GLVersionLabel.Name = "GLVersionLabel";
            // 
            // labelControl18
            // 
            resources.ApplyResources(this.labelControl18, "labelControl18");
            this.labelControl18.Name = "labelControl18";
            // 
            // preview
            // 
            resources.ApplyResources(this.preview, "preview");
            this.preview.Name = "preview";
            this.preview.ShowErrorInfo = true;
            // 
            // StandardMaterialDefControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.preview);
            this.Controls.Add(this.WarningGroup);
            this.Controls.Add(this.GPresets);
            this.Controls.Add(this.GBRDF);
            this.Controls.Add(this.GNoise);
            this.Controls.Add(this.GEnvironment);
            this.Controls.Add(this.GBumpMap);
            this.Controls.Add(this.GTransparency);
            this.Controls.Add(this.GAdmin);
            this.Controls.Add(this.errorLabel);
            this.Name = "StandardMaterialDefControl";
            this.Load += new System.EventHandler(this.StandardMaterialDefControl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.StandardMaterialDefControl_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.GTransparency)).EndInit();
            this.GTransparency.ResumeLayout(false);
            this.GTransparency.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SETransparencyScatter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SETransparencyRefractiveIndex.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SETransparencyAlpha.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBBeerLambert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GNoise)).EndInit();
            this.GNoise.ResumeLayout(false);
            this.GNoise.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SENoiseOctaves.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENoiseAmplitude.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENoisePersistence.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENoiseFrequency.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GBRDF)).EndInit();
            this.GBRDF.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SEBRDFAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SEBRDFReflectance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SEBRDFDistribution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBShowGlitter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SBClearCoat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GMeasurements)).EndInit();
            this.GMeasurements.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CBMeasurements.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GBumpMap)).EndInit();
            this.GBumpMap.ResumeLayout(false);
            this.GBumpMap.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SEBumpMapScale.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SEBumpMapAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBBumpMapInvert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GEnvironment)).EndInit();
            this.GEnvironment.ResumeLayout(false);
            this.GEnvironment.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SEEnvironmentBlur.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SEEnvironmentAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SBEnvironmentLinear.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GAdmin)).EndInit();
            this.GAdmin.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GPresets)).EndInit();
            this.GPresets.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CBPresets.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarningGroup)).EndInit();
            this.WarningGroup.ResumeLayout(false);
            this.WarningGroup.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl GTransparency;
        private DevExpress.XtraEditors.LabelControl LBLTransparencyAlpha;
        private DevExpress.XtraEditors.CheckButton CBTransparency;
        private DevExpress.XtraEditors.LabelControl LBLTransparencyRefractiveIndex;
        private DevExpress.XtraEditors.SpinEdit SETransparencyRefractiveIndex;
        private DevExpress.XtraEditors.SpinEdit SETransparencyAlpha;
        private DevExpress.XtraEditors.GroupControl GNoise;
        private DevExpress.XtraEditors.SpinEdit SENoiseOctaves;
        private DevExpress.XtraEditors.SpinEdit SENoiseAmplitude;
        private DevExpress.XtraEditors.SpinEdit SENoisePersistence;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SpinEdit SENoiseFrequency;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.CheckButton CBNoise;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.GroupControl GBRDF;
        private DevExpress.XtraEditors.SpinEdit SEBRDFReflectance;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.SpinEdit SEBRDFDistribution;
        private DevExpress.XtraEditors.SpinEdit SEBRDFAmount;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.CheckButton CBBRDF;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.GroupControl GBumpMap;
        private DevExpress.XtraEditors.SimpleButton BSelectBumpMap;
        private DevExpress.XtraEditors.SpinEdit SEBumpMapAmount;
        private DevExpress.XtraEditors.CheckButton CBBumpMap;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.GroupControl GEnvironment;
        private DevExpress.XtraEditors.SimpleButton BSelectEnvironment;
        private DevExpress.XtraEditors.SpinEdit SEEnvironmentAmount;
        private DevExpress.XtraEditors.CheckButton CBEnvironment;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.GroupControl GAdmin;
        private DevExpress.XtraEditors.SimpleButton BLoad;
        private DevExpress.XtraEditors.SimpleButton BSave;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.CheckEdit SBShowGlitter;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        /// <summary>
        /// Its CheckedChanged goes to spinEdit1_CheckedChanged and its EditValueChanged to
        /// SEBRDFDepth_EditValueChanged; both end in SendBrdf.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit SBClearCoat;
        private DevExpress.XtraEditors.LabelControl errorLabel;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.CheckEdit SBBeerLambert;
        private DevExpress.XtraEditors.GroupControl GPresets;
        private DevExpress.XtraEditors.ComboBoxEdit CBPresets;
        private DevExpress.XtraEditors.SimpleButton BApplyPreset;
        private DevExpress.XtraEditors.SpinEdit SEEnvironmentBlur;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.GroupControl GMeasurements;
        private DevExpress.XtraEditors.ComboBoxEdit CBMeasurements;
        /// <summary>
        /// The 3D view whose engine receives the camera and the preview sphere in the constructor,
        /// and whose IsLoaded and Version decide when spectra are applied and when the warning
        /// shows.
        /// </summary>
        private ObjectViewer3DControl preview;
        private DevExpress.XtraEditors.SpinEdit SEBumpMapScale;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.SpinEdit SETransparencyScatter;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.CheckEdit SBEnvironmentLinear;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.CheckEdit SBBumpMapInvert;
        private DevExpress.XtraEditors.GroupControl WarningGroup;
        private DevExpress.XtraEditors.LabelControl labelControl18;
        private DevExpress.XtraEditors.LabelControl GLVersionLabel;
    }
}
