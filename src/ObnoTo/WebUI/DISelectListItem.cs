using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObnoTo.Common;
namespace ObnoTo.WebUI
{
    /// <summary>
    /// 输入类型
    /// </summary>
    public enum inputType
    {
        /// <summary>
        /// 编码
        /// </summary>
        encode = 0,
        /// <summary>
        /// 文本输入框
        /// </summary>        
        text = 1,
        /// <summary>
        /// 多行输入框
        /// </summary>    
        textArea = 2,
        /// <summary>
        /// 密码输入框
        /// </summary>    
        password = 3,
        /// <summary>
        /// 下拉列表
        /// </summary>    
        combobox = 4,
        /// <summary>
        /// 下拉树
        /// </summary>    
        combotree = 5,
        /// <summary>
        /// 日期格式
        /// </summary>    
        datebox = 6,
        /// <summary>
        /// 日期与时间日期格式
        /// </summary>    
        dateTimeBox = 7,
        /// <summary>
        /// 范围日期
        /// </summary>    
        dateRang = 8,
        /// <summary>
        /// 多选按钮
        /// </summary>    
        checkBox = 9,
        /// <summary>
        /// 单选按钮
        /// </summary>    
        radio = 10,
        /// <summary>
        /// 隐藏字段
        /// </summary>    
        hidden = 11,
        /// <summary>
        /// 数字大小
        /// </summary>    
        numberbox=12,
        /// <summary>
        /// 数字范围(Step 将增加)
        /// </summary>    
        numberspinner=13    
    }

    /// <summary>
    /// 输入框的限制条件
    /// </summary>
    public enum Inputeditable
    {
        /// <summary>
        /// 可编辑
        /// </summary>
        editable = 0,
        /// <summary>
        /// 不可编辑
        /// </summary>
        disable = 1
    }
}
