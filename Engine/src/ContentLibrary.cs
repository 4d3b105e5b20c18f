/*
 * Loads assets through one ContentManager by name, accepting the backslash paths the engine
 * writes, and keeps track of which loaded assets are still asked for.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    public class ContentLibrary
    {
        private ContentManager content;
        private HashSet<string> loadedAssets = new HashSet<string>();
        private HashSet<string> askedAssets = new HashSet<string>();

        public ContentLibrary(ContentManager content)
        {
            this.content = content;
        }

        private T Get<T>(string asset)
        {
            asset = asset.Replace('\\', '/');
            T loaded = content.Load<T>(asset);
            loadedAssets.Add(asset);
            askedAssets.Add(asset);
            return loaded;
        }

        public Texture2D GetTexture2D(string asset)
        {
            return Get<Texture2D>(asset);
        }

        public SpriteFont GetFont(string asset)
        {
            return Get<SpriteFont>(asset);
        }

        public Model GetModel(string asset)
        {
            return Get<Model>(asset);
        }

        public Effect GetEffect(string asset)
        {
            return Get<Effect>(asset);
        }

        /// <summary>
        /// Counts the loaded assets that nothing has asked for since the previous count, and starts
        /// the next count.
        /// </summary>
        public int getUnusedAssetCount()
        {
            int unused = 0;
            foreach (string asset in loadedAssets)
            {
                if (!askedAssets.Contains(asset))
                    unused++;
            }
            askedAssets.Clear();
            return unused;
        }
    }
}
