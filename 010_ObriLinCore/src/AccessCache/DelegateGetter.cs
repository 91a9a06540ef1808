/*
 * Wraps a property's get accessor in a Func<T, TValue> delegate, so each read is a direct delegate
 * call rather than a reflective invoke.
 */
using System;
using System.Reflection;

namespace ObriLin.Core.AccessCache
{
    class DelegateGetter<T, TValue> : IGetter
    {
        public bool NonPublic { get; private set; }
        private readonly Func<T, TValue> getter;

        public DelegateGetter(PropertyInfo propertyInfo, bool nonPublic = false)
        {
            this.NonPublic = nonPublic;
            // GetGetMethod(nonPublic) can return a non-public get accessor only when nonPublic is
            // true.
            this.getter = (Func<T, TValue>)Delegate.CreateDelegate(typeof(Func<T, TValue>), propertyInfo.GetGetMethod(nonPublic));
        }
        public object GetProperty(object Object)
        {
            return getter.Invoke((T)Object);
        }
    }
}
