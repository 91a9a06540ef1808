using System.Collections.Generic;
using System.Drawing;
using OpenTK.Mathematics;
using Selratia.Mosaic.Base;

namespace Selratia.Mosaic.CIELab3D
{
    /// <summary>
    /// The state one CIELab 3D engine shares with its renderers: the viewer settings (IContext),
    /// the view segment with its ticks, the transformation matrices the engine computes each pass,
    /// light, sphere material and buffer, and the selection. Matrices and structs are fields so
    /// that the renderers can pass them by ref and the engine can set their members.
    /// Changing a setting that needs more than a repaint tells the engine through OnContextChanged.
    /// </summary>
    public class ContextCieLab3D : IContext
    {
        private readonly Engine engine;

        public ContextCieLab3D(Engine engine)
        {
            this.engine = engine;
        }

        private void Changed(int action)
        {
            engine.OnContextChanged(this, new ContextChangeArg(action));
        }

        public OpenTK.GLControl.GLControl glControl;

        // View segment (Lab units) and grid ticks; the defaults are those SetViewSegment's and
        // SetGridTick's comments name, so the engine's first SetScale finds a valid segment.
        public float SpanL = 100, SpanA = 300, SpanB = 300;
        public float OriginL = 50, OriginA, OriginB;
        public float TickL = 10, TickA = 10, TickB = 10, TickC = 15, GradH = 36;
        public int QuadrantNumTickL, QuadrantNumTickA, QuadrantNumTickB, QuadrantNumTickC, GradNumTickH;
        public float LChRadiusSquare;

        public Matrix4 Scale = Matrix4.Identity;
        public Matrix4 TransLab2Eye = Matrix4.Identity, TransLab2EyeInv = Matrix4.Identity;
        public Matrix4 LabGridScale = Matrix4.Identity, LabGridScaleInv = Matrix4.Identity;
        public Matrix4 LchGridScale = Matrix4.Identity, LchGridScaleInv = Matrix4.Identity;
        public Matrix4 Mvp = Matrix4.Identity, MvpInv = Matrix4.Identity;
        public Matrix4 Rot = Matrix4.Identity, RotInv = Matrix4.Identity, RotY = Matrix4.Identity;
        public Matrix4 ColorMatrixInv = Matrix4.Identity;
        public Vector3 UndistortionVector = new Vector3(1, 1, 1);

        // Light comes from the default camera's side when it does not move with the observer.
        public Vector4 EyeDir;
        public Vector4 DefaultLightDirection = new Vector4(1, 1, 1, 0);
        public DirectionalLight Light;
        public MaterialProperties SphereMaterial;
        public SharedBuffer SphereBuffer = new SharedBuffer();

        /// <summary>
        /// Null means no selection.
        /// </summary>
        public List<SelectedPoint> Selections;
        public Color4 SelectionColor = new Color4(1f, 0f, 0f, 1f);
        public Color4 MeshColor = new Color4(.5f, .5f, .5f, .5f);

        public float TxtCaptionWidth, TxtCaptionHeight;
        public int TxtCaptionBmpWidth, TxtCaptionBmpHeight;

        #region IContext

        private Color backgroundColor = Color.White;
        public Color BackgroundColor
        {
            get => backgroundColor;
            set { backgroundColor = value; Changed(ContextChangeArg.ACTION.BACKGROUND_COLOR); }
        }

        private bool useFreeRotation;
        public bool UseFreeRotation
        {
            get => useFreeRotation;
            set { useFreeRotation = value; Changed(ContextChangeArg.ACTION.RESET_DEFAULT_VIEW); }
        }

        private int labMeshVertical = 5, labMeshHorizontal = 5, lchMeshVertical = 5, lchMeshHorizontal = 5, lchMeshInner = 5;
        public int LabMeshVertical { get => labMeshVertical; set { labMeshVertical = value; Changed(ContextChangeArg.ACTION.LAB_MESH); } }
        public int LabMeshHorizontal { get => labMeshHorizontal; set { labMeshHorizontal = value; Changed(ContextChangeArg.ACTION.LAB_MESH); } }
        public int LchMeshVertical { get => lchMeshVertical; set { lchMeshVertical = value; Changed(ContextChangeArg.ACTION.LAB_MESH); } }
        public int LchMeshHorizontal { get => lchMeshHorizontal; set { lchMeshHorizontal = value; Changed(ContextChangeArg.ACTION.LAB_MESH); } }
        public int LchMeshInner { get => lchMeshInner; set { lchMeshInner = value; Changed(ContextChangeArg.ACTION.LAB_MESH); } }

        private float sphereSize = 1f;
        private int sphereIteration = 2;
        public float SphereSize { get => sphereSize; set { sphereSize = value; Changed(ContextChangeArg.ACTION.SPHERE_BUFFER); } }
        public int SphereIteration { get => sphereIteration; set { sphereIteration = value; Changed(ContextChangeArg.ACTION.SPHERE_BUFFER); } }

        public bool UseOrtho { get; set; }
        public bool ShowAxis { get; set; } = true;
        public bool ShowWireframe { get; set; } = true;
        public bool ShowMesh { get; set; }
        public bool UseLCh { get; set; }
        public bool UseDeltaMode { get; set; }
        public float MeshLineWidth { get; set; } = 1f;
        public bool ShowSelectionPointer { get; set; } = true;
        public bool ShowSelection { get; set; } = true;

        public bool ShowPlaneAb { get; set; } = true;
        public bool ShowPlaneLa { get; set; }
        public bool ShowPlaneLb { get; set; }
        public bool ShowPlaneCh { get; set; } = true;
        public bool ShowPlaneCylinder { get; set; }

        public bool TrueColorPlaneAb { get; set; } = true;
        public bool TrueColorPlaneLa { get; set; } = true;
        public bool TrueColorPlaneLb { get; set; } = true;
        public bool TrueColorPlaneCh { get; set; } = true;
        public bool TrueColorPlaneCylinder { get; set; } = true;

        public Color ColorPlaneAb { get; set; } = Color.LightGray;
        public Color ColorPlaneLa { get; set; } = Color.LightGray;
        public Color ColorPlaneLb { get; set; } = Color.LightGray;
        public Color ColorPlaneCh { get; set; } = Color.LightGray;
        public Color ColorPlaneCylinder { get; set; } = Color.LightGray;

        public bool UseSpheres { get; set; }
        public float LineWidth { get; set; } = 1f;
        public bool UseBlinnPhong { get; set; }
        public bool LightMovesWithObserver { get; set; }

        #endregion
    }
}
