/*
 * Builds application models of type T, either through a supplied delegate or by reflection, and
 * reports T and its default module.
 */
using System;
using Microsoft.AspNetCore.SignalR;
using ObriLin.Core;

namespace ObriLin.Web
{
    public class GenericAppModelFactory<T> : IApplicationModelFactory where T : RamphastosApplicationModel
    {
        /// <summary>
        /// The delegate may return any RamphastosApplicationModel, not only a T.
        /// </summary>
        private readonly Func<object[], RamphastosApplicationModel> creationFunction = null;

        /// <summary>
        /// Leaves the delegate null, so Create uses reflection.
        /// </summary>
        public GenericAppModelFactory()
        {
            this.creationFunction = null;
        }

        public GenericAppModelFactory(Func<object[], RamphastosApplicationModel> creationFunction)
        {
            this.creationFunction = creationFunction;
        }


        /// <summary>
        /// The delegate receives the parameters unchanged. Otherwise Activator selects the
        /// constructor of T whose signature matches the argument types and throws if none does.
        /// </summary>
        public RamphastosApplicationModel Create(params object[]  parameters)
        {
            RamphastosApplicationModel model;
            if (this.creationFunction != null)
            {
                model = this.creationFunction(parameters);                
            }
            else
            {
                model = (T)Activator.CreateInstance(typeof(T), parameters);   
            }
            return model;
        }

        /// <summary>
        /// Returns T even when the delegate builds a different model type.
        /// </summary>
        public Type GetAppModelType()
        {
            return typeof(T);
        }

        public RamphastosModule GetDefaultWindowModelModule()
        {            
            return RamphastosModuleStorage.GetModule(typeof(T));
        }
    }    
}
