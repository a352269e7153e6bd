/*
 * Contract for fetching QListItem lists by a kind string, with parameters given either as a
 * name-value collection or as positional strings.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using ObnoTo.Common;

namespace ObnoTo.WebUI.DataSource
{
    /// <summary>
    /// 数据源获取接口。
    /// </summary>
    public interface IDataGeter
    {
        /// <summary>
        /// 按类别与参数集合获取数据列表。
        /// </summary>
        /// <returns>数据列表。</returns>
        IList<QListItem> GetList(string kind,NameValueCollection ps);
        /// <summary>
        /// 按类别与参数获取数据列表。
        /// </summary>
        /// <returns>数据列表。</returns>
        IList<QListItem> GetList(string kind, params string [] ps);
        /// <summary>
        /// Returns a string for a data kind; no format or rule for unknown kinds is fixed here.
        /// </summary>
        string GetDataUrl(string dataKind);
        string GetSelectUrl(string dataKind);
    }

}
