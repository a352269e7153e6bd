/*
 * Turns a button key into caption text. The language helper's BUTTON_ label wins when it is not
 * empty; otherwise the caption comes from a key/value table loaded lazily from an XML file, and a
 * key found in neither place throws. The XML file name comes from the Dictionary app setting and
 * is appended to the application base directory.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using ObnoTo.InfoValidate;
using ObnoTo.Common.MLanguage;
namespace ObnoTo.WebUI.HTMLHelper
{
    public class ToolButton
    {
        private static Dictionary<string, string> _toolButton = new Dictionary<string, string>();
        /// <summary>
        /// Read once, when the type is first used; a missing or empty setting makes SetToolButton
        /// throw.
        /// </summary>
        private static string dictionaryFile = ConfigurationManager.AppSettings.Get("Dictionary");
        private ToolButton()
        { }
        /// <summary>
        /// 设值
        /// </summary>
        private static void SetToolButton()
        {
            if (!string.IsNullOrEmpty(dictionaryFile))
            {
                string path = AppDomain.CurrentDomain.BaseDirectory;
                XmlDocument doc = new XmlDocument();
                doc.Load(path + dictionaryFile);
                XmlNode node = doc.GetElementsByTagName("Buttons")[0];
                // Each child of the first Buttons element must carry key and value attributes;
                // Dictionary.Add throws on a repeated key.
                foreach (XmlNode n in node.ChildNodes)
                {
                    _toolButton.Add(n.Attributes["key"].Value, n.Attributes["value"].Value);
                }
            }
            else
            {
                throw new Exception("未在webconfig中指定配置文件的路径");
            }
        }
        /// <summary>
        /// 根据指定的value取得字典的中文文本值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetButtonText(string value)
        {
            // An empty table triggers loading, so a file whose Buttons element has no children is
            // read again on every call; the lock lets one request fill the table at a time.
            lock (_toolButton)
            {
                if (_toolButton.Count == 0)
                {
                    SetToolButton();
                }
            }
            string buttonText = string.Empty;
            // For value "save" the label looked up is BUTTON_SAVE, since GetLanguageLabel
            // upper-cases the ID.
            string LanguageID = "button_" + value;
            string languageLabel = GetLanguageLabel(LanguageID);
            if (!string.IsNullOrEmpty(languageLabel))
            {
                return languageLabel;
            }
            if (_toolButton.TryGetValue(value, out buttonText))
            {
                return buttonText;
            }
            else
            {
                throw new Exception(string.Format("未在{0}中指定{1}的值", dictionaryFile, value));
            }
        }
        private static string GetLanguageLabel(string labelID)
        {
            // Without a language helper instance the label is empty and the XML table decides the
            // result.
            if (LanguageHelper.Instance == null) { return ""; }
            return LanguageHelper.Instance.Language.GetItem(labelID.ToUpper());
        }
    }
}
