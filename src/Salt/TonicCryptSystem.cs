/*
 * Loads named key sets once, in the constructor, from a JSON file under the application base
 * directory. Each top-level name's "key" entry is turned into bytes with the configured encoding
 * and wrapped in a KeyIvSet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Salt
{
    /// <summary>
    /// The game's keys by name ("application" ...), read from the setting Settings/CryptKeys.json,
    /// which the room server reads too.
    /// </summary>
    public class TonicCryptSystem
    {
        private const string SETTING_PATH = "Settings/CryptKeys.json";

        private Dictionary<string, KeyIvSet> _keyIvSets = new Dictionary<string, KeyIvSet>();

        public TonicCryptSystem()
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, SETTING_PATH));
            var sets = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(json);
            foreach (var set in sets)
            {
                _keyIvSets[set.Key] = new KeyIvSet(ModuleManager.Setting.Encoding.GetBytes(set.Value["key"]));
            }
        }

        public KeyIvSet GetKeyIvSet(string name)
        {
            KeyIvSet set;
            // An unknown name returns the default value, not an exception.
            _keyIvSets.TryGetValue(name, out set);
            return set;
        }
    }
}
