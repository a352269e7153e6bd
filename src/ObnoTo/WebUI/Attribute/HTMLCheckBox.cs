/*
 * Attribute selecting a checkbox input; only TagType differs from the shared base.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLCheckBox : HTMLInputBase
    {
        public override QMinputType TagType
        {
            get
            {
                return QMinputType.checkBox;
            }
        }
    }
}
