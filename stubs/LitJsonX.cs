// Stand-in for LitJsonX (the game's JSON library, under its own namespace): the names the game uses, handed on to
// the LitJson 0.19.0 NuGet package, which does all the JSON work.
using System.Collections.Generic;

namespace LitJsonX
{
    public class JsonData
    {
        internal readonly LitJson.JsonData inner;

        internal JsonData(LitJson.JsonData inner) { this.inner = inner; }

        internal static JsonData Wrap(LitJson.JsonData d) { return d == null ? null : new JsonData(d); }

        public JsonData this[string prop] { get { return Wrap(inner[prop]); } }
        public JsonData this[int index] { get { return Wrap(inner[index]); } }
        public int Count { get { return inner.Count; } }
        public bool IsArray { get { return inner.IsArray; } }
        public string ToJson() { return inner.ToJson(); }

        public int Add(object value)
        {
            JsonData d = value as JsonData;
            return inner.Add(d != null ? d.inner : value);
        }

        // The bare value of a scalar, as LitJson gives it.
        public override string ToString() { return inner.ToString(); }

        public static explicit operator int(JsonData data) { return (int)data.inner; }
        public static explicit operator string(JsonData data) { return (string)data.inner; }
        public static explicit operator double(JsonData data) { return (double)data.inner; }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json) { return JsonData.Wrap(LitJson.JsonMapper.ToObject(json)); }

        // JsonData and List<JsonData> are wrapped here; every other type is LitJson's to map.
        public static T ToObject<T>(string json)
        {
            if (typeof(T) == typeof(JsonData)) return (T)(object)ToObject(json);
            if (typeof(T) == typeof(List<JsonData>))
            {
                LitJson.JsonData all = LitJson.JsonMapper.ToObject(json);
                List<JsonData> list = new List<JsonData>();
                for (int i = 0; i < all.Count; i++) list.Add(JsonData.Wrap(all[i]));
                return (T)(object)list;
            }
            return LitJson.JsonMapper.ToObject<T>(json);
        }

        public static string ToJson(object obj)
        {
            JsonData d = obj as JsonData;
            return d != null ? d.inner.ToJson() : LitJson.JsonMapper.ToJson(obj);
        }
    }
}
