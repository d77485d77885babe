/*
 * Thin wrappers that serialize and deserialize objects with Newtonsoft.Json using its default
 * settings.
 */
using Newtonsoft.Json;

namespace ECVMAXWS_UTIL.JSON
{
    /// <summary>
    /// SERIALIZACAO JSON DAS ENTIDADES
    /// </summary>
    public static class Convert
    {
        public static string toJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T toObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
