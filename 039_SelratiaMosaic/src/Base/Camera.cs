using OpenTK.Mathematics;
using OpenTK.Windowing.Common.Input;
using Selratia.Mosaic.Base.ThirdParty;
using OpenTK.Windowing.GraphicsLibraryFramework;
using Selratia.Mosaic.CIELab3D;
using System.ComponentModel;
using System;

namespace Selratia.Mosaic.Base;

/// <summary>
/// A simple camera class
/// </summary>
public class Camera : Selratia.BusinessObject.NotifyImpl, ICamera, INotifyPropertyChanged
{
    //Position variables
    private float angleTheta;
    private float anglePhi;
    private float dist;
    Vector4 position;
    Vector4 panTranslation;
    readonly Selratia.Mosaic.CIELab3D.ContextCieLab3D contextCieLab3;

    /// <summary>
    /// Default and special positions are given in radians, with the distance in camera units.
    /// Negative distances place the camera on the viewer side.
    /// </summary>
    const float DefaultAnglePhi = -0.47123894f;
    const float DefaultAngleTheta = 0.47123894f;
    const float DefaultDist = -2.8f;

    const float SpecialPhi = MathHelper.PiOver4;
    const float SpecialTheta = MathHelper.PiOver4;
    const float SpecialDist = -1.5f;

    const float DistSpeed = 0.0003f;
    const float RotSpeed = 0.03141593f;

    /// <summary>
    /// Current rotation quat
    /// </summary>
    static readonly float[] MCurQuat = new float[4];

    /// <summary>
    /// Mouse rotation quat
    /// </summary>
    static readonly float[] MLastQuat = new float[4];

    /// <summary>
    /// Mouse Move status
    /// </summary>
    private bool mouseMove;

    /// <summary>
    /// Mouse movement starting position X
    /// </summary>
    int mouseMoveStartX;

    /// <summary>
    /// Mouse movement starting position Y
    /// </summary>
    int mouseMoveStartY;

    /// <summary>
    /// A value indicating if the camera is rotation or zoom on start position. Used by reset. 
    /// </summary>
    bool inResetPosition;

    /// <summary>
    /// Reference size for normalising mouse coordinates into the trackball's -1..1 range,
    /// independent of the real window size.
    /// </summary>
    const float MWidth = 500f;
    const float MHeight = 500f;

    public bool UseFreeRotation {  get; set; }

    /// <summary>
    /// Constructor
    /// </summary>
    public Camera(Selratia.Mosaic.CIELab3D.ContextCieLab3D contextCieLab3)
    {
        // Init variables
        mouseMove = false;
        mouseMoveStartX = 0;
        mouseMoveStartY = 0;

        ResetView();

        this.contextCieLab3 = contextCieLab3;
    }

    /// <summary>
    /// Resets the view, alternating between the default and the special position
    /// </summary>
    public void ResetView()
    {
        // Reset rotation matrix
        Selratia.Mosaic.Base.ThirdParty.Trackball.trackball(MCurQuat, 0, 0, 0, 0);
        Selratia.Mosaic.Base.ThirdParty.Trackball.trackball(MLastQuat, 0, 0, 0, 0);

        if (inResetPosition)
        {
            AnglePhi = SpecialPhi;
            AngleTheta = SpecialTheta;
            Dist = SpecialDist;
            inResetPosition = false;
        }
        else
        {
            AnglePhi = DefaultAnglePhi;
            AngleTheta = DefaultAngleTheta;
            Dist = DefaultDist;
            inResetPosition = true;
        }

        CalculatePosition();
    }

    /// <summary>
    /// Get trackball rotation matrix
    /// </summary>
    /// <returns></returns>
    public float[] GetMCurQuat()
    {
        return MCurQuat;
    }

    /// <summary>
    /// Method to move the camera in the z-direction (further away or closer to the scene)
    /// </summary>
    /// <param name="delta"></param>
    public void MoveDist(int delta)
    {
        // For example, one wheel notch of 120 changes Dist by 0.036.
        Dist += delta * DistSpeed;
    }

    /// <summary>
    /// Starts a mouse movement at the given position
    /// </summary>
    public void StartMouseMove(int x, int y)
    {
        // This clears the incremental rotation so that a new drag does not reapply the previous
        // drag's delta.
        Selratia.Mosaic.Base.ThirdParty.Trackball.trackball(MLastQuat, 0, 0, 0, 0);

        // Turn MouseMove on (makes MouseMove work)
        mouseMove = true;

        mouseMoveStartX = x;
        mouseMoveStartY = y;
    }

    /// <summary>
    /// Ends the mouse movement
    /// </summary>
    public void EndMouseMove()
    {
        // Switching the MouseMove function off/setting it to false
        mouseMove = false;
    }

