/*
 * Lists the context change kinds and the delegate that reports them with a ContextChangeArg.
 */
namespace Selratia.Mosaic.CIELab3D
{
    enum ContextChangeAction
    {
        CameraRotMode,
        Render,
        ClearColor,
        LabMeshCreate,
        LchMeshCreate,
        SphereChanged
    }

    public delegate void ContextChangeHandler(object o, ContextChangeArg e);
}
