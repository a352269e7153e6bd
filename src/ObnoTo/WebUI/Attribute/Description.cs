/*
 * Attributes that attach a display name to a model property. QMDescription can take the name from
 * an ASP.NET global resource, using the resource type's simple name as the class key and the given
 * key, and exposes it through DescriptionText. Attribute constructors run when the attributes are
 * read through reflection, so the resource lookup happens at that point.
 */
using System;
using System.Web;
namespace ObnoTo.WebUI.Attribute
{
    /// <summary>
    /// 已弃用，这个状态，在新系统中只使用QMDescription属性。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    [Obsolete]
    public class Description : System.Attribute
    {
        public string description { get; set; }
        public Description(string pDescript)
        {
            description = pDescript;
        }
    }
    /// <summary>
    /// qm型的自定义属性。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class QMDescription : System.Attribute
    {
        /// <summary>
        /// 字段名称
        /// </summary>
        private string _Description { get; set; }
        /// <summary>
        /// 翻译文件路径
        /// </summary>
        private Type _ResourceType { get; set; }
        /// <summary>
        /// 翻译的字符串
        /// </summary>
        private string _ResourceName { get; set; }
        /// <summary>
        /// 字段名称
        /// </summary>
        public string DescriptionText
        {
            // Null when the instance was built from a resource alone and the lookup gave nothing.
            get { return _Description; }
        }
        /// <param name="pDescript">解释</param>
        public QMDescription(string pDescript)
        {
            _Description = pDescript;
        }
        /// <param name="pResourceType">资源文件名称</param>
        /// <param name="pResourceName">资源文件中的Key</param>
        public QMDescription(Type pResourceType, string pResourceName)
        {
            string output = "";
            // Any failure here, such as a null type or a resource that is not a string, is
            // swallowed and leaves output empty.
            try
            {
                // 获取资源文件的描述  
                output = (string)HttpContext.GetGlobalResourceObject(pResourceType.Name, pResourceName);
            }
            catch (Exception)
            {

            }
            // A blank or whitespace result leaves the description unset.
            if (!string.IsNullOrWhiteSpace(output))
            {
                this._Description = output;
            }
        }
        public QMDescription(string pDescript, Type pResourceType, string pResourceName)
        {
            string output = "";
            try
            {
                // 获取资源文件的描述  
                output = (string)HttpContext.GetGlobalResourceObject(pResourceType.Name, pResourceName);
            }
            catch (Exception)
            {

            }
            // The resource text wins; pDescript is used only when the lookup is blank or failed,
            // so a missing key falls back to the literal text.
            if (!string.IsNullOrWhiteSpace(output))
            {
                this._Description = output;
            }
            else
            {
                this._Description = pDescript;
            }
        }
    }
}
