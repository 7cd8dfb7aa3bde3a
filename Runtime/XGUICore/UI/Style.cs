/*
 * Style extends ElementProperties and also holds a separate ElementProperties instance.
 */
using UnityEngine;
#pragma warning disable 0219
namespace XGUICore.UI
{
    public class Style : ElementProperties
    {
        protected ElementProperties _Properties;
    }
}
