/*
 * Wraps a property's public set accessor in an Action<T, TValue> delegate. The delegate stays null
 * when the property passes HasAttributeOrAlias for IgnoreClientChanges, or when it has no public
 * setter. In the missing-setter case, RamphastosConfig.PropertySetterNotFoundStrategy decides
 * whether to warn, stay silent or throw. SetProperty then does nothing whenever no delegate was
 * built.
 */
using ObriLin.Core.Logging;
using ObriLin.Core.Serialization;
using System;
using System.Reflection;

namespace ObriLin.Core.AccessCache
{
    class DelegateSetter<T, TValue> : ISetter
    {
        private readonly Action<T, TValue> setter;
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(DelegateSetter<T, TValue>));

        public DelegateSetter(PropertyInfo propertyInfo)
        {
            if (propertyInfo.HasAttributeOrAlias<IgnoreClientChanges>())
            {
                // Returning early leaves setter null, so later SetProperty calls for this property
                // are no-ops.
                return;
            }

            MethodInfo setMethod = propertyInfo.GetSetMethod();
            if (setMethod != null)
            {
                this.setter = (Action<T, TValue>)Delegate.CreateDelegate(typeof(Action<T, TValue>), setMethod);
            }
            else
            {
                string message = "Could not create setter method for property '" + propertyInfo.Name + "'";
                switch (RamphastosConfig.PropertySetterNotFoundStrategy)
                {
                    case Configuration.PropertySetterNotFoundStrategy.LogWarning:
                        Logger.Warn(message);
                        break;
                    case Configuration.PropertySetterNotFoundStrategy.Ignore:
                        //do nothing
                        break;
                    case Configuration.PropertySetterNotFoundStrategy.ThrowException:
                    default:
                        // ThrowException and any unlisted strategy value both throw, so the
                        // constructor fails instead of yielding a setter without a delegate.
                        throw new Exception(message);
                }
            }
        }

        public void SetProperty(object Object, object value)
        {
            if (setter != null)
            {
                // A null value with a value-type TValue makes the unboxing cast throw, as does an
                // Object that is not a T.
                setter((T)Object, (TValue)value);
            }
        }
    }
}
