namespace ObriLin.Core.Commands
{
    /// <summary>
    /// Identifies a target view model and method. BelvanoType is the fixed tag
    /// "BelvanoCommandV2".
    /// </summary>
    public class BelvanoCommandV2Model
    {
        public BelvanoCommandV2Model(string targetType, string targetId, string methodName, string[] parameterTypes)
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

        public string BelvanoType { get { return "BelvanoCommandV2"; } }

    }
}
