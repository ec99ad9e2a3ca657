// Stand-in for the JSONObject class bundled with the SocketIO plugin (a JSON DOM), built on Newtonsoft.Json.Linq.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Assets.Logic.JSONObject
{
    /// <summary>
    /// One JSON value. An object made with the empty constructor is JSON null until a field is
    /// added, which turns it into an object. Fields and children share their tokens, so a child
    /// taken with GetField and changed changes its parent too.
    /// </summary>
    public partial class JSONObject
    {
        private JToken _token;

        public JSONObject()
        {
            _token = JValue.CreateNull();
        }

        /// <summary>Parses JSON text; empty text gives null, and text that is not JSON gives null with a warning.</summary>
        public JSONObject(string str)
        {
            _token = Parse(str);
        }

        public JSONObject(float f)
        {
            _token = Number(f);
        }

        private JSONObject(JToken token)
        {
            _token = token;
        }

        /// <summary>True for JSON null (also a new, still empty object).</summary>
        public bool IsNull
        {
            get { return _token.Type == JTokenType.Null; }
        }

        /// <summary>The text of a string value; null for any other kind of value.</summary>
        public string str
        {
            get { return _token.Type == JTokenType.String ? (string)_token : null; }
        }

        public void AddField(string name, string val)
        {
            AddField(name, val == null ? JValue.CreateNull() : new JValue(val));
        }

        public void AddField(string name, int val)
        {
            AddField(name, new JValue(val));
        }

        public void AddField(string name, bool val)
        {
            AddField(name, new JValue(val));
        }

        public void AddField(string name, JSONObject obj)
        {
            AddField(name, obj == null ? JValue.CreateNull() : obj._token);
        }

        /// <summary>The value of a field, or null when this is not an object or has no such field.</summary>
        public JSONObject GetField(string name)
        {
            var obj = _token as JObject;
            JToken value;
            if (obj == null || !obj.TryGetValue(name, out value))
                return null;
            return new JSONObject(value);
        }

        public bool HasField(string name)
        {
            var obj = _token as JObject;
            return obj != null && obj.ContainsKey(name);
        }

        /// <summary>True when every one of the names is a field of this object.</summary>
        public bool HasFields(params string[] names)
        {
            foreach (var name in names)
            {
                if (!HasField(name))
                    return false;
            }
            return true;
        }

        /// <summary>The value as compact JSON text (a string value comes quoted and escaped).</summary>
        public override string ToString()
        {
            return _token.ToString(Formatting.None);
        }

        /// <summary>The value of a JSON boolean; false for null or any other kind of value.</summary>
        public static explicit operator bool(JSONObject o)
        {
            return o != null && o._token.Type == JTokenType.Boolean && (bool)o._token;
        }

        private void AddField(string name, JToken value)
        {
            var obj = _token as JObject;
            if (obj == null)
            {
                // JSON null (or any other non-object value) becomes an empty object first; when it
                // already sits inside a parent, the parent gets the new object in its place.
                obj = new JObject();
                if (_token.Parent != null)
                    _token.Replace(obj);
                _token = obj;
            }
            // A token that already has a parent is copied by Json.NET; a fresh one is shared.
            obj[name] = value;
        }

        private static JToken Number(double d)
        {
            if (d == System.Math.Floor(d) && d >= long.MinValue && d <= long.MaxValue)
                return new JValue((long)d);
            return new JValue(d);
        }

        private static JToken Parse(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
                return JValue.CreateNull();
            try
            {
                using (var reader = new JsonTextReader(new StringReader(str)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    var token = JToken.ReadFrom(reader);
                    // Anything after the value other than whitespace makes the text invalid.
                    if (reader.Read())
                        throw new JsonReaderException("Additional text after the JSON value.");
                    return token;
                }
            }
            catch (JsonReaderException)
            {
                UnityEngine.Debug.LogWarning("improper JSON formatting:" + str);
                return JValue.CreateNull();
            }
        }
    }
}
