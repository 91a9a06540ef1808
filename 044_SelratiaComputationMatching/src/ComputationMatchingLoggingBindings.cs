using Microsoft.Extensions.Logging;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Ink;
using Selratia.Framework.DependencyInjection;
using Selratia.ScientificEngine.Implementations;
using Selratia.Services.Logger;

namespace Selratia.Computation.Matching
{
    /// <summary>
    /// The loggers the matching classes and the scientific engine take. Each forwards to the
    /// Colibri logger, as the desktop's own registrations of the same loggers do.
    /// </summary>
    public class ComputationMatchingLoggingBindings : ColibriDiBindings
    {
        public override void Register(IContainer diContainer)
        {
            diContainer.Register<ILogger<NewRecipeCalculator>, DotNetCoreLogger<NewRecipeCalculator>>(LifeStyle.Singleton);
            diContainer.Register<ILogger<IngredientSetDtoConverter>, DotNetCoreLogger<IngredientSetDtoConverter>>(LifeStyle.Singleton);
            diContainer.Register<ILogger<Calc>, DotNetCoreLogger<Calc>>(LifeStyle.Singleton);
        }
    }
}
