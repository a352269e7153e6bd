/*
 * Attribute that marks a property as a validate-box text input, adding a length limit,
 * placeholder, data-type validation, an Ajax URL and a custom validation type to the shared base
 * settings.
 */
using System;
using ObnoTo.Common;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLText : HTMLInputBase
    {
        public override QMinputType TagType
        {
            get
            {
                return QMinputType.validateBox;
            }
        }

       /// <summary>
       ///  输入长度 属性
       /// </summary>
       public int MaxLength { get; set; }
       /// <summary>
       /// 输入框提示 属性
       /// </summary>
       public string Placeholder { get; set; }

         /// <summary>
       /// 输入框数据类型 属性
       /// </summary>
       public QDataType DataType { get; set; }
       /// <summary>
       /// 输入框Ajax URL  属性
       /// </summary>
       public string AjaxUrl { get; set; }

       /// <summary>
       /// A plain string, so no check ties it to DataType.
       /// </summary>
       public string CustomType { get; set; }
    }
}
