using System;
using System.Web.Mvc;
using ObnoTo.Common;



namespace ObnoTo.WebUI.Attribute
{
    /// <summary>
    /// 是否允许显示
    /// </summary>
    public delegate bool IsDisplayLimit(string modelName, string itemName);
}
