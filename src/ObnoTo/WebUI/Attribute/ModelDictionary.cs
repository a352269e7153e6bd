/*
 * Property attribute that names a dictionary for one model property; it is allowed once per
 * property, is not inherited, and takes its name from the constructor or the setter.
 */
using System;

namespace ObnoTo.WebUI.Attribute
{
    [AttributeUsageAttribute(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class ModelDictionary : System.Attribute
    {
        public ModelDictionary()
        {
        }
     
        public ModelDictionary(string dictionaryName)
        {
            this.DictionaryName = dictionaryName;
        }
        public string DictionaryName { get; set; }//字典名称
    }
}
