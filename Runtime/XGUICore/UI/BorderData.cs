/*
 * Declares a struct whose only member is a nested BorderType enum.
 */
using UnityEngine;

namespace XGUICore.UI {
    public struct BorderData {
        public enum BorderType { None, Solid }
    }
}
