/*
 * String key constants; const values are compiled into the code that uses them.
 */
namespace ObnoTo.WebUI
{
    public class StaticVariable
    {
        /// <summary>
        /// 指示面板显示时的样式
        /// </summary>
        public const string panelType = "panelType";

        public const string selectEmpty = "selectEmpty";
        
    }
}
