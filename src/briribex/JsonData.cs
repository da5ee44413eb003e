using System.Collections.Generic;

namespace briribex
{
    /// <summary>
    /// A JSON node: an object, an array or a value. The JSON work is LitJson's.
    /// </summary>
    public class JsonData
    {
        private LitJson.JsonData data;

        public JsonData()
        {
            data = new LitJson.JsonData();
        }

        public JsonData(LitJson.JsonData data)
        {
            this.data = data;
        }

        /// <summary>
        /// The item at the index of an array; null for a JSON null.
        /// </summary>
        public JsonData this[int index]
        {
            get
            {
                return Wrap(data[index]);
            }
        }

        /// <summary>
        /// The value of the key of an object; null for a JSON null.
        /// </summary>
        public JsonData this[string key]
        {
            get
            {
                return Wrap(data[key]);
            }
        }

        public void SetKeyValue(string key, object value)
        {
            data[key] = ToLitJson(value);
        }

        public void AddToIList(object value)
        {
            data.SetJsonType(LitJson.JsonType.Array);
            data.Add(ToLitJson(value));
        }

        public string ToJson()
        {
            return data.ToJson();
        }

        /// <summary>
        /// A string gives its own text; any other node its JSON.
        /// </summary>
        public override string ToString()
        {
            if (data.IsString)
                return (string)data;
            if (data.IsObject || data.IsArray)
                return data.ToJson();
            return data.ToString();
        }

        private static JsonData Wrap(LitJson.JsonData value)
        {
            return value == null ? null : new JsonData(value);
        }

        private static LitJson.JsonData ToLitJson(object value)
        {
            JsonData jsonData = value as JsonData;
            if (jsonData != null)
                return jsonData.data;
            return value == null ? null : new LitJson.JsonData(value);
        }
    }

    public static class JsonMapper
    {
        /// <summary>
        /// Null where the text is empty or not JSON.
        /// </summary>
        public static JsonData ToObject(string json)
        {
            try
            {
                LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
                return data == null || data.GetJsonType() == LitJson.JsonType.None ? null : new JsonData(data);
            }
            catch (LitJson.JsonException)
            {
                return null;
            }
        }

        public static JsonData Deserialize(string json)
        {
            return ToObject(json);
        }
    }
}
