using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using ObnoTo.Common;

namespace ObnoTo.WebUI.DataSource
{
    //
    // 摘要:
    //     数据源获取接口。
    public interface IDataGeter
    {
        //
        // 摘要:
        //     按类别与参数集合获取数据列表。
        //
        // 返回结果:
        //     数据列表。
        IList<QListItem> GetList(string kind,NameValueCollection ps);
        //
        // 摘要:
        //     按类别与参数获取数据列表。
        //
        // 返回结果:
        //     数据列表。
        IList<QListItem> GetList(string kind, params string [] ps);
        string GetDataUrl(string dataKind);
        string GetSelectUrl(string dataKind);
    }

}
