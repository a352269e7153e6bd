/*
 * An MVC exception filter that turns server errors from top-level actions into a rendered error
 * view and logs them. Child actions, errors whose HTTP code is not 500, and exceptions outside
 * ExceptionType pass through untouched. For any other exception it builds a HandleErrorInfo from
 * the route's controller and action names, sets the view as the result and marks the exception
 * handled. It writes a log entry only when a log helper is configured.
 */
using System;
using ObnoTo.Log;
using System.Web.Mvc;

namespace ObnoTo.WebUI.Attribute
{
    public class HandleException : HandleErrorAttribute, IExceptionFilter
    {
        /// <summary>
        /// 错误页视图名
        /// </summary>
        public string ErrorViewName { get; set; }

        public override void OnException(ExceptionContext filterContext)
        {
            if (filterContext == null)
            {
                throw new ArgumentNullException("filterContext");
            }

            if (filterContext.IsChildAction)
            {
                return;
            }
            Exception ex = filterContext.Exception;
            // Wrapping the exception in an HttpException yields the status of an inner
            // HttpException and 500 for most other exceptions, so a 404 HttpException is left
            // alone.
            if (new System.Web.HttpException(null, ex).GetHttpCode() != 500)
            {
                return;
            }

            if (!ExceptionType.IsInstanceOfType(ex))
            {
                return;
            }
            string controllerName = (string)filterContext.RouteData.Values["controller"];
            string actionName = (string)filterContext.RouteData.Values["action"];
            HandleErrorInfo handleModel = new HandleErrorInfo(filterContext.Exception, controllerName, actionName);

            if (string.IsNullOrEmpty(ErrorViewName))
            {
                // The default is stored on the attribute itself, so it stays set for later calls.
                ErrorViewName = "Error"; //这里是错误页的视图名称  
            }
            filterContext.Result = new ViewResult()
            {
                ViewName = ErrorViewName,
                MasterName = this.Master,
                ViewData = new ViewDataDictionary<HandleErrorInfo>(handleModel),
                TempData = filterContext.Controller.TempData
            };
            filterContext.ExceptionHandled = true;

            if (LogManager.LogHelper != null)
            {
                LogManager.LogHelper.Error(new LogInfo() { Info = actionName, ErrorInfo = ex });
            }
        }
    }
}
