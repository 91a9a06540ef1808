namespace ObriLin.Core.Commands;

/// <summary>
/// A command call from the client. Parameters holds one serialized value for each argument of the
/// target method.
/// </summary>
public class BelvanoCommandV2ExecuteModel(string targetType, string targetId, string methodName, string[] parameterTypes, string[] parameters)
    : BelvanoCommandV2Model(targetType, targetId, methodName, parameterTypes)
{
    public string[] Parameters { get; private set; } = parameters;
}
