/*
 * Attribute for a date picker; DateFormat is a free-form string that stays null unless set.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLDatebox : HTMLInputBase
    {

        public override QMinputType TagType
        {
            get
            {
                return QMinputType.datebox;
            }
        }

       public string DateFormat { get; set; }
    }
}
