/*
 * Attribute for a numeric input with minimum, maximum and precision settings. All three are plain
 * ints and are 0 when the attribute usage leaves them out.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    public class HTMLNumberbox : HTMLInputBase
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
