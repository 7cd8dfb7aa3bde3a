using UnityEditor;
using UnityEngine;
using System.IO;

namespace CyraVia.SoldeVik
{
    public class XGUIEditorUtilities
    {
        public static void ExportBuiltInSkins()
        {
                // FindObjectsOfTypeAll also returns the editor's own built-in skins, so those can
                // be found by name.
                GUISkin[] skins = Resources.FindObjectsOfTypeAll<GUISkin>();
                for (int i = 0; i < skins.Length; i++)
                {
                    if (skins[i].name == "LightSkin")
                    {
                        // The skin is cloned before saving, as the built-in instance cannot itself
                        // be made into an asset.
                        GUISkin newSkin = (GUISkin)GameObject.Instantiate(skins[i]);
                        // CreateAsset overwrites any existing file at this fixed path.
                        AssetDatabase.CreateAsset(newSkin, "Assets/BuiltinLightSkin.guiskin");
                    }
                    if (skins[i].name == "DarkSkin")
                    {
                        GUISkin newSkin = (GUISkin)GameObject.Instantiate(skins[i]);
                        AssetDatabase.CreateAsset(newSkin, "Assets/BuiltinDarkSkin.guiskin");
                    }
                    Debug.Log(skins[i].name);
                }
        }

        public static void CreateLayoutFiles(XProjectSettings settings)
        {
            //Create the folder structure!
            XGUIUtilities.CreateLayoutFolderStructure(settings);

            //Now that we know we have the folders created we can quickly copy over the resource skins.
            if (settings.GUISkinType == XGUI.GUISkinType.CreateNew)
            {
                // The base skin is looked up before BaseSkinName is overwritten, as the name is
                // needed for the lookup.
                GUISkin skinToClone = XGUIUtilities.FindSkinByName(settings.BaseSkinName);

                //First we need to clone it! It will be remapped.
                GUISkin newSkin = GameObject.Instantiate(skinToClone) as GUISkin;
                // From here on the project points at its own cloned skin, named after CodeName.
                settings.BaseSkinName = settings.CodeName;

                //Then we need to save it -- we need to remove the path information the Editor is not aware of s far as App DataPath goes.
                string appDataPath = Application.dataPath.Replace(@"\", "/");
                string layoutFolder = XGUIUtilities.GetLayoutFolder(settings).Replace(@"\", "/");
                // AssetDatabase needs "Assets/..." paths; separators are normalised first so the
                // absolute prefix matches on Windows.
                string layoutFolderAssetRelative = layoutFolder.Replace(appDataPath, "Assets");

                string skinPath = Path.Combine(layoutFolderAssetRelative, settings.CodeName + ".guiskin");
               
                AssetDatabase.CreateAsset(newSkin, skinPath);
                AssetDatabase.SaveAssets();
            }
        }


    }
}
