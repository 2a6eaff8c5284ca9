// Stand-in for JsonFx as bundled with the A* Pathfinding Project: JsonReader hands the text on to
// Newtonsoft.Json.
using Newtonsoft.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonReader
    {
        /// <summary>
        /// Reads the JSON text into a T: public fields and properties by name, dictionaries by key;
        /// numbers read into string values as their text. Null or blank text gives default(T).
        /// </summary>
        public static T Deserialize<T>(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(value);
        }
    }
}
