/*
 * Progress event data whose byte counts both always return 1.
 */
namespace Selratia.Domain.ColibriApp;

public class ColibriDeploymentProgressChangedEventArgs
{
    public long BytesCompleted => 1;
    public long BytesTotal => 1;
}
