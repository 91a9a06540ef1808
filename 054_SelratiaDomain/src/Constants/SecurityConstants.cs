/*
 * Three begin/end marker pairs, for info, data and signature blocks. As const fields, their values
 * are compiled into every assembly that uses them.
 */
namespace Selratia.Domain.Constants;

public class SecurityConstants
{
    public const string BEGIN_INFO = "-----BEGIN-INFOBLOCK";
    public const string END_INFO = "-----END-INFOBLOCK";
    public const string BEGIN_DATA = "-----BEGIN-DATABLOCK";
    public const string END_DATA = "-----END-DATABLOCK";
    public const string BEGIN_SIGNATURE = "-----BEGIN-SIGNATURE";
    public const string END_SIGNATURE = "-----END-SIGNATURE";
}
