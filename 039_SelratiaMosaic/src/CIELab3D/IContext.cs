/*
 * Extends the background color setting with the 3D view options: projection, axis, wireframe and
 * mesh toggles, LCh and delta modes, free rotation, selection display, the Lab and LCh planes with
 * their mesh densities, sphere rendering, line widths and lighting choices.
 */
using Selratia.Mosaic.Base;
using System.Drawing;

namespace Selratia.Mosaic.CIELab3D
{
    public interface IContext : IPublicSettings
    {
        bool UseOrtho { get; set; }

        bool ShowAxis { get; set; }
        bool ShowWireframe { get; set; }
        bool ShowMesh { get; set; }
        bool UseLCh { get; set; }
        bool UseDeltaMode { get; set; }
        bool UseFreeRotation { get; set; }
        float MeshLineWidth { get; set; }
        bool ShowSelectionPointer { get; set; }
        bool ShowSelection { get; set; }

        bool ShowPlaneAb { get; set; }
        bool ShowPlaneLa { get; set; }
        bool ShowPlaneLb { get; set; }
        int LabMeshVertical { get; set; }
        int LabMeshHorizontal { get; set; }

        bool ShowPlaneCh { get; set; }
        bool ShowPlaneCylinder { get; set; }
        int LchMeshVertical { get; set; }
        int LchMeshHorizontal { get; set; }
        int LchMeshInner { get; set; }

        /// <summary>
        /// One TrueColor flag per plane, matching the ColorPlane properties below for Ab, La, Lb,
        /// Ch and Cylinder.
        /// </summary>
        bool TrueColorPlaneAb { get; set; }
        bool TrueColorPlaneLa { get; set; }
        bool TrueColorPlaneLb { get; set; }
        bool TrueColorPlaneCh { get; set; }
        bool TrueColorPlaneCylinder { get; set; }

        Color ColorPlaneAb { get; set; }
        Color ColorPlaneLa { get; set; }
        Color ColorPlaneLb { get; set; }
        Color ColorPlaneCh { get; set; }
        Color ColorPlaneCylinder { get; set; }

        bool UseSpheres { get; set; }
        float SphereSize { get; set; }
        int SphereIteration { get; set; }
        float LineWidth { get; set; }
        bool UseBlinnPhong { get; set; }
        bool LightMovesWithObserver { get; set; }
    }
}
