/*
 * Writes a named member on a DynamicObject through a C# runtime binder SetMember call site, so the
 * object's own member assignment handles the value. Objects that are not DynamicObject are ignored
 * without error.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Dynamic;

namespace ObriLin.Core.AccessCache
{
    class DynamicObjectSetter : ISetter
    {
        private readonly string propertyName;
        public DynamicObjectSetter(string propertyName)
        {
            this.propertyName = propertyName;
        }

        public void SetProperty(object Object, object value)
        {
            if (Object is DynamicObject obj)
            {
                SetDynamicValue(obj, propertyName, obj.GetType(), value);
            }
        }

        private static void SetDynamicValue(object o, string name, Type type, object value)
        {
            // The value argument is flagged UseCompileTimeType and Constant, so binding uses its
            // declared type, object, not its runtime type; a new binder and call site are built on
            // each call.
            var binder = Binder.SetMember(CSharpBinderFlags.None, name, type, [CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)]);
            var callsite = System.Runtime.CompilerServices.CallSite<Func<System.Runtime.CompilerServices.CallSite, object, object, object>>.Create(binder);

            callsite.Target(callsite, o, value);
        }
    }
}
