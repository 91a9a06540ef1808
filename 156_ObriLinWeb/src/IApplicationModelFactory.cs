using System;
using ObriLin.Core;

namespace ObriLin.Web
{
    public interface IApplicationModelFactory
    {
        BelvanoApplicationModel Create(params object[] parameter);

        Type GetAppModelType();
        BelvanoModule GetDefaultWindowModelModule();
    }
}
