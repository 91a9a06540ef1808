/*
 * Light placed like an orbit camera. Its angles stay within ±maxTheta and ±maxPhi and its distance
 * within [minDist, maxDist]. Position sits on a sphere around the origin, and LookAt aims back at
 * the origin. Camera.Turn drives Theta and Phi with fixed offsets, so these limits apply to the
 * light apart from any camera limits.
 */
using OpenTK.Mathematics;
using Selratia.Biz.ObjectViewer3D.Tools;
using System;

namespace Selratia.Biz.ObjectViewer3D.Core
{
    public sealed class PointLight : Camera
    {
        float maxPhi;
        float maxTheta;
        float minDist;
        float maxDist;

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

        /// <summary>
        /// MinDist and MaxDist write distance directly, so Position and the matrices keep their old
        /// values until the next angle, Distance or projection update.
        /// </summary>
        public float MinDist
        {
            get { return minDist; }
            set
            {
                minDist = value;

                distance = SetProperty(maxDist, minDist, maxDist);
            }
        }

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
        /// Base construction already ran UpdateMatrix with zero distance, and these calls rebuild
        /// with the values above. The 0.8 distance bypasses the limits and stays below minDist
        /// until a Distance or MaxDist write.
        /// </summary>
        public PointLight()
        {
            distance = 0.8f;

            minDist = 5.05f;
            maxDist = 12.0f;
            maxPhi = 1.55f;
            maxTheta = 1.55f;

            UpdateFieldOfView();
            UpdateMatrix();
        }

        void CalculatePosition()
        {
            Position.Z = (float)(distance * Math.Cos(theta) * Math.Cos(phi));
            Position.X = (float)(distance * Math.Cos(theta) * Math.Sin(phi));
            Position.Y = (float)(distance * Math.Sin(theta));
        }

        /// <summary>
        /// Order matters: Position feeds LookAt, and VMat feeds VpMat. For example, theta 0.4 and
        /// phi 0.4 at distance 5 put the light at about (1.79, 1.95, 4.24).
        /// </summary>
        protected override void UpdateMatrix()
        {
            CalculatePosition();
            InvRotMat = Matrix4.CreateRotationY(-phi) * Matrix4.CreateRotationX(theta);

            VMat = Matrix4.LookAt(Position, Vector3.Zero, Vector3.UnitY);

            VpMat = VMat * ProjectionMatrix;
        }

        private float SetProperty(float value, float min, float max)
        {
            return MathFunctions.Clamp(value, min, max);
        }
    }
}
