namespace Selratia.Domain.DataContext;

/// <summary>
/// Any data context, whatever its selection type; widgets are created against it and it is cast to
/// <see cref="IColibriDataContext{TSelection}"/> where the selection type is known.
/// </summary>
public interface IColibriDataContext
{
}
