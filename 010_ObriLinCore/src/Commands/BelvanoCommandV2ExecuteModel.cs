/*
 * Adds the serialized argument values, one string per parameter, to the target and method identity
 * of its base model.
 */
namespace ObriLin.Core.Commands;

public class RamphastosCommandV2ExecuteModel(string targetType, string targetId, string methodName, string[] parameterTypes, string[] parameters)
    : RamphastosCommandV2Model(targetType, targetId, methodName, parameterTypes)
{
    public string[] Parameters { get; private set; } = parameters;
}
