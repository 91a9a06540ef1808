/*
 * Wraps one group inheritance value, set by the constructor and exposed read-only as an option
 * object.
 */
namespace Selratia.Domain.Tuples
{
    public class FolderCreationOption
    {
        public FolderCreationOption(FolderCreationGroupInheritanceEnum groupInheritance)
        {
            GroupInheritance = groupInheritance;
        }

        public FolderCreationGroupInheritanceEnum GroupInheritance { get; }
    }
}
