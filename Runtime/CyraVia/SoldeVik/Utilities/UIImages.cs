/*
 * Caches textures loaded from Resources under XGUI/Images, keyed by the caller's relative path;
 * GetImage fills the shared dictionary on the first successful load, and Destroy empties it so
 * later calls load again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CyraVia.SoldeVik.Utilities{
    public static class UIImages
    {
        public static Dictionary<string, Texture2D> Library = new Dictionary<string, Texture2D>();
        

        public static Texture2D GetImage(string path)
        {
            // Only successful loads are cached, so a missing image is searched in Resources again
            // on every call.
            if (Library.ContainsKey(path)) return Library[path];
            else
            {
                Texture2D tex = Resources.Load<Texture2D>("XGUI/Images/" + path);
                if (tex == null)
                {
                    Debug.Log("Unable to find Image: XGUI/Images/" + path);
                    return null;
                }
                else
                {
                    Library[path] = tex;
                    return tex;
                }
            }
        }

        public static void Destroy()
        {
            Library.Clear();
        }
    }
}
