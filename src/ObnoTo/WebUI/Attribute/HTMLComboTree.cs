/*
 * Attribute for a combo tree whose nodes are loaded from the ComDict tree endpoint, with Kind as
 * the only query value.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLComboTree : HTMLInputBase
    {

        public override QMinputType TagType
        {
            get
            {
                return QMinputType.combotree;
            }
        }

        /// <summary>
        /// 下拉属性 属性
        /// </summary>
        public string Kind { get; set; }

        public bool Multiple { get; set; }


        public string ComboxJsonDataUrl
        {
            get
            {
                // Unlike the HTMLCombobox URL, this one is not virtual and sends no WithSpase or
                // WithChildren flags.
                return string.Format("/ComDict/GetComboTreeItems?kind={0}", Kind);
            }
        }
    }
}
