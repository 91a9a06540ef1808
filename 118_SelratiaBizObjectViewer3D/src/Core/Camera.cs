/*
 * Base for orbiting viewpoints. It keeps a projection built from a fixed vertical field of view,
 * the aspect ratio and the near and far planes, and leaves VMat, VpMat and InvRotMat to the
 * derived UpdateMatrix. Any change to ViewRatio, NearZ or FarZ rebuilds the projection and then
 * the view matrices, so VpMat stays in step. Turn moves the angles and can drag a PointLight along
 * at fixed offsets. The projection helpers map a point through VpMat to normalized device
 * coordinates and then to window coordinates.
 */
using OpenTK.Mathematics;
using Selratia.Biz.ObjectViewer3D.Objects;

namespace Selratia.Biz.ObjectViewer3D.Core
{
    public abstract class Camera
    {
        protected Matrix4 ProjectionMatrix;

        protected float viewRatio;
        protected float nearZ;
        float farZ;

        const float LightThetaOffset = 0.4f;
        const float LightPhiOffset = 0.4f;

        public Matrix4 ProjectionMat
        {
            get { return ProjectionMatrix; }
        }

        protected float theta;
        protected float phi;

        float RotationSpeed { get; }

        protected float distance;

        /// <summary>
        /// This runs UpdateFieldOfView, and so the derived UpdateMatrix, before any derived
        /// constructor body, so derived constructors repeat both calls after setting their own
        /// fields.
        /// </summary>
        protected Camera()
        {
            Position = new Vector3(0.0f, 0.0f, 0.0f);
            phi = 0.0f;
            theta = 0.0f;
            RotationSpeed = 0.003f;
            viewRatio = 1.0f;
            nearZ = 3.0f;
            farZ = 25.0f;
            UpdateFieldOfView();
        }

        public float ViewRatio
        {
            get { return viewRatio; }
            set
            {
                viewRatio = value;
                UpdateFieldOfView();
            }
        }

        public float NearZ
        {
            get { return nearZ; }
            set
            {
                nearZ = value;
                UpdateFieldOfView();
            }
        }

        public float FarZ
        {
            get { return farZ; }
            set
            {
                farZ = value;
                UpdateFieldOfView();
            }
        }

        public Vector3 Position;

        public Matrix4 VMat;
        public Matrix4 VpMat;
        public Matrix4 InvRotMat;
        public float ZoomSpeed = 0.005f;

        public abstract float Theta { get; set; }

        public abstract float Phi { get; set; }

        public abstract float Distance { get; set; }

        /// <summary>
        /// OpenTK rejects nearZ ≤ 0, farZ ≤ 0 or nearZ ≥ farZ with an exception, so when moving
        /// both planes, set them in an order that keeps near below far at every step.
        /// </summary>
        protected void UpdateFieldOfView()
        {
            // Create Projection Matrix (parametria perspektywy)
            ProjectionMatrix = Matrix4.CreatePerspectiveFieldOfView(0.7853982f,
                viewRatio, nearZ, farZ);

            UpdateMatrix(); // we have to recalculate matrices because of this
        }

        protected abstract void UpdateMatrix();

        /// <summary>
        /// dx lowers Phi and dy raises Theta by 0.003 per unit, so dx = 100 turns Phi by -0.3; the
        /// derived setters may then limit the result. The light is placed 0.4 ahead of the camera
        /// on both angles, and its own setters apply the light's limits.
        /// </summary>
        public void Turn(float dx, float dy, PointLight? dependentLight = null)
        {
            Phi = Phi - dx * RotationSpeed;
            Theta = Theta + dy * RotationSpeed;

            UpdateMatrix();

            if (dependentLight == null)
                return;

            dependentLight.Theta = Theta + LightThetaOffset;
            dependentLight.Phi = Phi + LightPhiOffset;
        }

        /// <summary>
        /// The point is multiplied as a row vector, following OpenTK's convention, and then divided
        /// by W, so W must be nonzero; a point normally comes in with W = 1.
        /// </summary>
        public Vector3 CalculateNormalizedDeviceCoordinates(Vector4 coord)
        {
            Vector4 coordPost = coord * VpMat;
            return new Vector3(coordPost.X / coordPost.W, coordPost.Y / coordPost.W, coordPost.Z / coordPost.W);
        }

        /// <summary>
        /// Maps NDC in [-1,1] to pixels and depth. With viewport (0,0,800,600), X = 0.5 gives
        /// 400*0.5 + 400 = 600. With depth range (0,1), Z = -1 gives 0.
        /// </summary>
        public Vector3 CalculateWindowSpace(Vector4 coord, ViewPort viewPort, DepthRange depthRange)
        {
            Vector3 windowSpace = CalculateNormalizedDeviceCoordinates(coord);

            return new Vector3
            {
                X = (viewPort.W / 2f) * windowSpace.X + (viewPort.X + viewPort.W / 2f),
                Y = (viewPort.H / 2f) * windowSpace.Y + (viewPort.Y + viewPort.H / 2f),
                Z = (depthRange.F - depthRange.N) / 2 * windowSpace.Z + (depthRange.F + depthRange.N) / 2
            };
        }
    }
}
