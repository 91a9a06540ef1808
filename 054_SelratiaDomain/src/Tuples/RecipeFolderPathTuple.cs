/*
 * An immutable name, path and warning text for a recipe folder.
 */
namespace Selratia.Domain.Tuples;

public class RecipeFolderPathTuple(string name, string path, string warning)
{
    public string Name { get; } = name;
    public string Path { get; } = path;
    public string Warning { get; } = warning;
}
