using System.Linq;

namespace Selratia.Services.Http;

public static class UrlUtils
{
 /// <summary>
 /// Joins with exactly one slash at each seam: ("a/", "/b", "c") gives "a/b/c".
 /// </summary>
 public static string Combine(string baseUrl, params string[] components)
 {
  if (components == null || components.Length == 0)
  {
   return baseUrl;
  }

  return Combine(baseUrl.TrimEnd('/') + "/" + components.First().TrimStart('/'), components.Skip(1).ToArray());
 }

 private const char PathSeparator = '/';
}
