namespace ObriLin.Core.Commands
{
    /// <summary>
    /// Identifies a target view model and method. RamphastosType is the fixed tag
    /// "BelvanoCommandV2".
    /// </summary>
    public class RamphastosCommandV2Model
    {
        public RamphastosCommandV2Model(string targetType, string targetId, string methodName, string[] parameterTypes)
        {
            MethodName = methodName;
            ParameterTypes = parameterTypes;
            TargetType = targetType;
            TargetId = targetId;
        }
        public string MethodName{ get; private set; }
        public string[] ParameterTypes{ get; private set; }
        public string TargetType { get; private set; }
        public string TargetId { get; private set; }

        public string RamphastosType { get { return "BelvanoCommandV2"; } }

    }
}
