// The player's settings: the user the game-server stand-in logs in, the seed of Random and the
// folder of the web-API answers. Read from settings.json beside the program; command-line flags override.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Player
{
    public sealed class Settings
    {
        public string user { get; set; } = "tester";
        public string password { get; set; } = "123456";
        public string userId { get; set; } = "1001";
        public int sfsId { get; set; } = 7;
        public long chip { get; set; } = 5000000;
        public long gold { get; set; } = 20000;
        public int vipPoint { get; set; }
        public string avatar { get; set; } = "avatar_1";
        public int unreadInbox { get; set; }
        public int promotion { get; set; } = 1;
        /// <summary>The daily VIP bonus chips of the login answer.</summary>
        public int bonusDaily { get; set; }
        /// <summary>The server's switches in the login answer: payment (every channel and card provider) and exchange.</summary>
        public bool payment { get; set; } = true;
        public bool exchange { get; set; } = true;
        public int seed { get; set; } = 1;
        /// <summary>The events of the event popup (thumb, banner, link), sent with the login answer.</summary>
        public JsonArray events { get; set; } = new JsonArray();
        /// <summary>Folder of the web API's answers, one file a call: {answers}/{Method}.json.</summary>
        public string answers { get; set; } = "";

        public static Settings Load(string path)
        {
            if (!File.Exists(path)) return new Settings();
            return JsonSerializer.Deserialize<Settings>(File.ReadAllText(path)) ?? new Settings();
        }
    }
}
