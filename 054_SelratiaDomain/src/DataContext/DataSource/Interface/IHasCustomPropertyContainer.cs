using Selratia.Domain.Tuples.CustomProperties;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    /// <summary>
    /// A class supports custom properties
    /// </summary>
    public interface IHasCustomPropertyContainer
    {
       
         /// <summary>
         /// Custom property types available to this element.
         /// </summary>
         SmallCustomPropertyTypeContainer CustomPropertyTypeContainer { get;}
    }
}
