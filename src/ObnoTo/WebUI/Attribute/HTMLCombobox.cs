/*
 * Attribute for a dropdown combobox whose items are loaded from the ComDict endpoint. Kind,
 * WithSpase and WithChildren all go into the query string built by ComboxJsonDataUrl.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLCombobox : HTMLInputBase
    {
        public HTMLCombobox()
        {
            // Both flags start true, so the URL carries True for each unless the attribute usage
            // sets them to false.
            WithSpase = true;
            WithChildren = true;
        }

        public override QMinputType TagType
        {
            get
            {
                return QMinputType.combobox;
            }
        }

       public bool Multiple { get; set; }

       /// <summary>
       /// 下拉属性 属性
       /// </summary>
       public string Kind { get; set; }

       /// <summary>
       /// 初始空格  属性
       /// </summary>
       public bool WithSpase { get; set; }

        /// <summary>
       /// 下拉属性 属性
       /// </summary>
       public bool WithChildren { get; set; }

       public virtual string ComboxJsonDataUrl
       {
           get
           {
               // Booleans format as True or False, so Kind "Sex" with the defaults gives
               // /ComDict/GetComboboxItems?kind=Sex&WithSpase=True&WithChildren=True.
               return string.Format("/ComDict/GetComboboxItems?kind={0}&WithSpase={1}&WithChildren={2}", Kind, WithSpase, WithChildren);
           }
       }
    }
}
