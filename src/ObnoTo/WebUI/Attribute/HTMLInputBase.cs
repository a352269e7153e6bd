/*
 * Abstract base for the per-control attributes: each subclass fixes its control kind through
 * TagType, while width, read-only, required and IME settings are shared here.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    [AttributeUsageAttribute(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public abstract class HTMLInputBase : System.Attribute
    {
        public HTMLInputBase()
        {
            // Every subclass starts at a width of 90 unless the attribute usage sets Width.
            this.Width = 90;
        }
       public abstract QMinputType TagType { get; }

       /// <summary>
       /// 控件宽度属性
       /// </summary>
       public int Width { get; set; }

       /// <summary>
       /// 控件只读属性
       /// </summary>
       public bool ReadOnly { get; set; }

       /// <summary>
       /// 控件必填属性
       /// </summary>
       public bool Required { get; set; }

       /// <summary>
       /// 关闭输入法输入
       /// </summary>
       public bool CloseIme { get; set; }
    }
}
