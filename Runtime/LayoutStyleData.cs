/*
 * Holds a GUISkin and lazily fetches an image and a style from it on first use, caching each one.
 */
using UnityEngine;

public class LayoutStyleData
{

    GUISkin _TargetSkin;
    public GUISkin TargetSkin { get { return _TargetSkin; } }

    Texture2D field_image;
    /// <summary>
    /// Loads from Resources only while the cached texture is null, so a failed load is retried on
    /// every access.
    /// </summary>
    public Texture2D Field_Image { get { if (field_image == null) field_image = (Resources.Load(_FieldName_imgpath) as Texture2D); return field_image; } }

    string _FieldName_imgpath = "";

    GUIStyle _StyleName;
    /// <summary>
    /// Looks up the style named "StyleName" in the skin on first access.
    /// </summary>
    public GUIStyle StyleName { get { if (_StyleName == null) _StyleName = _TargetSkin.GetStyle("StyleName"); return _StyleName; } }

    public LayoutStyleData(GUISkin skin)
    {
        _TargetSkin = skin;
    }
}
