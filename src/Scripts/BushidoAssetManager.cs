/*
 * Maps sprite names to Resources paths through a JSON name cache loaded in Awake, and loads
 * sprites on demand by name. Instance creates its own GameObject on first use, and clearing the
 * field in OnDestroy lets a later access create a new one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    public class BushidoAssetManager : MonoBehaviour
    {

        static BushidoAssetManager _instance;
        List<Sprite> _spriteCaches = new List<Sprite>();

        Dictionary<string, string> _namesDictionary = new Dictionary<string, string>();

        public static BushidoAssetManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    // AddComponent runs Awake at once on this new active object, so the name
                    // dictionary is filled before Instance returns.
                    _instance = new GameObject("AssetManager").AddComponent<BushidoAssetManager>();
                }
                return _instance;
            }
        }

        void Awake()
        {
            var doc = Resources.Load("NameCache") as TextAsset;
            _namesDictionary = Logic.LogicBushido.Tools.Utils.FromJson<Dictionary<string, string>>(doc.text);
        }

        void OnDestroy()
        {
            _instance = null;
        }
        public Sprite GetSprite(string name)
        {
            if (_namesDictionary.ContainsKey(name))
            {
                // Loads every sprite at the mapped path on each call; no result is kept between
                // calls.
                Sprite[] spritesArray = Resources.LoadAll<Sprite>(_namesDictionary[name]);
                // First throws if no sprite at that path has exactly this name; names missing from
                // the cache return null instead.
                return spritesArray.First(x => x.name.Equals(name));
            }
            return null;
        }
    }
}
