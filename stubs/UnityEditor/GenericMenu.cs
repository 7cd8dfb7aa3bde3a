// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
// A context menu keeps its items until one is chosen through UnityEditor.StandIn.EditorHost.Choose.
using System.Collections.Generic;
using UnityEditor.StandIn;
using UnityEngine;

namespace UnityEditor
{
    public sealed class GenericMenu
    {
        public delegate void MenuFunction();

        internal class Item
        {
            internal string text;
            internal bool on;
            internal bool separator;
            internal MenuFunction func;
        }

        internal readonly List<Item> items = new List<Item>();

        public void AddItem(GUIContent content, bool on, MenuFunction func)
        {
            items.Add(new Item { text = content.text, on = on, func = func });
        }

        public void AddSeparator(string path)
        {
            items.Add(new Item { text = path, separator = true });
        }

        public void ShowAsContext()
        {
            EditorHost.OpenMenu = this;
        }
    }
}
