/*
 * Looks up title text by key in a shared static dictionary, returning an empty string when the
 * dictionary is unset or lacks the key.
 */
using System.Collections.Generic;

namespace ObnoTo.WebUI.Util
{
    public class AssistInfoHelper
    {
        /// <summary>
        /// 编码标题信息数组
        /// </summary>
        public static Dictionary<string, string> TitleInfoArray { get; set; }

        public static string GetTiteInfo(string key)
        {
            string titleInfo = "";
            // When the dictionary is set, a null key makes ContainsKey throw.
            if (TitleInfoArray != null && TitleInfoArray.ContainsKey(key))
            {
                titleInfo = TitleInfoArray[key];
            }

            return titleInfo;
        }
    }
}
