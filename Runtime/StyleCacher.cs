/*
 * Builds a name-to-GUIStyle table from a GUISkin once, at construction: the skin's built-in styles
 * under fixed names, then every custom style under its own name. Lookups go through the string
 * indexer, and StyleNames returns the keys captured at that time, so styles added to the skin
 * later are not seen.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

#pragma warning disable 0219
public class StyleCacher
{

    GUISkin mySkin;
    /// <summary>
    /// Keys use the default string comparer, so lookups are case-sensitive.
    /// </summary>
    Dictionary<string, GUIStyle> _StyleTable = new Dictionary<string, GUIStyle>();

    public StyleCacher(GUISkin skin)
    {
        mySkin = skin;
        _StyleTable.Add("box", mySkin.box);
        _StyleTable.Add("button", mySkin.button);
        _StyleTable.Add("horizontalScrollbar", mySkin.horizontalScrollbar);
        _StyleTable.Add("horizontalScrollbarLeftButton", mySkin.horizontalScrollbarLeftButton);
        _StyleTable.Add("horizontalScrollbarRightButton", mySkin.horizontalScrollbarRightButton);
        _StyleTable.Add("horizontalScrollbarThumb", mySkin.horizontalScrollbarThumb);
        _StyleTable.Add("horizontalSlider", mySkin.horizontalSlider);
        _StyleTable.Add("horizontalSliderThumb", mySkin.horizontalSliderThumb);
        _StyleTable.Add("label", mySkin.label);
        _StyleTable.Add("scrollView", mySkin.scrollView);
        _StyleTable.Add("textArea", mySkin.textArea);
        _StyleTable.Add("textField", mySkin.textField);
        _StyleTable.Add("toggle", mySkin.toggle);
        _StyleTable.Add("verticalScrollbar", mySkin.verticalScrollbar);
        _StyleTable.Add("verticalScrollbarDownButton", mySkin.verticalScrollbarDownButton);
        _StyleTable.Add("verticalScrollbarThumb", mySkin.verticalScrollbarThumb);
        _StyleTable.Add("verticalScrollbarUpButton", mySkin.verticalScrollbarUpButton);
        _StyleTable.Add("verticalSlider", mySkin.verticalSlider);
        _StyleTable.Add("verticalSliderThumb", mySkin.verticalSliderThumb);
        _StyleTable.Add("window", mySkin.window);

        CustomStyles = skin.customStyles;

        for (int i = 0; i < CustomStyles.Length; i++)
        {
            // Dictionary.Add throws on a duplicate key, so a custom style named like a built-in
            // one (such as "button") or two custom styles sharing a name fail the constructor.
            _StyleTable.Add(CustomStyles[i].name, CustomStyles[i]);
        }

        // Snapshot of the keys taken once; the table is never changed after this.
        _StyleNames = _StyleTable.Keys.ToArray<string>();
    }


    public GUIStyle this[string index]
    {
        get
        {
            // An unknown name throws KeyNotFoundException instead of returning null.
            return _StyleTable[index];
        }
    }

    GUIStyle[] CustomStyles;
    string[] _StyleNames;

    public string[] StyleNames
    {
        get { return _StyleNames; }
    }




}
