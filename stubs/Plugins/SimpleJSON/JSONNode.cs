// Stand-in for SimpleJSON's JSONNode (the library's main file is not bundled): a parsed JSON value.
// Parse reads the text through Newtonsoft.Json, so malformed text throws.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JToken _value;

        private JSONNode(JToken value)
        {
            _value = value;
        }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JToken.Parse(aJSON));
        }
    }
}
