/*
 * Attribute selecting a radio input; only TagType differs from the shared base.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLRadio : HTMLInputBase
    {

        public override QMinputType TagType
        {
            get
            {
                return QMinputType.radio;
            }
        }
    }
}
