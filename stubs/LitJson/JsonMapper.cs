// A stand-in for LitJson, which no registry serves: the members the game calls, the parsing handed on to Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json) => new JsonData(JToken.Parse(json));
    }

    public class JsonData
    {
        readonly JToken token;

        internal JsonData(JToken token) { this.token = token; }

        /// <summary>
        /// A missing key wraps null here; LitJson throws.
        /// </summary>
        public JsonData this[string name] => new JsonData(token[name]);
        public JsonData this[int index] => new JsonData(token[index]);
        public int Count => ((JContainer)token).Count;

        // A string gives its text.
        public override string ToString() => token.Type == JTokenType.String ? (string)token : token.ToString();
    }
}
