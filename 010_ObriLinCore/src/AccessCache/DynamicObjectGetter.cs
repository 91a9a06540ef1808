/*
 * Reads a named member from a DynamicObject through a C# runtime binder GetMember call site, the
 * same path a dynamic member access takes. The object's own member lookup therefore decides the
 * result. Objects that are not DynamicObject yield null.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Dynamic;

namespace ObriLin.Core.AccessCache
{
    class DynamicObjectGetter : IGetter
    {
        private readonly string propertyName;

        public DynamicObjectGetter(string propertyName)
        {
            this.propertyName = propertyName;
        }

        public object GetProperty(object Object)
        {
            if (Object is DynamicObject obj)
            {
                return GetDynamicValue(obj, propertyName, obj.GetType());
            }
            return null;
        }

        /// <summary>
        /// Always false, so the public-read check in the access cache never rejects these getters.
        /// </summary>
        public bool NonPublic { get { return false; } }

        private static object GetDynamicValue(object o, string name, Type type)
        {
            // A new binder and call site are built on every read.
            var binder = Binder.GetMember(CSharpBinderFlags.None, name, type, [CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)]);
            var callsite = System.Runtime.CompilerServices.CallSite<Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(binder);

            return callsite.Target(callsite, o);
        }
    }
}
