/*
 * Predicate context with a settable Handled flag, which is false until set.
 */
namespace Selratia.Framework.DependencyInjection
{
    public class ColibriDiPredicateContext : IPredicateContext
    {
        #region IPredicateContext Members

        public bool Handled { get; set; }

        #endregion
    }
}
