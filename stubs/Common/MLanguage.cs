/*
 * Replacement for the maker's ObnoTo.Common library (multi-language labels): a small working
 * stand-in written from this library's callers. A site loads the labels from an XML file whose
 * elements carry id and text attributes, e.g. <Item id="BUTTON_SAVE" text="Save" />, and sets
 * LanguageHelper.Instance.
 */
using System.Collections.Generic;
using System.Xml;

namespace ObnoTo.Common.MLanguage
{
    public class LanguageHelper
    {
        /// <summary>
        /// 当前语言，未设置时为null
        /// </summary>
        public static LanguageHelper Instance { get; set; }

        public Language Language { get; private set; }

        public LanguageHelper(string fileName)
        {
            Language = new Language(fileName);
        }
    }

    public class Language
    {
        private Dictionary<string, string> _items = new Dictionary<string, string>();

        public Language(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            foreach (XmlElement item in doc.SelectNodes("//*[@id]"))
            {
                _items[item.GetAttribute("id").ToUpper()] = item.GetAttribute("text");
            }
        }

        /// <summary>
        /// 根据ID取得文本，没有时返回空字符串
        /// </summary>
        public string GetItem(string id)
        {
            string text;
            return _items.TryGetValue(id, out text) ? text : "";
        }
    }
}
