/*
 * Label kinds a user group can carry; queries compare labels against these values.
 */
namespace Selratia.Auth.EfCore.Infrastructure.Persister.DbModels;

public enum ColibriUserGroupLabelType
{
    Colibri = 0,
    InkMatch = 1,
    Evaluation = 2
}
