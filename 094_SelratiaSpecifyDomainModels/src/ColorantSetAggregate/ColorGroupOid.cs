/*
 * Fixed GUIDs for the ten basic color groups, None through White. ColorGroupTypeSafe pairs each
 * one with its enum value and keys its AllColorGroups lookup by it, so FromGuid turns a stored id
 * back into a group and changing a GUID here changes which stored id resolves to which group.
 */
namespace Selratia.Specify.Domain.Models.ColorantSetAggregate;

public static class ColorGroupOid
{
   public static readonly Guid None = new("36FC570C-B67F-4933-B25E-BDF64BBAE025");
   public static readonly Guid Yellow = new("30205587-EE1F-45D9-80D1-318DA335BAE1");
   public static readonly Guid Orange = new("AFF1C278-9FE7-42AC-8689-B95E0BAA525B");
   public static readonly Guid Brown = new("456F4D78-1CAA-4A3E-BDC1-243CCFE47DE2");
   public static readonly Guid Red = new("0C9A5E80-495F-4DC1-BCBE-979C818437DF");
   public static readonly Guid Purple = new("B4B9D11B-0A3D-42A7-AD45-293C8BA62CD3");
   public static readonly Guid Blue = new("3F129916-525B-478D-B3BD-F27ECB6E4666");
   public static readonly Guid Green = new("B9D431CC-2D82-461E-A472-40FF436912DD");
   public static readonly Guid Black = new("5696D7B5-BF8C-4559-A4C1-7F2225775683");
   public static readonly Guid White = new("A41D1DE8-66DE-4AB1-8C99-DE21DF469F13");
}
