using System.Reflection;

namespace ObriLin.Core.ApiBridge
{
    /// <summary>
    /// What a method attribute says about an API method: its route below the controller's route,
    /// the request type it answers and the method itself.
    /// </summary>
    public class ApiMethodInfo
    {
        public ApiMethodInfo(string route, RequestType requestType, MethodInfo methodInfo)
        {
            Route = route;
            RequestType = requestType;
            MethodInfo = methodInfo;
        }

        public string Route { get; }

        public RequestType RequestType { get; }

        public MethodInfo MethodInfo { get; }
    }
}
