// Stand-in for GOSHelper.MiniJSON, not the real library: written from its one caller
// (Json.Serialize of the app config dictionary), handing on to System.Text.Json.
using System.Text.Json;

namespace GOSHelper.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj, obj?.GetType() ?? typeof(object));
        }
    }
}
