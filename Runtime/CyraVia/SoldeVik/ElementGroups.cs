/*
 * Defines bit-flag element group categories and preset combinations of them, tested with bitwise
 * AND. NONE is zero, so it matches no group.
 */
using System;
using UnityEngine;

namespace CyraVia.SoldeVik {
    public static class ElementGroups {
        [Flags] [Serializable]
        public enum GroupTypes {
            NONE = 0,
            GUI = 1,
            EDITOR_GUI = 2,
            CODE = 4,
            EDITOR_CODE = 8,
            SHADER = 16,
            CUSTOM = 32
        }
        /// <summary>
        /// Combines GUI, EDITOR_GUI, CODE, EDITOR_CODE and CUSTOM, giving 47. SHADER (16) is left
        /// out, as it also is in RUNTIME_UI.
        /// </summary>
        public const GroupTypes ALL_UI = GroupTypes.GUI | GroupTypes.EDITOR_GUI | GroupTypes.CODE 
            | GroupTypes.EDITOR_CODE | GroupTypes.CUSTOM;

        public const GroupTypes RUNTIME_UI = GroupTypes.GUI | GroupTypes.EDITOR_GUI | GroupTypes.CODE 
            | GroupTypes.EDITOR_CODE | GroupTypes.CUSTOM ;

        /// <summary>
        /// Value 44. CUSTOM is in every preset, so a CUSTOM element matches each one.
        /// </summary>
        public const GroupTypes CODE = GroupTypes.CODE | GroupTypes.EDITOR_CODE | GroupTypes.CUSTOM;
        public const GroupTypes SHADER = GroupTypes.SHADER | GroupTypes.CUSTOM;
    }
}