    /// <summary>
    /// Main camera state movement method
    /// </summary>
    public void MouseMove(int x, int y)
    {
        // This runs even without dragging, so plain hovering also makes the next ResetView start
        // from the default view.
        inResetPosition = false;

        // Checking the MouseMove switch
        if (mouseMove)
        {
            // Setting mouse pan movement to be relative to the center of the
            // screen.
            if (UseFreeRotation)
            {
                Selratia.Mosaic.Base.ThirdParty.Trackball.trackball(MLastQuat, (2.0f * mouseMoveStartX - MWidth) / MWidth,
                    (MHeight - 2.0f * mouseMoveStartY) / MHeight, (2.0f * x - MWidth) / MWidth, (MHeight - 2.0f * y) / MHeight);
                // The drag delta is composed into the current rotation. Because the start point is
                // advanced below, each call adds only the motion since the last event.
                Selratia.Mosaic.Base.ThirdParty.Trackball.add_quats(MLastQuat, MCurQuat, MCurQuat);
            }
            else
            {
                AnglePhi -= (mouseMoveStartX - x) * RotSpeed;
                AngleTheta -= (mouseMoveStartY - y) * RotSpeed;

                // Checking that the the angles don't go out of bounds
                if (anglePhi > MathHelper.Pi)
                    AnglePhi -= MathHelper.TwoPi;

                if (anglePhi < -MathHelper.Pi)
                    AnglePhi += MathHelper.TwoPi;

                if (angleTheta > MathHelper.Pi)
                    AngleTheta -= MathHelper.TwoPi;

                if (angleTheta < -MathHelper.Pi)
                    AngleTheta += MathHelper.TwoPi;
            }
        }

        /* Resetting the previous x and y values to their current position (the
         * position the mouse has just moved to) because the method uses relative
         * movement
         */
        mouseMoveStartX = x;
        mouseMoveStartY = y;

        // Calculating the new position
        CalculatePosition();
    }

    #region Position Calculation/getter method

    /// <summary>
    /// Calculates the position from the spherical coordinates of the camera
    /// </summary>
    private void CalculatePosition()
    {
        // Spherical to Cartesian conversion. With phi and theta at 0 the camera sits at (0, 0,
        // -dist) on the Z axis.
        position.X = (float)(dist * Math.Sin(anglePhi) * Math.Cos(angleTheta));
        position.Z = -(float)(dist * Math.Cos(anglePhi) * Math.Cos(angleTheta));
        position.Y = -(float)(dist * Math.Sin(angleTheta));
    }

    public Vector4 Position
    {
        get
        {
            return position;
        }
    }

    /// <summary>
    /// Sphere theta angle, used for rotation
    /// </summary>
    public float AngleTheta
    {
        set
        {
            angleTheta = value;
            Changed("AngleTheta");
        }
        get
        {
            return angleTheta;
        }
    }

    /// <summary>
    /// Sphere phi angle, used for rotation
    /// </summary>
    public float AnglePhi
    {
        set
        {
            anglePhi = value;
            Changed("AnglePhi");
        }
        get
        {
            return anglePhi;
        }
    }

    /// <summary>
    /// Distance from the center (in the z-axis)
    /// </summary>
    public float Dist
    {
        set
        {
            dist = value;
            Changed("Dist");
        }
        get
        {
            return dist;
        }
    }

    /// <summary>
    /// Distance from the center (in the z-axis), scaled by 100
    /// </summary>
    public float Distance
    {
        get
        {
            return -dist * 100;
        }
        set
        {
            Dist = -value / 100;
        }
    }

    public float AngleThetaGrad
    {
        get
        {
            return angleTheta * 360 / MathHelper.TwoPi;
        }
        set
        {
            AngleTheta = value * 2 * MathHelper.Pi / 360;
        }
    }

    /// <summary>
    /// The sign is inverted so the displayed phi turns the opposite way from the internal angle.
    /// </summary>
    public float AnglePhiGrad
    {
        get
        {
            return -anglePhi * 360 / MathHelper.TwoPi;
        }
        set
        {
            AnglePhi = -value * 2 * MathHelper.Pi / 360;
        }
    }

    Vector4 panTranslationCieLab = new Vector4(0, 0, 0, 1);

    public Vector4 PanTranslation
    {
        get
        {
            return panTranslation;
        }
        set
        {
            panTranslation = value;
            // The eye-space pan is converted back to Lab so the Center properties stay in step
            // with drags.
            panTranslationCieLab = panTranslation * contextCieLab3.TransLab2EyeInv;
            Changed("CenterL");
            Changed("CenterA");
            Changed("CenterB");
            float c;
            float h;
			AbToCh(CenterA, CenterB, out c, out h);
			centerC = c;
            centerH = h / MathHelper.Pi * 180;
            Changed("CenterC");
            Changed("CenterH");
        }
    }

