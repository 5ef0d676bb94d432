// Stand-in for the SimpleJSON library, not that library: the members that the Agile scripts call,
// handing the JSON work on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Wrap(JToken.Parse(aJSON));
        }
    }

    public class JSONNode
    {
        internal readonly JToken token;

        internal JSONNode(JToken token)
        {
            this.token = token;
        }

        internal static JSONNode Wrap(JToken token)
        {
            JObject obj = token as JObject;
            return obj != null ? new JSONObject(obj) : new JSONNode(token);
        }

        /// <summary>The member of that name; a missing one is an empty node whose Value is "".</summary>
        public JSONNode this[string aKey]
        {
            get
            {
                JObject obj = token as JObject;
                JToken member = obj != null ? obj[aKey] : null;
                return member != null ? Wrap(member) : new JSONNode(JValue.CreateNull());
            }
        }

        /// <summary>The text of a string, number or boolean; "" for null and missing members.</summary>
        public string Value
        {
            get
            {
                JValue value = token as JValue;
                if (value == null || value.Value == null) return "";
                return value.Type == JTokenType.Boolean ? value.ToString(Formatting.None) : (string)value;
            }
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONNode(new JValue(s));
        }

        /// <summary>Compact JSON.</summary>
        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }

    public class JSONObject : JSONNode
    {
        public JSONObject() : base(new JObject())
        {
        }

        internal JSONObject(JObject obj) : base(obj)
        {
        }

        /// <summary>A key added again keeps the last value.</summary>
        public void Add(string aKey, JSONNode aItem)
        {
            ((JObject)token)[aKey] = aItem.token.DeepClone();
        }
    }
}
