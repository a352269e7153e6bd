/*
 * Attribute for a multi-line text area, adding height and maximum length; both are 0 when not set.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLTextArea : HTMLInputBase
    {
        public override QMinputType TagType
        {
            get
            {
                return QMinputType.textArea;
            }
        }


       public int Height { get; set; }

       public int MaxLength { get; set; }
    }
}
