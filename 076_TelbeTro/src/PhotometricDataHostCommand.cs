/*
 * Builds the photometric data request; its single shared instance, Request, sends only the
 * parameter type text.
 */
namespace TelbeTro
{
    internal class PhotometricDataHostCommand : HostBaseCommand
    {
        private PhotometricDataHostCommand()
        {
          
        }

        public static readonly PhotometricDataHostCommand Request = new PhotometricDataHostCommand();

        public override M3ApParameterType ParamType => M3ApParameterType.PhotometricData;

        protected override string GetString() => ParamType.ToString();
    }
}
