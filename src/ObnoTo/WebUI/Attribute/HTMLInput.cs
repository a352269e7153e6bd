/*
 * Property attribute with a flat set of input settings (length, numeric range and precision, size,
 * date format, validation type) for one model property. It stands apart from the HTMLInputBase
 * family and sets no defaults, so any int left unset is 0 and any bool is false.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    [AttributeUsageAttribute(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class HTMLInput : System.Attribute
    {

        public string Util { get; set; }

        public int MaxLength { get; set; }

        public int precision { get; set; }
        public int NumberMin { get; set; }

        public int NumberMax { get; set; }

        public bool UpdateRead { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool required { get; set; }
        /// <summary>
        /// 默认日期类型格式
        /// </summary>
        public string FormatDate { get; set; }

        public string JsonUtl { get; set; }

        public bool multiple { get; set; }

        public string onSelect { get; set; }

        //格式验证类型
        public QDataType DataType { get; set; }

        //自定义验证类型
        public string CustomType { get; set; }
    }
}
