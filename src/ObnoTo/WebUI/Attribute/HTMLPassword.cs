/*
 * Attribute selecting a password input; it adds nothing to the shared base settings.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLPassword : HTMLInputBase
    {
        public override QMinputType TagType
        {
            get
            {
                return QMinputType.password;
            }
        }
    }
}
