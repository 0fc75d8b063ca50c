/*
 * A lazily created singleton that loads every sprite under a Resources path once and caches them
 * by sprite name. Later lookups by path and name are then just dictionary reads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow
{
    /// <summary> 图集管理：缓存 Resources.LoadAll&lt;Sprite&gt;(图集) 与按名字取到的精灵 </summary>
    public class PPTextureManage
    {
        private static PPTextureManage _instance;

        private Dictionary<string, Dictionary<string, Sprite>> _atlases = new Dictionary<string, Dictionary<string, Sprite>>();

        public static PPTextureManage getInstance()
        {
            if (_instance == null)
            {
                _instance = new PPTextureManage();
            }
            return _instance;
        }

        /// <summary> 预加载整个图集 </summary>
        public void LoadAtlasSprite(string atlasPath)
        {
            GetAtlas(atlasPath);
        }

        /// <summary> 图集中名为 spriteName 的精灵，没有则为 null </summary>
        public Sprite LoadAtlasSprite(string atlasPath, string spriteName)
        {
            Sprite sprite;
            GetAtlas(atlasPath).TryGetValue(spriteName, out sprite);
            return sprite;
        }

        private Dictionary<string, Sprite> GetAtlas(string atlasPath)
        {
            Dictionary<string, Sprite> atlas;
            if (_atlases.TryGetValue(atlasPath, out atlas))
            {
                return atlas;
            }
            atlas = new Dictionary<string, Sprite>();
            // A path with no sprites still caches an empty dictionary, so every later lookup for
            // it returns null without loading again.
            Sprite[] sprites = Resources.LoadAll<Sprite>(atlasPath);
            if (sprites != null)
            {
                for (int i = 0; i < sprites.Length; i++)
                {
                    // When names repeat, the first sprite returned by LoadAll is kept and later
                    // ones are skipped.
                    if (sprites[i] != null && !atlas.ContainsKey(sprites[i].name))
                    {
                        atlas.Add(sprites[i].name, sprites[i]);
                    }
                }
            }
            _atlases.Add(atlasPath, atlas);
            return atlas;
        }
    }
}
