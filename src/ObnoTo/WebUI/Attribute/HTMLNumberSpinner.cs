/*
 * Attribute with the same minimum, maximum and precision settings as HTMLNumberbox. Its TagType
 * also reports numberbox, so code that switches on TagType treats it as a plain number box.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLNumberSpinner : HTMLInputBase
    {
        public override QMinputType TagType
        {
            get
            {
                return QMinputType.numberbox;
            }
        }

        /// <summary>
        /// 数值最小值 属性
        /// </summary>
        public int NumberMin { get; set; }

        /// <summary>
        /// 数值最大值 属性
        /// </summary>
        public int NumberMax { get; set; }

        /// <summary>
        /// 数字精度 属性
        /// </summary>
        public int NumberPrecision { get; set; }
    }
}
