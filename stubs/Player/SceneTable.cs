// The scene table: each scene's root components (named by type), and the rules for the inspector
// fields that the scene fills in a way the default wiring doesn't (see SceneBuilder).
using System.Collections.Generic;

namespace Player
{
    public static class SceneTable
    {
        public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
        {
        };

        public static readonly Dictionary<string, Rule> Rules = new Dictionary<string, Rule>
        {
        };
    }
}
