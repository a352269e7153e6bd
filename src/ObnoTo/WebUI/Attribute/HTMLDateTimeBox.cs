/*
 * Attribute for a date-and-time picker, with the same optional DateFormat string as HTMLDatebox.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLDateTimeBox : HTMLInputBase
    {
        public override QMinputType TagType
        {
            get
            {
                return QMinputType.datetimebox;
            }
        }

        public string DateFormat { get; set; }
    }
}
