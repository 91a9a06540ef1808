/*
 * Holds an embedding configuration: an id, an element type, an embed URL, an expiry time, a token
 * and token id, and an error message that only code in the same assembly can set.
 */
using System;

namespace Selratia.Domain.Interfaces.Services;

public class EmbeddingConfig
{
   public EmbeddingConfig()
      : this(null, null, null, null, null, null)
   {
   }

   public EmbeddingConfig(Guid? id, string embedUrl, string token, Guid? tokenId, string elemType, DateTime? expiration)
   {
      // Missing ids become Guid.Empty, so Id and TokenId never hold null.
      Id = id ?? Guid.Empty;
      EmbedUrl = embedUrl;
      Token = token;
      TokenId = tokenId ?? Guid.Empty;
      ElemType = elemType;
      Expiration = expiration;
   }

   public Guid Id { get; set; }
   public string ElemType { get; set; }
   public string EmbedUrl { get; set; }
   public DateTime? Expiration { get; set; }
   public string Token { get; set; }
   public Guid TokenId { get; set; }

   /// <summary>
   /// Gives -1 when no expiry is set; otherwise whole minutes against DateTime.UtcNow, truncated
   /// toward zero, so 90.7 minutes left gives 90 and 30 seconds past expiry gives 0.
   /// </summary>
   public int MinutesToExpiration { get { return Expiration is null ? -1 : (int)(Expiration.Value - DateTime.UtcNow).TotalMinutes; } }
   public string ErrorMessage { get; internal set; }
}
