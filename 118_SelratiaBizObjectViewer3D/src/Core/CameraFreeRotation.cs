/*
 * Orbit camera with no limits on angles or distance. Its view matrix is a rotation followed by a
 * pull-back along -Z, which keeps the origin centred. Each setter rebuilds the matrices, and
 * FitZoom keeps raising Distance until an object's corner points project inside the screen.
 */
using OpenTK.Mathematics;
using Selratia.Biz.ObjectViewer3D.Objects;
using System;

namespace Selratia.Biz.ObjectViewer3D.Core
{
    public sealed class CameraFreeRotation : Camera
    {
        private Matrix4 translation;
        private Matrix4 rotation;

        public override float Theta
        {
            get { return theta; }
            set
            {
                theta = value;

                UpdateMatrix();
            }
        }

        public override float Phi
        {
            get { return phi; }
            set
            {
                phi = value;

                UpdateMatrix();
            }
        }

        public override float Distance
        {
            get { return distance; }
            set
            {
                distance = value;

                UpdateMatrix();
            }
        }

        public CameraFreeRotation()
        {
            distance = 0.8f;

            UpdateFieldOfView();
            UpdateMatrix();
        }

        /// <summary>
        /// VMat does not read Position. Position is kept for callers and uses the same spherical
        /// formula as the other cameras.
        /// </summary>
        protected override void UpdateMatrix()
        {
            CalculatePosition();

            // Create view rotation (from mouse)
            rotation = Matrix4.CreateRotationY(-phi) * Matrix4.CreateRotationX(theta);
            // Here InvRotMat is the true inverse of the view rotation.
            InvRotMat = Matrix4.Invert(rotation);

            // Create view translation (from mouse)
            translation = Matrix4.CreateTranslation(0.0f, 0.0f, -distance);

            // Calculate a final view
            VMat = rotation * translation;

            VpMat = VMat * ProjectionMat;
        }

        private void CalculatePosition()
        {
            Position.Z = (float)(distance * Math.Cos(theta) * Math.Cos(phi));
            Position.X = (float)(distance * Math.Cos(theta) * Math.Sin(phi));
            Position.Y = (float)(distance * Math.Sin(theta));
        }

        /// <summary>
        /// Only a DynamicObject is handled; any other object leaves the camera unchanged. The loop
        /// checks just the X of DeltaMin and the Y of DeltaMax. It steps Distance by 10 and
        /// re-projects each time, since each Distance write refreshes VpMat.
        /// </summary>
        public void FitZoom(Object3D object3D)
        {
            if (!(object3D is DynamicObject dynObj))
                return;

            var ndcMax = CalculateNormalizedDeviceCoordinates(dynObj.DeltaMax);
            var ndcMin = CalculateNormalizedDeviceCoordinates(dynObj.DeltaMin);

                        while ((ndcMin.X < -1.0f || ndcMin.X > 1.0f || ndcMax.Y < -1.0f || ndcMax.Y > 1.0f))
            {
                Distance += 10.0f;

                ndcMax = CalculateNormalizedDeviceCoordinates(dynObj.DeltaMax);
                ndcMin = CalculateNormalizedDeviceCoordinates(dynObj.DeltaMin);
            }
        }
    }
}
