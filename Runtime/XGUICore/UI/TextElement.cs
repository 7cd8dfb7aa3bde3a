/*
 * Declares an internal class in XGUICore.UI that has no members.
 */
using UnityEngine;


#pragma warning disable 0219
namespace XGUICore.UI
{
    class TextElement
    {

    }
}
