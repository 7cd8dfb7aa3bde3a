/*
 * Replaces the default GUISkin inspector with a two-column editor: the left column lists the
 * skin's builtin and custom styles, and the right column edits the selected style's fields and
 * shows a live preview. Each OnInspectorGUI call installs the inspector's own skin into GUI.skin,
 * scans the project for every .guiskin file once, and marks the target dirty when any control
 * changes. Clicking an entry with any button other than the left one opens a context menu. That
 * menu duplicates, sorts, deletes, clears or imports entries in customStyles, or exports the skin.
 * Export copies the skin asset and points its custom-style backgrounds at copied textures in a
 * SkinImages folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using UnityEditor;

using UnityEngine;
namespace CyraVia.SoldeVik
{
    [CustomEditor(typeof(GUISkin))]
    class GUISkinInspector : Editor
    {
        /// <summary>
        /// The style currently being edited, held as a reference to the style object inside the
        /// target skin, so every field control below writes straight into the skin. Null means
        /// nothing is selected and the right column shows a prompt instead. List entries compare
        /// against it by reference to pick their highlighted look.
        /// </summary>
        GUIStyle targetStyle = null;
        /// <summary>
        /// Re-read from target at the start of every OnInspectorGUI call; menu callbacks run after
        /// that call returns and use whatever skin it last held.
        /// </summary>
        GUISkin targetSkin = null;

        /// <summary>
        /// Fold-out flags for the detail sections, flipped by their header buttons; sections set
        /// true here start open. They live in fields because IMGUI rebuilds the whole layout on
        /// every call.
        /// </summary>
        bool _DisplayTextColors = true;
        bool _DisplayBackgroundImages = true;
        bool _DisplayBorder = false;
        bool _DisplayMargin = false;
        bool _DisplayPadding = false;
        bool _DisplayOverflow = false;
        bool _DisplayFontSettings = true;
        bool _DisplayTextSettings = true;
        bool _DisplaySizeSettings = false;

        /// <summary>
        /// Fold-out flags for the two lists in the left column; the last flag controls the
        /// "Background Images - On" section.
        /// </summary>
        bool _DisplayBuiltinStyles = true;
        bool _DisplayCustomStyles = true;
        bool _DisplayOnBackgroundImages = false;

        /// <summary>
        /// Scroll offsets for the lists and the detail panel, kept across repaints so scrolling is
        /// not reset each frame.
        /// </summary>
        Vector2 _StyleScrollPos = Vector2.zero;
        Vector2 _detailScrollPos = Vector2.zero;
        /// <summary>
        /// Holds a Vector2 scroll offset in a Vector3; the implicit conversions keep z at 0 and
        /// pass x and y through BeginScrollView unchanged.
        /// </summary>
        Vector3 _CustomStyleScrollPos = Vector2.zero;

        GUIStyle newToolbarButton = null;
        GUIStyle newHeaderStyle = null;

        /// <summary>
        /// Filter for both style lists: an entry is shown when its name starts with this text,
        /// compared in lower case; an empty string shows every entry.
        /// </summary>
        string StyleSearchText = "";


        /// <summary>
        /// Returning false stops the inspector from adding its standard margins, so the two-column
        /// layout uses the full inspector width.
        /// </summary>
        public override bool UseDefaultMargins()
        {
            return false;
        }

        /// <summary>
        /// Skin used to draw this inspector; found once by loadSkin and reused on later calls.
        /// </summary>
        GUISkin mySkin;
        /// <summary>
        /// Names of the skin's fixed styles, looked up with GUISkin.GetStyle to build the builtin
        /// list; the list shows them in this order.
        /// </summary>
        public static string[] builtinGUISkinStyles = new string[]
            {
                "box",
                "button",
                "toggle",
                "label",
                "textField",
                "textArea",
                "window",
                "horizontalSlider",
                "horizontalSliderThumb",
                "verticalSlider",
                "verticalSliderThumb",
                "horizontalScrollbar",
                "horizontalScrollbarThumb",
                "horizontalScrollbarLeftButton",
                "horizontalScrollbarRightButton",
                "verticalScrollbar",
                "verticalScrollbarThumb",
                "verticalScrollbarUpButton",
                "verticalScrollbarDownButton",
                "scrollView",
            };

        /// <summary>
        /// Ensures the inspector's own skin is loaded and installs it as GUI.skin, so string style
        /// names such as "SectionHeader" and "HierarchyItem" used below resolve against it. It
        /// searches for "XGUISkin" first, then "SkinInspector", and throws when neither asset
        /// exists, which aborts the whole inspector draw.
        /// </summary>
        void loadSkin()
        {
            if (mySkin == null)
            {
                mySkin = findSkin("XGUISkin");
            }
            if (mySkin == null)
            {
                mySkin = findSkin("SkinInspector");
            }
            if (mySkin == null) throw new Exception("Missing GUISkin file for SkinInspector. Please Reinstall");
            GUI.skin = mySkin;
        }
        /// <summary>
        /// Searches the asset database with a name filter plus a GUISkin type filter and loads the
        /// first matching GUID's main asset. Returns null when nothing matches; when several skins
        /// match the name filter, only the first result is used.
        /// </summary>
        GUISkin findSkin(string name)
        {

            string[] assets = AssetDatabase.FindAssets(name + " t:GUISkin");
            if (assets.Length == 0) return null;
            else return (GUISkin)AssetDatabase.LoadMainAssetAtPath(AssetDatabase.GUIDToAssetPath(assets[0]));
        }

        /// <summary>
        /// Every .guiskin under the Assets folder, loaded once on the first draw and reused by the
        /// context menu's Import/Skin entries. It stays null until OnInspectorGUI has run.
        /// </summary>
        GUISkin[] AllSkinList;
        public override void OnInspectorGUI()
        {
            // Must run before any layout call, since the named styles below depend on GUI.skin.
            loadSkin();

            // load all skins available!
            if (AllSkinList == null)
            {
                // Scans the disk, not the asset database, recursively under the Assets folder for
                // skin files; this runs only while AllSkinList is still null.
                string[] assets = Directory.GetFiles(Application.dataPath, "*.guiskin", SearchOption.AllDirectories);
                if (assets != null)
                {
                    AllSkinList = new GUISkin[assets.Length];
                    for (int i = 0; i < assets.Length; i++)
                    {
                        // Turns an absolute file path into the project-relative form the asset
                        // database expects. Example: with dataPath "C:/Proj/Assets" and a file
                        // "C:/Proj/Assets\UI\Dark.guiskin", removing dataPath leaves
                        // "\UI\Dark.guiskin", swapping slashes gives "/UI/Dark.guiskin", and the
                        // prefix yields "Assets/UI/Dark.guiskin".
                        string projectRelativeFilePath = "Assets" + assets[i].Replace(Application.dataPath, "").Replace(@"\", "/");
                        AllSkinList[i] = (GUISkin)AssetDatabase.LoadMainAssetAtPath(projectRelativeFilePath);
                    }
                }

            }

            // Narrows labels of fields drawn with a text prefix, such as the Left/Top/Right/Bottom
            // offsets, to 50 pixels; reset at the end so other inspectors are not affected.
            EditorGUIUtility.labelWidth = 50;

            // Built only when missing, so the copies are made once rather than on every repaint.
            if (newToolbarButton == null || newHeaderStyle == null)
            {
                newToolbarButton = new GUIStyle(EditorStyles.toolbarButton);
                newToolbarButton.alignment = TextAnchor.MiddleLeft;
                newHeaderStyle = new GUIStyle(EditorStyles.centeredGreyMiniLabel);
                newHeaderStyle.fontSize = 16; newHeaderStyle.alignment = TextAnchor.MiddleCenter;
            }



            targetSkin = target as GUISkin;

            // Paired with EndChangeCheck at the bottom; a change to any control in between marks
            // the skin dirty so the edits are saved with the project.
            EditorGUI.BeginChangeCheck();


            // Outer row: a fixed 160-pixel list column on the left and the detail column taking
            // the rest.
            GUILayout.BeginHorizontal("GreyBox", GUILayout.ExpandHeight(true));
            {
                GUILayout.BeginVertical(GUILayout.Width(160));
                {
                    // Clicking a section header only flips its flag; the section is drawn or
                    // skipped on the following layout pass.
                    if (GUILayout.Button("Builtin Styles", "SectionHeader")) _DisplayBuiltinStyles = !_DisplayBuiltinStyles;
                    bool isSelected = false;

                    if (_DisplayBuiltinStyles)
                    {
                        _StyleScrollPos = GUILayout.BeginScrollView(_StyleScrollPos, GUILayout.Width(160));
                        for (int i = 0; i < builtinGUISkinStyles.Length; i++)
                        {
                            // Compared by reference: the entry is highlighted only when
                            // targetStyle is the very object GetStyle returns for this name.
                            isSelected = targetStyle == targetSkin.GetStyle(builtinGUISkinStyles[i]);


                            // Case-insensitive prefix test; for example the text "hor" keeps
                            // horizontalSlider, horizontalSliderThumb and the horizontalScrollbar
                            // entries and skips the rest.
                            if (!string.IsNullOrEmpty(StyleSearchText) && !builtinGUISkinStyles[i].ToLower().StartsWith(StyleSearchText.ToLower()))
                            {
                                continue;
                            }

                            if (GUILayout.Button(builtinGUISkinStyles[i], isSelected ? "HierarchyItemSelected" : "HierarchyItem"))
                            {
                                // Button 0 is the left mouse button and selects the style; any
                                // other button opens the context menu instead. Builtin entries
                                // pass false, so the menu leaves out sorting and deleting.
                                if (Event.current.button == 0) targetStyle = targetSkin.GetStyle(builtinGUISkinStyles[i]);
                                else showStyleRightClickMenu(targetSkin.GetStyle(builtinGUISkinStyles[i]), false);
                            }
                        }
                        GUILayout.EndScrollView();
                        GUILayout.Space(5);
                    }


                    if (GUILayout.Button("Custom Styles", "SectionHeader")) _DisplayCustomStyles = !_DisplayCustomStyles;

                    if (_DisplayCustomStyles)
                    {
                        _CustomStyleScrollPos = GUILayout.BeginScrollView(_CustomStyleScrollPos, GUILayout.Width(160));
                        // Custom styles are listed in array order, so "Arrange by Name" in the
                        // context menu changes what this loop shows.
                        for (int i = 0; i < targetSkin.customStyles.Length; i++)
                        {
                            isSelected = targetStyle == targetSkin.customStyles[i];
                            {


                                // Same prefix filter as the builtin list, applied to the style's
                                // own name.
                                if (!string.IsNullOrEmpty(StyleSearchText) && !targetSkin.customStyles[i].name.ToLower().StartsWith(StyleSearchText.ToLower()))
                                {
                                    continue;
                                }

                                if (GUILayout.Button(targetSkin.customStyles[i].name, isSelected ? "HierarchyItemSelected" : "HierarchyItem"))
                                {
                                    // Custom entries pass true, so their context menu also offers
                                    // sorting and deletion.
                                    if (Event.current.button == 0) targetStyle = targetSkin.customStyles[i];
                                    else showStyleRightClickMenu(targetSkin.customStyles[i], true);
                                }
                            }
                        }
                        GUILayout.EndScrollView();
                    }
                }
                GUILayout.EndVertical();

                GUILayout.Space(5);
                // The detail column is drawn only while a style is selected; deleting or clearing
                // styles from the menu leaves this reference as it was.
                if (targetStyle != null)
                {
                    GUILayout.BeginVertical();

                    GUILayout.BeginHorizontal();
                    GUILayout.Label("Style: " + targetStyle.name, "SectionHeader");
                    GUILayout.EndHorizontal();

                    GUILayout.BeginHorizontal("SectionPanel", GUILayout.ExpandWidth(true));
                    GUILayout.Label("Name:", "SectionLabel", GUILayout.Width(100));
                    // Renames the style in place; the new name is what the custom list shows and
                    // what the name filter tests.
                    targetStyle.name = EditorGUILayout.TextField("", targetStyle.name);
                    GUILayout.EndHorizontal();
                    // Only the editable sections scroll; the preview area below stays fixed under
                    // them.
                    _detailScrollPos = GUILayout.BeginScrollView(_detailScrollPos);
                    {
                        GUILayout.Space(5);

                        if (GUILayout.Button("TextColors", "SectionHeader")) _DisplayTextColors = !_DisplayTextColors;
                        if (_DisplayTextColors)
                        {
                            GUILayout.BeginVertical("SectionPanel");
                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Normal", GUILayout.Width(70));
                            // Text colour of each of the eight GUIStyleState slots, the four plain
                            // states first and then the four "on" states used when a control is
                            // toggled on.
                            targetStyle.normal.textColor = EditorGUILayout.ColorField(targetStyle.normal.textColor);
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Active", GUILayout.Width(70));
                            targetStyle.active.textColor = EditorGUILayout.ColorField(targetStyle.active.textColor);
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Hover", GUILayout.Width(70));
                            targetStyle.hover.textColor = EditorGUILayout.ColorField(targetStyle.hover.textColor);
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Focused", GUILayout.Width(70));
                            targetStyle.focused.textColor = EditorGUILayout.ColorField(targetStyle.focused.textColor);
                            GUILayout.EndHorizontal();

                            GUILayout.Space(5);
                            GUILayout.BeginHorizontal();
                            GUILayout.Label("OnNormal", GUILayout.Width(70));
                            targetStyle.onNormal.textColor = EditorGUILayout.ColorField(targetStyle.onNormal.textColor);
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("OnActive", GUILayout.Width(70));
                            targetStyle.onActive.textColor = EditorGUILayout.ColorField(targetStyle.onActive.textColor);
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("OnHover", GUILayout.Width(70));
                            targetStyle.onHover.textColor = EditorGUILayout.ColorField(targetStyle.onHover.textColor);
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("OnFocused", GUILayout.Width(70));
                            targetStyle.onFocused.textColor = EditorGUILayout.ColorField(targetStyle.onFocused.textColor);
                            GUILayout.EndHorizontal();

                            GUILayout.EndVertical();
                            GUILayout.Space(5);

                        }

                        if (GUILayout.Button("Background Images", "SectionHeader")) _DisplayBackgroundImages = !_DisplayBackgroundImages;
                        if (_DisplayBackgroundImages)
                        {
                            GUILayout.BeginVertical("SectionPanel");
                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Normal", GUILayout.Width(70));
                            // Scene objects are not accepted (false); clearing the field makes the
                            // as-cast yield null, which removes the background.
                            targetStyle.normal.background = EditorGUILayout.ObjectField(targetStyle.normal.background, typeof(Texture2D), false) as Texture2D;
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Active", GUILayout.Width(70));
                            targetStyle.active.background = EditorGUILayout.ObjectField(targetStyle.active.background, typeof(Texture2D), false) as Texture2D;
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Hover", GUILayout.Width(70));
                            targetStyle.hover.background = EditorGUILayout.ObjectField(targetStyle.hover.background, typeof(Texture2D), false) as Texture2D;
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Focused", GUILayout.Width(70));
                            targetStyle.focused.background = EditorGUILayout.ObjectField(targetStyle.focused.background, typeof(Texture2D), false) as Texture2D;
                            GUILayout.EndHorizontal();
                            GUILayout.EndVertical();
                            GUILayout.Space(5);
                        }
                        if (GUILayout.Button("Background Images - On", "SectionHeader")) _DisplayOnBackgroundImages = !_DisplayOnBackgroundImages;
                        if (_DisplayOnBackgroundImages)
                        {
                            GUILayout.BeginVertical("SectionPanel");
                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Normal", GUILayout.Width(70));
                            // Same four fields for the "on" states, used when a toggle-like
                            // control is in its on state.
                            targetStyle.onNormal.background = EditorGUILayout.ObjectField(targetStyle.onNormal.background, typeof(Texture2D), false) as Texture2D;
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Active", GUILayout.Width(70));
                            targetStyle.onActive.background = EditorGUILayout.ObjectField(targetStyle.onActive.background, typeof(Texture2D), false) as Texture2D;
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Hover", GUILayout.Width(70));
                            targetStyle.onHover.background = EditorGUILayout.ObjectField(targetStyle.onHover.background, typeof(Texture2D), false) as Texture2D;
                            GUILayout.EndHorizontal();

                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Focused", GUILayout.Width(70));
                            targetStyle.onFocused.background = EditorGUILayout.ObjectField(targetStyle.onFocused.background, typeof(Texture2D), false) as Texture2D;
                            GUILayout.EndHorizontal();
                            GUILayout.EndVertical();
                            GUILayout.Space(5);
                        }

                        if (GUILayout.Button("Font Settings", "SectionHeader")) _DisplayFontSettings = !_DisplayFontSettings;
                        if (_DisplayFontSettings)
                        {
                            GUILayout.BeginVertical("sectionPanel");
                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Font", GUILayout.Width(70));
                            targetStyle.font = EditorGUILayout.ObjectField(targetStyle.font, typeof(Font), false) as Font;
                            EditorGUILayout.EndHorizontal();

                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Font Size", GUILayout.Width(70));
                            // A font size of 0 tells Unity to use the font's default size.
                            targetStyle.fontSize = EditorGUILayout.IntField(targetStyle.fontSize);
                            EditorGUILayout.EndHorizontal();

                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Font Style", GUILayout.Width(70));
                            targetStyle.fontStyle = (FontStyle)EditorGUILayout.EnumPopup(targetStyle.fontStyle);
                            EditorGUILayout.EndHorizontal();

                            GUILayout.EndVertical();
                            GUILayout.Space(5);

                        }


                        if (GUILayout.Button("Border", "SectionHeader")) _DisplayBorder = !_DisplayBorder;
                        if (_DisplayBorder)
                        {
                            EditorGUILayout.BeginVertical("SectionPanel");
                            // Each edge of the RectOffset is written separately; these prefixed
                            // fields use the 50-pixel label width set above.
                            targetStyle.border.left = EditorGUILayout.IntField("Left", targetStyle.border.left);
                            targetStyle.border.top = EditorGUILayout.IntField("Top", targetStyle.border.top);
                            targetStyle.border.right = EditorGUILayout.IntField("Right", targetStyle.border.right);
                            targetStyle.border.bottom = EditorGUILayout.IntField("Bottom", targetStyle.border.bottom);
                            EditorGUILayout.EndVertical();
                            GUILayout.Space(5);
                        }

                        if (GUILayout.Button("Padding", "SectionHeader")) _DisplayPadding = !_DisplayPadding;
                        if (_DisplayPadding)
                        {
                            EditorGUILayout.BeginVertical("SectionPanel");
                            targetStyle.padding.left = EditorGUILayout.IntField("Left", targetStyle.padding.left);
                            targetStyle.padding.top = EditorGUILayout.IntField("Top", targetStyle.padding.top);
                            targetStyle.padding.right = EditorGUILayout.IntField("Right", targetStyle.padding.right);
                            targetStyle.padding.bottom = EditorGUILayout.IntField("Bottom", targetStyle.padding.bottom);
                            EditorGUILayout.EndVertical();
                            GUILayout.Space(5);
                        }

                        if (GUILayout.Button("Margin", "SectionHeader")) _DisplayMargin = !_DisplayMargin;
                        if (_DisplayMargin)
                        {
                            EditorGUILayout.BeginVertical("SectionPanel");
                            targetStyle.margin.left = EditorGUILayout.IntField("Left", targetStyle.margin.left);
                            targetStyle.margin.top = EditorGUILayout.IntField("Top", targetStyle.margin.top);
                            targetStyle.margin.right = EditorGUILayout.IntField("Right", targetStyle.margin.right);
                            targetStyle.margin.bottom = EditorGUILayout.IntField("Bottom", targetStyle.margin.bottom);
                            EditorGUILayout.EndVertical();
                            GUILayout.Space(5);
                        }

                        if (GUILayout.Button("Overflow", "SectionHeader")) _DisplayOverflow = !_DisplayOverflow;
                        if (_DisplayOverflow)
                        {
                            EditorGUILayout.BeginVertical("SectionPanel");
                            targetStyle.overflow.left = EditorGUILayout.IntField("Left", targetStyle.overflow.left);
                            targetStyle.overflow.top = EditorGUILayout.IntField("Top", targetStyle.overflow.top);
                            targetStyle.overflow.right = EditorGUILayout.IntField("Right", targetStyle.overflow.right);
                            targetStyle.overflow.bottom = EditorGUILayout.IntField("Bottom", targetStyle.overflow.bottom);
                            EditorGUILayout.EndVertical();
                            GUILayout.Space(5);
                        }

                        if (GUILayout.Button("Text Settings", "SectionHeader")) _DisplayTextSettings = !_DisplayTextSettings;
                        if (_DisplayTextSettings)
                        {
                            EditorGUILayout.BeginVertical("SectionPanel");
                            GUILayout.BeginHorizontal();
                            GUILayout.Label("Alignment", GUILayout.Width(70));
                            targetStyle.alignment = (TextAnchor)EditorGUILayout.EnumPopup(targetStyle.alignment);
                            GUILayout.EndHorizontal();


                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Clipping", GUILayout.Width(70));
                            targetStyle.clipping = (TextClipping)EditorGUILayout.EnumPopup(targetStyle.clipping);
                            EditorGUILayout.EndHorizontal();

                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Image Position", GUILayout.Width(70));
                            targetStyle.imagePosition = (ImagePosition)EditorGUILayout.EnumPopup(targetStyle.imagePosition);
                            EditorGUILayout.EndHorizontal();

                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Word Wrap", GUILayout.Width(70));
                            targetStyle.wordWrap = EditorGUILayout.Toggle(targetStyle.wordWrap);
                            EditorGUILayout.EndHorizontal();

                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Rich Text", GUILayout.Width(70));
                            targetStyle.richText = EditorGUILayout.Toggle(targetStyle.richText);
                            EditorGUILayout.EndHorizontal();

                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Content Offset", GUILayout.Width(70));
                            // Both components are read first and then written back as one new
                            // Vector2, since a component of the returned struct cannot be assigned
                            // directly.
                            float xvalue = EditorGUILayout.FloatField(targetStyle.contentOffset.x);
                            float yvalue = EditorGUILayout.FloatField(targetStyle.contentOffset.y);
                            targetStyle.contentOffset = new Vector2(xvalue, yvalue);
                            EditorGUILayout.EndHorizontal();
                            EditorGUILayout.EndVertical();
                            GUILayout.Space(5);
                        }

                        if (GUILayout.Button("Size Settings", "SectionHeader")) _DisplaySizeSettings = !_DisplaySizeSettings;
                        if (_DisplaySizeSettings)
                        {
                            EditorGUILayout.BeginVertical("SectionPanel");
                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Fixed Width", GUILayout.Width(70));
                            // A fixed width or height of 0 means the size is not fixed and is
                            // computed from the content.
                            targetStyle.fixedWidth = EditorGUILayout.FloatField(targetStyle.fixedWidth);
                            EditorGUILayout.EndHorizontal();

                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Fixed Height", GUILayout.Width(70));
                            targetStyle.fixedHeight = EditorGUILayout.FloatField(targetStyle.fixedHeight);
                            EditorGUILayout.EndHorizontal();

                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Stretch Width", GUILayout.Width(70));
                            targetStyle.stretchWidth = EditorGUILayout.Toggle(targetStyle.stretchWidth);
                            EditorGUILayout.EndHorizontal();

                            EditorGUILayout.BeginHorizontal();
                            GUILayout.Label("Stretch Height", GUILayout.Width(140));
                            targetStyle.stretchHeight = EditorGUILayout.Toggle(targetStyle.stretchHeight);
                            EditorGUILayout.EndHorizontal();
                            GUILayout.EndVertical();
                        }
                    }
                    GUILayout.EndScrollView();

                    // The preview controls draw with targetStyle itself, so each edit shows at
                    // once; their return values are ignored and the previews change nothing.
                    GUILayout.Label("Style Preview", "PanelHeader");
                    EditorGUILayout.BeginVertical("SectionPanel", GUILayout.ExpandWidth(true));
                    GUILayout.Label("Label Preview", targetStyle);
                    GUILayout.TextField("Textfield Preview", targetStyle);
                    GUILayout.Button("Button Preview", targetStyle);
                    GUILayout.EndVertical();

                    GUILayout.EndVertical();
                }
                else
                {
                    // Shown when no style is selected, in place of the detail column.
                    GUILayout.BeginHorizontal();
                    GUILayout.Space(20);
                    GUILayout.Label("Please select a style from the list of available styles to the left", "ErrorBox");
                    GUILayout.Space(20);
                    GUILayout.EndHorizontal();
                }


            }
            GUILayout.EndHorizontal();
            // Setting 0 restores the editor's default label width.
            EditorGUIUtility.labelWidth = 0;
            // True if any control since BeginChangeCheck changed, including list clicks and
            // section toggles.
            if (EditorGUI.EndChangeCheck())
            {
                EditorUtility.SetDirty(targetSkin);
            }
        }
        void displaySectionToggle(ref bool toggle)
        {
            var icon = toggle ? "ol minus" : "ol plus";
            if (GUILayout.Button(EditorGUIUtility.IconContent(icon), EditorStyles.label, GUILayout.Width(18)))
            {
                toggle = !toggle;
            }
        }


        /// <summary>
        /// Builds the context menu for one style entry. Each item is a lambda run later by the
        /// editor, after this method and OnInspectorGUI have returned, so the items act on
        /// targetSkin as it is at that time and on the captured style object.
        /// </summary>
        void showStyleRightClickMenu(GUIStyle style, bool isCustom)
        {
            var menu = new GenericMenu();
            menu.AddItem(new GUIContent("Duplicate"), false, () => duplicateStyle(style));
            menu.AddSeparator("");
            if (isCustom)
            {
                // Replaces customStyles with a new array sorted by name; Delete keeps every entry
                // that is not the same object as the clicked style.
                menu.AddItem(new GUIContent("Arrange by Name"), false, () => targetSkin.customStyles = targetSkin.customStyles.OrderBy(s => s.name).ToArray());
                menu.AddItem(new GUIContent("Delete"), false, () => targetSkin.customStyles = targetSkin.customStyles.Where(s => s != style).ToArray());
            }

            menu.AddSeparator("");
            // Reflects over the public static properties of EditorStyles; only those whose type is
            // GUIStyle become Import/Editor Styles entries.
            PropertyInfo[] properties = typeof(EditorStyles).GetProperties(BindingFlags.Static | BindingFlags.Public);
            for (int i = 0; i < properties.Length; i++)
            {
                // A per-iteration copy of the index; the lambda would otherwise capture the loop
                // variable shared by all iterations and read its final value.
                int propertyIndex = i;
                if (properties[i].PropertyType == typeof(GUIStyle))
                    menu.AddItem(new GUIContent("Import/Editor Styles/" + properties[i].Name), false, () => importStyleFromProperty(properties[propertyIndex]));
            }

            if (AllSkinList != null)
            {
                for (int i = 0; i < AllSkinList.Length; i++)
                {
                    for (int n = 0; n < AllSkinList[i].customStyles.Length; n++)
                    {
                        // Per-iteration copies of both indices for the same reason, so each menu
                        // entry imports the style it was labelled with.
                        int currentI = i;
                        int currentN = n;
                        menu.AddItem(
                            new GUIContent("Import/Skin/" + AllSkinList[i].name + "/" + AllSkinList[i].customStyles[n].name), false,
                            () =>
                            {
                                // Importing from another skin appends a copy through
                                // duplicateStyle; the source skin is left unchanged.
                                duplicateStyle(AllSkinList[currentI].customStyles[currentN]);
                            });
                    }
                }
            }


            menu.AddSeparator("");
            // Replaces the list with an empty array, removing every custom style at once.
            menu.AddItem(new GUIContent("Clear ALL Custom Styles"), false, () => targetSkin.customStyles = new GUIStyle[0]);
            menu.AddSeparator("");
            menu.AddItem(new GUIContent("Export Skin"), false, () => ExportSkin(targetSkin));

            // Shows the menu at the mouse position; the chosen item runs its lambda afterwards.
            menu.ShowAsContext();
        }

        /// <summary>
        /// Appends a copy of an EditorStyles style to the target skin. GetValue with null targets
        /// reads the static property. The copy is named after the source style with "(clone)"
        /// appended: a style named "button" becomes "button(clone)". A null property returns
        /// without changing anything.
        /// </summary>
        void importStyleFromProperty(PropertyInfo propertyInfo)
        {
            if (propertyInfo == null) return;
            GUIStyle importStyle = (GUIStyle)propertyInfo.GetValue(null, null);
            var cstyles = targetSkin.customStyles;
            // Array.Resize builds a new, longer array, so the result must be assigned back to
            // customStyles for the skin to hold it.
            Array.Resize(ref cstyles, cstyles.Length + 1);
            cstyles[cstyles.Length - 1] = new GUIStyle(importStyle);
            cstyles[cstyles.Length - 1].name = importStyle.name + "(clone)";
            targetSkin.customStyles = cstyles;
            EditorUtility.SetDirty(targetSkin);

        }
        /// <summary>
        /// Appends a copy of the given style, named with "(clone)" appended, to the end of
        /// customStyles. Duplicating the same style twice produces two entries with the same name.
        /// The copy constructor makes the new entry separate from the source.
        /// </summary>
        void duplicateStyle(GUIStyle style)
        {
            var cstyles = targetSkin.customStyles;
            Array.Resize(ref cstyles, cstyles.Length + 1);
            cstyles[cstyles.Length - 1] = new GUIStyle(style);
            cstyles[cstyles.Length - 1].name = style.name + "(clone)";
            targetSkin.customStyles = cstyles;
            EditorUtility.SetDirty(targetSkin);

        }
        /// <summary>
        /// Saves a copy of the skin at a path chosen by the user, then points its custom styles'
        /// state backgrounds at copies of their textures in a SkinImages folder beside that path.
        /// The dictionary maps each destination path to its loaded texture, so each file is copied
        /// only once per export.
        /// </summary>
        private void ExportSkin(GUISkin skinToExport)
        {
            // store texture assets in a dictionary for quick lookup
            Dictionary<string, Texture2D> textureAssets = new Dictionary<string, Texture2D>();

            // Default file name is the skin's name with any ".guiskin" removed; cancelling the
            // dialog returns an empty string and ends the export.
            string outputpath = EditorUtility.SaveFilePanel("Export GUISkin", Application.dataPath, skinToExport.name.Replace(".guiskin", ""), "guiskin");
            if (string.IsNullOrEmpty(outputpath)) return;

            // Same path conversion as in OnInspectorGUI.
            string projectRelativeFilePath = "Assets" + outputpath.Replace(Application.dataPath, "").Replace(@"\", "/");

            // Example: "Assets/UI/Dark.guiskin" gives the file name "Dark.guiskin", the directory
            // "Assets/UI/" and the texture folder "Assets/UI/SkinImages/".
            string assetFilename = Path.GetFileName(projectRelativeFilePath);
            string assetDirpath = projectRelativeFilePath.Replace(assetFilename, "");


            // get the path. This assumes this object is stored in assets.
            string texturepath = assetDirpath + "SkinImages/";

            // The skin is saved and copied first, and all texture rewiring below is done on the loaded copy.
            AssetDatabase.SaveAssets();
            // Pending changes to the source skin are saved first, so the copy contains them.
            AssetDatabase.CopyAsset(AssetDatabase.GetAssetPath(skinToExport), projectRelativeFilePath);

            // make a directory for the textures; the refresh imports it, so the texture copies below
            // have a folder the asset database knows
            if (!Directory.Exists(texturepath)) { Directory.CreateDirectory(texturepath); AssetDatabase.Refresh(); }

            // From here on only the copy is changed; the inspected skin keeps its original texture
            // references.
            GUISkin workingSkin = (GUISkin)AssetDatabase.LoadMainAssetAtPath(projectRelativeFilePath); //this is the target GUISkin

            // Destination path of the texture being handled; it is also the dictionary key.
            string assetPathName;
            // Only custom styles are walked, and only their active, hover, normal and focused
            // backgrounds; other styles keep the references copied with the skin.
            for (int i = 0; i < workingSkin.customStyles.Length; i++)
            {


                if (workingSkin.customStyles[i].active.background != null)
                {
                    Texture2D texture = workingSkin.customStyles[i].active.background;
                    string filename = Path.GetFileName(AssetDatabase.GetAssetPath(texture));
                    if (filename != "unity editor resources") // a builtin editor texture is not exported
                    {
                        // The key is built from the file name alone, so textures with the same
                        // file name from different folders map to one destination, and later ones
                        // reuse the first copy.
                        assetPathName = texturepath + filename;

                        // Already copied in this export: reuse the loaded copy without copying the
                        // file again.
                        if (textureAssets.ContainsKey(assetPathName))
                        {
                            workingSkin.customStyles[i].active.background = textureAssets[assetPathName];
                        }
                        else
                        {
                            // Copies the texture into SkinImages, loads the copy and records it
                            // before pointing the style at it.
                            AssetDatabase.CopyAsset(AssetDatabase.GetAssetPath(workingSkin.customStyles[i].active.background), assetPathName);
                            Texture2D targetAsset = (Texture2D)AssetDatabase.LoadMainAssetAtPath(assetPathName);
                            textureAssets.Add(assetPathName, targetAsset);

                            workingSkin.customStyles[i].active.background = targetAsset;
                            // Marks the copy dirty so its changed texture reference is written
                            // out.
                            EditorUtility.SetDirty(workingSkin);
                        }
                    }
                }
                // Hover background, handled the same way as the active one.
                if (workingSkin.customStyles[i].hover.background != null)
                {
                    Texture2D texture = workingSkin.customStyles[i].hover.background;
                    string filename = Path.GetFileName(AssetDatabase.GetAssetPath(texture));
                    if (filename != "unity editor resources") // a builtin editor texture is not exported
                    {
                        assetPathName = texturepath + filename;

                        // Reuses a texture that an earlier style or state already copied.
                        if (textureAssets.ContainsKey(assetPathName))
                        {
                            workingSkin.customStyles[i].hover.background = textureAssets[assetPathName];
                        }
                        else
                        {
                            // First use of this file name: copy, load, point the hover state at
                            // the copy, then record it.
                            AssetDatabase.CopyAsset(AssetDatabase.GetAssetPath(workingSkin.customStyles[i].hover.background), assetPathName);
                            Texture2D targetAsset = (Texture2D)AssetDatabase.LoadMainAssetAtPath(assetPathName);
                            workingSkin.customStyles[i].hover.background = targetAsset;

                            textureAssets.Add(assetPathName, targetAsset);

                            EditorUtility.SetDirty(workingSkin);
                        }
                    }

                }
                // Normal background, same copy-or-reuse pattern.
                if (workingSkin.customStyles[i].normal.background != null)
                {
                    Texture2D texture = workingSkin.customStyles[i].normal.background;
                    string filename = Path.GetFileName(AssetDatabase.GetAssetPath(texture));
                    if (filename != "unity editor resources") // a builtin editor texture is not exported
                    {
                        assetPathName = texturepath + filename;
                        if (textureAssets.ContainsKey(assetPathName))
                        {
                            workingSkin.customStyles[i].normal.background = textureAssets[assetPathName];
                        }
                        else
                        {
                            // Copy, load and record the texture before it is reused by later
                            // styles.
                            AssetDatabase.CopyAsset(AssetDatabase.GetAssetPath(workingSkin.customStyles[i].normal.background), assetPathName);
                            Texture2D targetAsset = (Texture2D)AssetDatabase.LoadMainAssetAtPath(assetPathName);
                            workingSkin.customStyles[i].normal.background = targetAsset;
                            textureAssets.Add(assetPathName, targetAsset);
                            EditorUtility.SetDirty(workingSkin);
                        }
                    }
                }
                // Focused background, same copy-or-reuse pattern.
                if (workingSkin.customStyles[i].focused.background != null)
                {

                    Texture2D texture = workingSkin.customStyles[i].focused.background;
                    string filename = Path.GetFileName(AssetDatabase.GetAssetPath(texture));
                    if (filename != "unity editor resources") // a builtin editor texture is not exported
                    {
                        assetPathName = texturepath + filename;
                        if (textureAssets.ContainsKey(assetPathName))
                        {
                            workingSkin.customStyles[i].focused.background = textureAssets[assetPathName];
                        }
                        else
                        {
                            // Copy, load and point the focused state at the copy, then record it
                            // for later styles.
                            AssetDatabase.CopyAsset(AssetDatabase.GetAssetPath(workingSkin.customStyles[i].focused.background), assetPathName);
                            Texture2D targetAsset = (Texture2D)AssetDatabase.LoadMainAssetAtPath(assetPathName);
                            workingSkin.customStyles[i].focused.background = targetAsset;

                            textureAssets.Add(assetPathName, targetAsset);
                            EditorUtility.SetDirty(workingSkin);
                        }
                    }
                }
            }

            // Marks the copy dirty once more, including when no texture was rewired; nothing here
            // saves assets after the rewiring.
            EditorUtility.SetDirty(workingSkin);
        }


    }
}
