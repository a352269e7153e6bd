using System.ComponentModel;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObnoTo.Common;

namespace ObnoTo.WebUI
{
    /// <summary>
    /// 弹出框图标
    /// </summary>
    public enum IconCls
    {
        /// <summary>
        /// 空的
        /// </summary>
        [Description("")]
        empty,
        /// <summary>
        /// 添加
        /// </summary>
        [Description("icon-add")]
        add,
        /// <summary>
        /// 编辑
        /// </summary>        
        [Description("icon-edit")]
        edit,
        /// <summary>
        /// 删除
        /// </summary>
        [Description("icon-delete")]
        delete,
        /// <summary>
        /// 上传
        /// </summary>
        [Description("icon-upload")]
        upload,
        /// <summary>
        /// 下载
        /// </summary>
        [Description("icon-download")]
        download,
        /// <summary>
        /// 详细
        /// </summary>
        [Description("icon-detail")]
        detail,
        /// <summary>
        /// 设置、配置
        /// </summary>
        [Description("icon-config")]
        config,
        /// <summary>
        /// 清除
        /// </summary>
        [Description("icon-remove")]
        remove,
        /// <summary>
        /// 保存
        /// </summary>
        [Description("icon-save")]
        save,
        /// <summary>
        /// 剪贴
        /// </summary>
        [Description("icon-cut")]
        cut,
        /// <summary>
        /// 响应，[肯定]
        /// </summary>
        [Description("icon-ok")]
        ok,
        /// <summary>
        /// 响应，[否定]
        /// </summary>
        [Description("icon-no")]
        no,
        /// <summary>
        /// 无效，[关闭]，[取消]
        /// </summary>
        [Description("icon-cancel")]
        cancel,
        /// <summary>
        /// 重新加载数据
        /// </summary>
        [Description("icon-reload")]
        reload,
        /// <summary>
        /// 搜索
        /// </summary>
        [Description("icon-search")]
        search,
        /// <summary>
        /// 打印
        /// </summary>
        [Description("icon-print")]
        print,
        /// <summary>
        /// 帮助
        /// </summary>
        [Description("icon-help")]
        help,
        /// <summary>
        /// 撤消
        /// </summary>
        [Description("icon-undo")]
        undo,
        /// <summary>
        /// 重做
        /// </summary>
        [Description("icon-redo")]
        redo,
        /// <summary>
        /// 模板
        /// </summary>
        [Description("icon-template")]
        template,
        /// <summary>
        /// 停止
        /// </summary>
        [Description("icon-stop")]
        stop,
        /// <summary>
        /// 恢复
        /// </summary>
        [Description("icon-recover")]
        recover,
        /// <summary>
        /// 返回
        /// </summary>
        [Description("icon-back")]
        back,
        /// <summary>
        /// 刷新
        /// </summary>
        [Description("icon-reload")]
        Refresh,
        /// <summary>
        /// 刷新界面
        /// </summary>
        [Description("icon-redo")]
        RefreshStop,
        /// <summary>
        /// 重置
        /// </summary>
        [Description("icon-reset")]
        reset,
        /// <summary>
        /// 发布
        /// </summary>
        [Description("icon-release")]
        release,
        /// <summary>
        /// 发电子邮箱
        /// </summary>
        [Description("icon-mail")]
        mail,
        /// <summary>
        /// 取消（状态）
        /// </summary>
        [Description("icon-cancle")]
        cancle,
        /// <summary>
        /// 更新数据
        /// </summary>
        [Description("icon-editdata")]
        editdata,
        /// <summary>
        /// 关闭
        /// </summary>
        [Description("icon-close")]
        close
    }

    /// <summary>
    /// Panel的展示形式
    /// </summary>
    public enum panelType
    {
        /// <summary>
        /// 查询条件
        /// </summary>
        Seach,
        /// <summary>
        /// 已查询的List
        /// </summary>
        List,
        /// <summary>
        /// 明细增加
        /// </summary>
        Add,
        /// <summary>
        /// 明细更新
        /// </summary>
        Update,
        /// <summary>
        /// 明细查看
        /// </summary>
        View,
        /// <summary>
        /// 空的
        /// </summary>
        Empty,
        /// <summary>
        /// 只读
        /// </summary>
        Readonly
    }


}
