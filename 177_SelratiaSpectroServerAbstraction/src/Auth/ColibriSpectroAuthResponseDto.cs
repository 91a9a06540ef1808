/*
 * Holds an authentication outcome: a success flag, error text, a language code, the user's object
 * id and a list of role ids.
 */
namespace Selratia.SpectroServer.Abstraction.Auth;

public class ColibriSpectroAuthResponseDto
{
    public bool Success { get; set; }
    public string ErrorMessage { get; set; }
    public string LanguageCode { get; set; }
    public Guid ColibriUserOid { get; set; }

    /// <summary>
    /// Starts as an empty list, so RoleSubSet is not null unless the setter is given null, which it
    /// stores without a check.
    /// </summary>
    private List<Guid> roleSubSet = [];
    public List<Guid> RoleSubSet
    {
        get
        {
            return this.roleSubSet;
        }
        set
        {
            this.roleSubSet = value;
        }
    }
}
