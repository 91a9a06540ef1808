/*
 * Checks that every registered permission has its own non-negative IndexId, and only then builds
 * the outer class's IndexId-to-permission lookup. The constructor groups AllPermissionsDictionary
 * values by IndexId through GetDuplicateMap. It throws InvalidOperationException on the first
 * negative or shared index; for a shared one it lists the clashing permissions and suggests an
 * unused index. An exception stops the constructor before the lookup is assigned and before
 * Success is set.
 */
using Selratia.Framework;
using System.Linq;
using System.Text;
using ArgumentException = System.ArgumentException;

namespace Selratia.Permissions
{
    public partial class Permission
    {
        private class PermissionIntegerIdCheck
        {
            /// <summary>
            /// Set only on the constructor's last line, so it is true on every instance whose
            /// construction finished.
            /// </summary>
            public bool Success { get; }

            public PermissionIntegerIdCheck()
            {
                var duplicateMap = GetDuplicateMap();
                foreach (var pair in duplicateMap)
                {
                    var index = pair.Key;

                    if (index < 0)
                        throw new InvalidOperationException($"Detected negative index '{index}'. This is not allowed");
                    if (pair.Value.Count != 1)
                    {
                        if (pair.Value.Count == 0)
                            throw new InvalidOperationException($"No permissions for Index '{index}'. Something went wrong.");

                        // The suggestion is one past the highest index in use, so it cannot
                        // collide with any existing one; for example, keys 0, 3 and 5 give 6.
                        var replacementIndex = FindValidNewIndex(duplicateMap);
                        var permissionStr = PermissionsToString(pair.Value);
                        throw new InvalidOperationException($"Found Duplicate ID '{index}' on '{nameof(Permission)}'. \n Duplicates found: '{permissionStr}'. Please use recommended index '{replacementIndex}'.");
                    }
                }

                // A new dictionary is assigned on each construction rather than filling the
                // previous one.
                allPermissionsIndexIdDictionary = [];
                foreach (var pair in AllPermissionsDictionary)
                {
                    var permission = pair.Value;
                    // Add would throw on a repeated IndexId, but the loop above has already
                    // rejected any repeat.
                    allPermissionsIndexIdDictionary.Add(permission.IndexId, permission);
                }

                Success = true;
            }

            private static int FindValidNewIndex(Dictionary<int, List<Permission>> duplicateMap)
            {
                var newIndex = -1;
                foreach (var key in duplicateMap.Keys)
                {
                    if (newIndex < key)
                        newIndex = key;
                }
                return newIndex + 1;
            }

            private static string PermissionsToString(ICollection<Permission> permissions)
            {
                var sb = new StringBuilder();
                foreach (var permission in permissions) sb.Append(PermissionToString(permission)).Append(";").AppendLine();
                return sb.ToString();
            }

            private static string PermissionToString(Permission p)
            {
                return $"('{p.Name}'|{p.GetType().Name}|{p.Oid}|{p.IndexId})";
            }

            /// <summary>
            /// Each bucket is created and filled in the same pass, and a bucket with more than one
            /// entry marks a clash.
            /// </summary>
            private static Dictionary<int, List<Permission>> GetDuplicateMap()
            {
                var duplicateMap = new Dictionary<int, List<Permission>>();
                foreach (var permission in AllPermissionsDictionary.Values)
                {
                    if (!duplicateMap.ContainsKey(permission.IndexId))
                        duplicateMap.Add(permission.IndexId, []);
                    duplicateMap[permission.IndexId].Add(permission);
                }
                return duplicateMap;
            }
        }
    }
}
