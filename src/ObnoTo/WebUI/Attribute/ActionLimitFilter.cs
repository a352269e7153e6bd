/*
 * Action filter attribute that records a display text and, optionally, a target controller and
 * action parsed from a short URL.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using ObnoTo.InfoValidate;
namespace ObnoTo.WebUI.Attribute
{
    public class ActionLimitFilter
    : FilterAttribute, IActionFilter
    {
        public string SpecialFlag { get; set; }
        public string Display { get; set; }
        public string controller { get; set; }
        public string action { get; set; }

        public ActionLimitFilter(string pDisplay)
        {
            Display = pDisplay;
        }
        public ActionLimitFilter(string pDisplay, string Url) : this(pDisplay)
        {
            // Empty segments are dropped, so "Home/Index" and "/Home/Index/" both give controller
            // Home and action Index; one segment, or three or more, throws.
            string[] s = Url.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
            if (s.Count() == 2)
            {
                controller = s[0]; action = s[1];
            }
            else
            {
                throw new Exception("跳转的URL有误");
            }
        }

        void IActionFilter.OnActionExecuted(System.Web.Mvc.ActionExecutedContext filterContext)
        {

        }
        void IActionFilter.OnActionExecuting(System.Web.Mvc.ActionExecutingContext filterContext)
        {

        }
    }
}
