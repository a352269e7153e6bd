/*
 * Reads a named dictionary from the XML file that ToolButton reads (the Dictionary app setting,
 * appended to the application base directory). The dictionary is the first element named after
 * it; each child carries key and value attributes, as the Buttons children do.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
namespace ObnoTo.WebUI.HTMLHelper
{
    public class ModelDictionaryHandler
    {
        private static string dictionaryFile = ConfigurationManager.AppSettings.Get("Dictionary");
        private ModelDictionaryHandler()
        { }
        /// <summary>
        /// 取得指定名称的字典，找不到时返回false和空字典
        /// </summary>
        /// <param name="dictionaryName">字典名称，对应配置文件中的字典</param>
        /// <param name="dictionary"></param>
        /// <returns></returns>
        public static bool TryGetModelDictionary(string dictionaryName, out Dictionary<string, string> dictionary)
        {
            dictionary = new Dictionary<string, string>();
            XmlDocument doc = new XmlDocument();
            doc.Load(AppDomain.CurrentDomain.BaseDirectory + dictionaryFile);
            XmlNode node = doc.GetElementsByTagName(dictionaryName)[0];
            if (node == null)
            {
                return false;
            }
            foreach (XmlNode n in node.ChildNodes)
            {
                dictionary.Add(n.Attributes["key"].Value, n.Attributes["value"].Value);
            }
            return true;
        }
    }
}
