using System;

namespace Selratia.Mosaic.CIELab3D
{
  /// <summary>
  /// Carries an integer action code; the meaning of each value is up to the event sender.
  /// </summary>
  public class ContextChangeArg : EventArgs
  {
    /// <summary>
    /// The initializer is always replaced by the constructor argument.
    /// </summary>
    public readonly int Action=0;

    public ContextChangeArg(int num) { Action = num; }

    /// <summary>
    /// The action codes ContextCieLab3D sends and Engine.OnContextChanged tells apart, numbered as
    /// ContextChangeAction; LAB_MESH stands for both meshes, which the engine disposes together.
    /// </summary>
    public static class ACTION
    {
      public const int RESET_DEFAULT_VIEW = (int)ContextChangeAction.CameraRotMode;
      public const int BACKGROUND_COLOR = (int)ContextChangeAction.ClearColor;
      public const int LAB_MESH = (int)ContextChangeAction.LabMeshCreate;
      public const int SPHERE_BUFFER = (int)ContextChangeAction.SphereChanged;
    }
  }
}
