/*
 * Attribute types that either only mark a property or tag it with an input-type value. The two
 * date attributes carry no data; the grid model classes put DisJosnDate on their settings. The
 * input-type attributes store one enum value each, and the cascade helpers read
 * QMInputTypeAttribute to require a combobox.
 */
using System;
namespace ObnoTo.WebUI.Attribute
{
    /// <summary>
    /// 防止系统自动转换json日期格式。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class DisJsonDateAttribute : System.Attribute
    {
        public DisJsonDateAttribute()
        {
        }
    }
    /// <summary>
    /// 防止系统自动转换json日期格式。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class DisJosnDate : System.Attribute
    {
        public DisJosnDate()
        {
        }
    }
    /// <summary>
    /// 指示一个控件属性的类型
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class InputTypeAttribute : System.Attribute
    {
        public InputTypeAttribute(inputType DataType)
        {
            this.DataType = DataType;
        }
        public inputType DataType { get; set; }
    }
    /// <summary>
    /// 指示一个控件属性的类型
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class QMInputTypeAttribute : System.Attribute
    {
        /// <summary>
        /// A property may carry only one of these, since AllowMultiple is false.
        /// </summary>
        public QMInputTypeAttribute(QMinputType DataType)
        {
            this.DataType = DataType;
        }
        public QMinputType DataType { get; set; }
    }
}
