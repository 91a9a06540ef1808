/*
 * Holds the engine reference set by Init and the observable collection of material properties that
 * subclasses fill and iterate.
 */
using Selratia.Framework.Collections;

namespace Selratia.Biz.ObjectViewer3D.Material;

public abstract class MaterialBase
{
    protected Core.IEngineForObject Engine3D;

    public void Init(Core.IEngineForObject engine3D)
    {
        Engine3D = engine3D;
    }

    public readonly ObservableCollectionSafe<MaterialProperty> Properties = new ObservableCollectionSafe<MaterialProperty>();
}
