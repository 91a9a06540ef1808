/*
 * Wraps one sc option string. Because the constructor is private, instances come only from the
 * AutoStart field or the factory method.
 */
namespace Selratia.Domain.Constants
{
    public class WindowsServiceParameter
    {
        private WindowsServiceParameter(string parameterOption)
        {
            ParameterOption = parameterOption;
        }
        
        public string ParameterOption { get; }
        
        public static readonly WindowsServiceParameter AutoStart = new("start=auto");

        public static WindowsServiceParameter GetOptionToSpecifyUser(string account, string password)
        {
            return new WindowsServiceParameter("");
        }
    }
}
