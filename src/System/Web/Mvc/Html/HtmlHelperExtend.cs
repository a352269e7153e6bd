/*
 * Declares a bool-returning check delegate over a controller and action name, and an enum choosing
 * between two cascading drop-down list styles.
 */
using System.Web.Mvc;
using ObnoTo.WebUI.DataSource;
using ObnoTo.InfoValidate;
using ObnoTo.Common;
using System.Linq.Expressions;


namespace System.Web.Mvc.Html
{
    /// <summary>
    /// 权限
    /// </summary>
    public delegate bool HasLimit(string Controller, string pAction);

    /// <summary>
    /// 级联下拉列表类型
    /// </summary>
    public enum CascadeTpye 
    {
        easyUI,
        htmlInput
        
    }


}
