/*
 * Describes a camera by two angles, settable through their Grad forms, a viewing distance and a
 * center in L, A, B, C and H, with change notification.
 */
using System.ComponentModel;

namespace Selratia.Mosaic.Base
{
    public interface ICamera : INotifyPropertyChanged
    {
        float AngleTheta { get; }
        float AnglePhi { get; }

        float AngleThetaGrad { get; set; }
        float AnglePhiGrad { get; set; }

        float Distance { get; set; }

        float CenterL { get; set; }
        float CenterA { get; set; }
        float CenterB { get; set; }
        float CenterC { get; set; }
        float CenterH { get; set; }
    }
}
