/*
 * Attribute selecting a hidden field; it inherits the base settings unchanged.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLHidden : HTMLInputBase
    {
        public override QMinputType TagType
        {
            get
            {
                return QMinputType.hidden;
            }
        }
    }
}
