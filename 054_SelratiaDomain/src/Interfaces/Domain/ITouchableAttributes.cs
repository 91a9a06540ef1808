namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// An entity whose lazily computed attribute properties can be read once ("touched") so that their
/// values are worked out and stored with the entity.
/// </summary>
public interface ITouchableAttributes
{
    void TouchAttributeProperties();
}
