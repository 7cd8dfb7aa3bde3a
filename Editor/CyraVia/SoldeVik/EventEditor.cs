/*
 * Declares a delegate type for callbacks that receive an XGUIElement.
 */
using CyraVia.SoldeVik;
using UnityEditor;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    [System.Serializable]
    public delegate void ElementEventDelegate(XGUIElement element);
}
