/*
 * Attribute selecting the date range control; its only job is to fix TagType to dateRang.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLDateRang : HTMLInputBase
    {
        public override QMinputType TagType
        {
            get
            {
                return QMinputType.dateRang;
            }
        }
    }
}
