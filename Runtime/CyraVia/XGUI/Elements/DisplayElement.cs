/*
 * Declares an element subclass whose constructor only calls its base constructor.
 */
using CyraVia.SoldeVik;
using CyraVia.XGUI;

namespace CyraVia.XGUI.Elements
{
    public class DisplayElement : Element
    {


        public DisplayElement() : base()
        {

        }
    }
}
