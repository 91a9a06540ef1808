/*
 * A named warning with a description; both properties are written through the inherited SetValue
 * and carry a model property alias.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain;

public class ColibriWarning : ModelBase
{
    private string name;
    private string description;

    [ModelProperty(PropertyAlias = "Name")]
    public string Name
    {
        get => name;
        set => SetValue(ref name, value);
    }

    [ModelProperty(PropertyAlias = "Desc")]
    public string Description
    {
        get => description;
        set => SetValue(ref description, value);
    }

    public static ColibriWarning Create(string newName, string newDescription)
    {
        return new ColibriWarning { Name = newName, Description = newDescription };
    }

    public override string ToString()
    {
        // Yields "Name: Description"; a null part is joined as empty text, so a warning with
        // neither value set gives ": ".
        return Name + ": " + Description;
    }
}
