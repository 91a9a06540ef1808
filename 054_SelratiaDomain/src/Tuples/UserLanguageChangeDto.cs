/*
 * Mutable carrier of a user id and the language code to apply.
 */
namespace Selratia.Domain.Tuples
{
   public class UserLanguageChangeDto
    {
        public string UserId { get; set; }

        public string LanguageCode { get; set; }
    }
}
