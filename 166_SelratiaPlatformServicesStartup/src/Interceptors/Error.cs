/*
 * Holds an error as a code and a description, given to the constructor or through init accessors
 * and read back as nullable strings.
 */
namespace Selratia.PlatformServices.Startup.Interceptors
{
    public record Error
    {
        /// <summary>
        /// As record fields, these two decide the generated value equality.
        /// </summary>
        readonly string? code;
        readonly string? description;

        public Error(string Code,string Description)
        {
            code=Code;
            description=Description;
        }
        public string? Code
        {
            get
            {
                return this.code;
            }

            init
            {
                this.code=value;
            }
        }

        public string? Description
        {
            get
            {
                return this.description;
            }

            init
            {
                this.description=value;
            }
        }
    }
}