    public Vector4 PanTranslationCieLab
    {
        get
        {
            return panTranslationCieLab;
        }
        set
        {
            panTranslationCieLab = value;
            UpdatePanFromPanMovementCieLab();
        }
    }

    /// <summary>
    /// The Lab pan is the source here. Setting PanTranslation recomputes the Lab value and C/h from
    /// it.
    /// </summary>
    private void UpdatePanFromPanMovementCieLab()
    {
        //Lab camera
        PanTranslation = PanTranslationCieLab * contextCieLab3.TransLab2Eye;
        float c;
        float h;
        //LCh camera
        AbToCh(CenterA, CenterB, out c, out h);
        centerC = c;
        centerH = h / MathHelper.Pi * 180;
        Changed("CenterC");
        Changed("CenterH");
    }


    public float CenterL
    {
        get
        {
            // The L axis is stored reversed, so L = 120 - X. For example, X = 20 means L = 100.
            return 120 - panTranslationCieLab.X;
        }
        set
        {
            const float MaxLValue = 120;
            const float MinLValue = 0;

            if (value > MaxLValue)
            {
                value = MaxLValue;
            }

            if (value < MinLValue)
            {
                value = MinLValue;
            }

            panTranslationCieLab.X = MaxLValue - value;
            UpdatePanFromPanMovementCieLab();
            Changed("CenterL");
        }
    }

    public float CenterA
    {
        get
        {
            // a and b are stored negated in the pan vector.
            return -panTranslationCieLab.Y;
        }
        set
        {
            const float MaxAValue = 150;
            const float MinAValue = -150;

            if (value > MaxAValue)
            {
                value = MaxAValue;
            }

            if (value < MinAValue)
            {
                value = MinAValue;
            }

            panTranslationCieLab.Y = -value;
            UpdatePanFromPanMovementCieLab();
            Changed("CenterA");
        }
    }

    public float CenterB
    {
        get
        {
            return -panTranslationCieLab.Z;
        }
        set
        {
            const float MaxBValue = 150;
            const float MinBValue = -150;

            if (value > MaxBValue)
            {
                value = MaxBValue;
            }

            if (value < MinBValue)
            {
                value = MinBValue;
            }

            panTranslationCieLab.Z = -value;
            UpdatePanFromPanMovementCieLab();
            Changed("CenterB");
        }
    }

    float centerC;

    public float CenterC
    {
        get
        {
            return centerC;
        }
        set
        {
            // Values below the epsilon are ignored so property-change feedback from the bound UI
            // does not loop. The limit of 212.1 is about the diagonal of ±150 in a and b.
            const float MaxCValue = 212.1f;
            const float MinCValue = 0;

            if (Math.Abs(centerC - value) < 0.0000001)
                return;
            if (value > MaxCValue)
            {
                value = MaxCValue;
            }

            if (value < MinCValue)
            {
                value = MinCValue;
            }

            float a;
            float b;
            ChToAb(value, CenterH * MathHelper.Pi / 180, out a, out b);

            // Setting A and B clamps each to ±150, so a high chroma at an off-axis hue may not be
            // reached exactly.
            CenterA = a;
            CenterB = b;

            centerC = value;

            Changed("CenterC");
        }
    }

    /// <summary>
    /// Returns h in radians within 0..2π, while callers keep degrees.
    /// </summary>
    static void AbToCh(float a, float b, out float c, out float h)
    {
        c = (float)Math.Sqrt(Math.Pow(a, 2) + Math.Pow(b, 2));
        h = (float)Math.Atan2(b, a);

        if ( h < 0 )
        {
            h = h + (float)(Math.PI*2);
        }
    }

    static void ChToAb(float c, float h, out float a, out float b)
    {
        a = c * (float)(Math.Cos(h));
        b = c * (float)(Math.Sin(h));
    }

    float centerH;

    public float CenterH
    {
        get
        {
            return centerH;
        }
        set
        {
            if (Math.Abs(centerH - value) < 0.0000001)
                return;

            // make sure we are in range 0-> 360

            while ( value > 360 )
            {
                value -= 360;
            }


            while ( value < 0)
            {
                value += 360;
            }

            float a;
            float b;
            ChToAb(centerC, value * MathHelper.Pi / 180, out a, out b);

            CenterA = a;
            CenterB = b;
            centerH = value;

            Changed("CenterH");
        }
    }
    #endregion
}
