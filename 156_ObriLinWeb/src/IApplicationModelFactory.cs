/*
 * Creates application models from arbitrary parameters, and reports the model type and the default
 * window module.
 */
using System;
using ObriLin.Core;

namespace ObriLin.Web
{
    public interface IApplicationModelFactory
    {
        RamphastosApplicationModel Create(params object[] parameter);

        Type GetAppModelType();
        RamphastosModule GetDefaultWindowModelModule();
    }
}
