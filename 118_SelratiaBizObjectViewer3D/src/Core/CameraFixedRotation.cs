/*
 * Orbit camera that keeps theta and phi within ±limits and distance within [minDist, maxDist]. It
 * puts Position on a sphere around the origin and looks at the origin with Y up. Every angle or
 * Distance write goes through SetProperty and then UpdateMatrix, which rebuilds Position, the
 * rotation, VMat and VpMat in that order because each uses the one before.
 */
using OpenTK.Mathematics;
using System;
using Selratia.Biz.ObjectViewer3D.Tools;

namespace Selratia.Biz.ObjectViewer3D.Core
{
    public sealed class CameraFixedRotation : Camera
    {
        float maxPhi;
        float maxTheta;
        float minDist;
        float maxDist;

        /// <summary>
        /// Changing a limit at once pulls the current angle back inside the new range and rebuilds
        /// the matrices.
        /// </summary>
        public float MaxPhi
        {
            get { return maxPhi; }
            set
            {
                maxPhi = value;

                phi = SetProperty(phi, -maxPhi, maxPhi);

                UpdateMatrix();
            }
        }

        public float MaxTheta
        {
            get { return maxTheta; }
            set
            {
                maxTheta = value;

                theta = SetProperty(theta, -maxTheta, maxTheta);

                UpdateMatrix();
            }
        }

        public float MinDist
        {
            get { return minDist; }
            set
            {
                minDist = value;

                Distance = SetProperty(maxDist, minDist, maxDist);
            }
        }

        /// <summary>
        /// This writes the field rather than Distance, so the matrices are not rebuilt until the
        /// next angle, distance or projection change.
        /// </summary>
        public float MaxDist
        {
            get { return maxDist; }
            set
            {
                maxDist = value;

                distance = SetProperty(distance, minDist, maxDist);
            }
        }

        public override float Theta
        {
            get { return theta; }
            set
            {
                theta = SetProperty(value, -maxTheta, maxTheta);

                UpdateMatrix();
            }
        }

        public override float Phi
        {
            get { return phi; }
            set
            {
                phi = SetProperty(value, -maxPhi, maxPhi);

                UpdateMatrix();
            }
        }

        public override float Distance
        {
            get { return distance; }
            set
            {
                distance = SetProperty(value, minDist, maxDist);

                UpdateMatrix();
            }
        }

        /// <summary>
        /// distance is written directly, bypassing the limits, so it starts at 0.8 until a Distance
        /// or MaxDist write brings it into range.
        /// </summary>
        public CameraFixedRotation()
        {
            distance = 0.8f;

            minDist = 5.05f;
            maxDist = 12.0f;
            maxPhi = 1.55f;
            maxTheta = 1.55f;

            UpdateFieldOfView();
            UpdateMatrix();
        }

        /// <summary>
        /// Spherical to Cartesian: theta is the elevation and phi the azimuth from +Z toward +X.
        /// Distance 10 with theta 0 and phi 0 gives (0, 0, 10).
        /// </summary>
        void CalculatePosition()
        {
            Position.Z = (float)(distance * Math.Cos(theta) * Math.Cos(phi));
            Position.X = (float)(distance * Math.Cos(theta) * Math.Sin(phi));
            Position.Y = (float)(distance * Math.Sin(theta));
        }

        protected override void UpdateMatrix()
        {
            CalculatePosition();
            // InvRotMat holds the Y-by-(-phi) then X-by-theta rotation itself. VMat below comes
            // from LookAt, not from this matrix.
            InvRotMat = Matrix4.CreateRotationY(-phi) * Matrix4.CreateRotationX(theta);

            VMat = Matrix4.LookAt(Position, Vector3.Zero, Vector3.UnitY);

            // Row-vector order: the view is applied first, then the projection.
            VpMat = VMat * ProjectionMatrix;
        }

        private static float SetProperty(float value, float min, float max)
        {
            return MathFunctions.Clamp(value, min, max);
        }
    }
}
