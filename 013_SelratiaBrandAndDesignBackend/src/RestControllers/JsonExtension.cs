/*
 * Serializes any object to a JSON string with Newtonsoft's default settings.
 */
using Newtonsoft.Json;

namespace Selratia.BrandAndDesign.Backend.RestControllers;

public static class JsonExtension
{
    public static string ToJson(this object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }
}
