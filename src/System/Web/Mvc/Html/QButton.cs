/*
 * Renders toolbar buttons as jQuery EasyUI link-button anchor tags for MVC views, and returns an
 * empty string for any button the supplied permission delegate rejects. The per-kind families
 * (save, add, update, delete, search, back) fix a button key and icon and pass through
 * QTButtonBase. QTButtonBase makes a plain navigation link when no JavaScript function is given
 * and a script button otherwise. Reset and close go straight to QTButton with fixed scripts. Every
 * path ends in the last QTButton overload. It works out the controller name from the current view
 * when none is passed, asks the delegate, and builds the markup. Overloads without a delegate
 * substitute one that always allows.
 */
using System;
using System.Web.Mvc;
using System.Web;
using ObnoTo.WebUI;
using ObnoTo.Log;
using System.Web.UI;
using ObnoTo.WebUI.HTMLHelper;
using ObnoTo.WebUI.Menu;
using System.Web.Routing;

namespace System.Web.Mvc.Html
{
   public static class QButton
    {

        /// <summary>
        /// With an empty controller name the final builder takes the controller from the view being
        /// rendered, so the link points to pAction on that same controller.
        /// </summary>
        public static string QTButtonSave(this HtmlHelper html,
            string pAction, HasLimit limit)
        {
            return QButton.QTButtonSave(html, string.Empty, pAction, string.Empty, limit);
        }

        public static string QTButtonSave(this HtmlHelper html,
          string Controller, string pAction, HasLimit limit, Boolean enable)
        {
            return QButton.QTButtonBase(html, "save", Controller, pAction, string.Empty, IconCls.save, limit, enable);
        }

        public static string QTButtonSave(this HtmlHelper html,
           string Controller, string pAction, HasLimit limit)
        {
            return QButton.QTButtonSave(html, Controller, pAction, string.Empty, limit);
        }

        /// <summary>
        /// Overloads taking a function but no delegate pass one that returns true for every
        /// controller and action, so the button is never hidden.
        /// </summary>
        public static string QTButtonSave(this HtmlHelper html,
            string Controller, string pAction, string Function)
        {
            return QButton.QTButtonSave(html, Controller, pAction, Function, new HasLimit((s, f) => { return true; }));
        }

        public static string QTButtonSave(this HtmlHelper html,
           string Controller, string pAction, string Function, HasLimit limit)
        {
            return QButton.QTButtonBase(html, "save", Controller, pAction, Function, IconCls.save, limit,true );
        }


        /// <summary>
        /// When enable is false the button is still rendered, only marked disabled.
        /// </summary>
        public static string QTButtonSave(this HtmlHelper html,
           string Controller, string pAction, string Function, HasLimit limit, Boolean enable)
        {
            return QButton.QTButtonBase(html, "save", Controller, pAction, Function, IconCls.save, limit, enable);
        }


        public static string QTButtonAdd(this HtmlHelper html,
         string pAction, HasLimit limit)
        {
            return QButton.QTButtonAdd(html, string.Empty, pAction, string.Empty, limit);
        }

        public static string QTButtonAdd(this HtmlHelper html,
           string Controller, string pAction, HasLimit limit)
        {
            return QButton.QTButtonAdd(html, Controller, pAction, string.Empty, limit);
        }

        public static string QTButtonAdd(this HtmlHelper html,
            string Controller, string pAction, string Function)
        {
            return QButton.QTButtonAdd(html, Controller, pAction, Function, new HasLimit((s, f) => { return true; }));
        }

        /// <summary>
        /// Example: Controller "User", pAction "Create", Function empty gives a link to
        /// /User/Create, while Function "add()" gives an anchor whose onclick runs add().
        /// </summary>
        public static string QTButtonAdd(this HtmlHelper html,
           string Controller, string pAction, string Function, HasLimit limit)
        {
            return QButton.QTButtonBase(html, "create", Controller, pAction, Function, IconCls.add, limit, true);
        }


        public static string QTButtonUpdate(this HtmlHelper html,
        string pAction, HasLimit limit)
        {
            return QButton.QTButtonUpdate(html, string.Empty, pAction, string.Empty, limit);
        }

        public static string QTButtonUpdate(this HtmlHelper html,
           string Controller, string pAction, HasLimit limit)
        {
            return QButton.QTButtonUpdate(html, Controller, pAction, string.Empty, limit);
        }

        public static string QTButtonUpdate(this HtmlHelper html,
            string Controller, string pAction, string Function)
        {
            return QButton.QTButtonUpdate(html, Controller, pAction, Function, new HasLimit((s, f) => { return true; }));
        }

        public static string QTButtonUpdate(this HtmlHelper html,
           string Controller, string pAction, string Function, HasLimit limit)
        {
            return QButton.QTButtonBase(html, "update", Controller, pAction, Function, IconCls.edit, limit, true);
        }


        public static string QTButtonDelete(this HtmlHelper html,
        string pAction, HasLimit limit)
        {
            return QButton.QTButtonDelete(html, string.Empty, pAction, string.Empty, limit);
        }

        public static string QTButtonDelete(this HtmlHelper html,
           string Controller, string pAction, HasLimit limit)
        {
            return QButton.QTButtonDelete(html, Controller, pAction, string.Empty, limit);
        }

        public static string QTButtonDelete(this HtmlHelper html,
            string Controller, string pAction, string Function)
        {
            return QButton.QTButtonDelete(html, Controller, pAction, Function, new HasLimit((s, f) => { return true; }));
        }

        public static string QTButtonDelete(this HtmlHelper html,
           string Controller, string pAction, string Function, HasLimit limit)
        {
            return QButton.QTButtonBase(html, "delete", Controller, pAction, Function, IconCls.delete, limit, true);
        }

        /// <summary>
        /// strButtonName replaces the standard "delete" label text with the caller's own.
        /// </summary>
        public static string QTButtonDelete(this HtmlHelper html,
          string Controller, string pAction, string Function, HasLimit limit, string strButtonName)
        {
            return QButton.QTButtonBase(html, "delete", Controller, pAction, Function, IconCls.delete, limit, true, strButtonName);
        }




        public static string QTButtonSearch(this HtmlHelper html,
      string pAction, HasLimit limit)
        {
            return QButton.QTButtonSearch(html, string.Empty, pAction, string.Empty, limit);
        }

        public static string QTButtonSearch(this HtmlHelper html,
           string Controller, string pAction, HasLimit limit)
        {
            return QButton.QTButtonSearch(html, Controller, pAction, string.Empty, limit);
        }

        public static string QTButtonSearch(this HtmlHelper html,
            string Controller, string pAction, string Function)
        {
            return QButton.QTButtonSearch(html, Controller, pAction, Function, new HasLimit((s, f) => { return true; }));
        }

        public static string QTButtonSearch(this HtmlHelper html,
           string Controller, string pAction, string Function, HasLimit limit)
        {
            return QButton.QTButtonBase(html, "search", Controller, pAction, Function, IconCls.search, limit, true);
        }

        /// <summary>
        /// Runs a browser-side reset of the first form on the page. The controller is still taken
        /// from the view and checked with an empty action, though the delegate used always allows.
        /// </summary>
        public static string QTButtonReset(this HtmlHelper html)
        {
            return QTButton(html, "reset", string.Empty, string.Empty, IconCls.redo, ButtonType.Button, "javascript:document.forms[0].reset()", new HasLimit((c, f) => { return true; }), true);
        }


        public static string QTButtonBack(this HtmlHelper html, string Controller, string pAction)
        {
            return QButton.QTButtonBack(html, Controller, pAction, string.Empty);
        }

        /// <summary>
        /// Back always renders, because its delegate allows everything. Without a function it is a
        /// link to Controller/pAction.
        /// </summary>
        public static string QTButtonBack(this HtmlHelper html, string Controller, string pAction, string Function)
        {
            return QButton.QTButtonBase(html, "back", Controller, pAction, Function, IconCls.back, new HasLimit((s, f) => { return true; }), true);
        }

        /// <summary>
        /// The onclick calls _closeWindow on the parent window and returns false so the "#" href is
        /// not followed.
        /// </summary>
        public static string QTButtonClose(this HtmlHelper html)
        {
            return QTButton(html, "close", string.Empty, string.Empty, IconCls.close, ButtonType.Button, "parent._closeWindow();return false;", new HasLimit((c, f) => { return true; }), true);
        }

        /// <summary>
        /// The presence of Function alone decides the button type. A non-empty script makes a
        /// Button that runs it on click, and an empty one makes a Link built from controller and
        /// action.
        /// </summary>
        private static string QTButtonBase(this HtmlHelper html, string pButtonName, string Controller, string pAction, string Function, IconCls imgPath, HasLimit limit, bool enable)
        {
            ButtonType buttontype = ButtonType.Link;
            if (!string.IsNullOrEmpty(Function))
            {
                buttontype = ButtonType.Button;
            }
            return QButton.QTButton(html, pButtonName, Controller, pAction, imgPath, buttontype, Function, limit, enable);
        }

        /// <summary>
        /// Same choice of type as the overload above, but the label is passed through as a custom
        /// view name.
        /// </summary>
        private static string QTButtonBase(this HtmlHelper html,
            string pButtonName, string Controller, string pAction,
            string Function, IconCls imgPath, HasLimit limit, bool enable, string strButtonName)
        {
            ButtonType buttontype = ButtonType.Link;
            if (!string.IsNullOrEmpty(Function))
            {
                buttontype = ButtonType.Button;
            }
            return QButton.QTButton(html, pButtonName, Controller, pAction, imgPath, buttontype, Function, limit, enable, strButtonName);
        }

        /// <summary>
        /// These shorter overloads always produce a Button type with an empty controller name, so
        /// pAction is used only for the permission check and the script in pFunction does the work.
        /// </summary>
        public static string QTButton(this HtmlHelper html, string pButtonName, string pAction, string pFunction, HasLimit limit)
        {
            return QButton.QTButton(html, pButtonName, string.Empty, pAction, IconCls.empty, ButtonType.Button, pFunction, limit, true);
        }

        public static string QTButton(this HtmlHelper html, string pButtonName, string pAction, string imgPath, string pFunction, HasLimit limit)
        {
            return QButton.QTButton(html, pButtonName, string.Empty, pAction, imgPath, ButtonType.Button, pFunction, limit, true);
        }

        public static string QTButton(this HtmlHelper html, string pButtonName, string pAction, IconCls imgPath, string pFunction, HasLimit limit)
        {
            return QButton.QTButton(html, pButtonName, string.Empty, pAction, imgPath, ButtonType.Button, pFunction, limit, true);
        }

        public static string QTButton(this HtmlHelper html, string pButtonName, string pAction, string imgPath, string pFunction, HasLimit limit, bool enable)
        {
            return QTButton(html, pButtonName, string.Empty, pAction, imgPath, ButtonType.Button, pFunction, limit, enable);
        }

        public static string QTButton(this HtmlHelper html, string pButtonName, string pAction, IconCls imgPath, string pFunction, HasLimit limit, bool enable)
        {
            return QButton.QTButton(html, pButtonName, string.Empty, pAction, imgPath, ButtonType.Button, pFunction, limit, enable);
        }

         /// <summary>
         /// Forwards with enable set to true.
         /// </summary>
         public static string QTButton(this HtmlHelper html, string pButtonName, string Controller,
            string pAction, string imgPath, ButtonType pButtonType, string pFunction, HasLimit limit)
        {
            try
            {
                return QButton.QTButton(html, pButtonName, Controller, pAction, imgPath, pButtonType, pFunction, limit, true);
            }

            catch (Exception ex)
            {
                throw ex;

            }
        }

        public static string QTButton(this HtmlHelper html, string pButtonName, string Controller,
            string pAction, IconCls imgPath, ButtonType pButtonType, string pFunction, HasLimit limit)
        {
            try
            {
                return QButton.QTButton(html, pButtonName, Controller, pAction, imgPath, pButtonType, pFunction, limit, true);
            }

            catch (Exception ex)
            {
                throw ex;

            }
        }


        /// <summary>
        /// Turns the icon into its ToString text so that both icon forms share the string-based
        /// builder below.
        /// </summary>
        public static string QTButton(this HtmlHelper html, string pButtonName, string Controller,
            string pAction, IconCls imgPath, ButtonType pButtonType, string pFunction, HasLimit limit, Boolean enable, string strButtonViewName = "")
        {
            return QButton.QTButton(html, pButtonName, Controller, pAction, imgPath.ToString(), pButtonType, pFunction, limit, enable, strButtonViewName);
        }

        /// <summary>
        /// Markup is built in a fixed order: resolve the controller, check permission, set the href
        /// or onclick, then add the disabled flag, icon and label. A rejected check returns before
        /// any attributes are set, so hidden buttons leave no markup at all.
        /// </summary>
        public static string QTButton(this HtmlHelper html, string pButtonName, string Controller,
        string pAction, string imgPath, ButtonType pButtonType, string pFunction, HasLimit limit, Boolean enable, string strButtonViewName = "")
        {
            try
            {
                
                TagBuilder tagBuilder = new TagBuilder("a");

                // EasyUI styles anchors with this class as link buttons, and plain="true" gives
                // them the flat toolbar look.
                tagBuilder.MergeAttribute("class", "easyui-linkbutton");
                tagBuilder.MergeAttribute("plain", "true");


                // The name is resolved before the permission check so the delegate always receives
                // a controller name, even when the caller passed none.
                if (string.IsNullOrEmpty(Controller))
                {
                    string typeName = html.ViewContext.Controller.ToString();
                    int lastDot = typeName.LastIndexOf('.');
                    // Controller.ToString() gives the controller's full type name, so for
                    // "App.Controllers.UserController" the last-dot index yields
                    // ".UserController". Removing "Controller" and the dot leaves "User". If the
                    // name has no dot, LastIndexOf returns -1 and Substring throws.
                    Controller = typeName.Substring(lastDot, typeName.Length - lastDot).Replace("Controller", string.Empty).Replace(".", "");
                }

                // The delegate gets the resolved controller and the action. A false result hides
                // the button entirely rather than disabling it.
                if (!limit(Controller, pAction))
                {
                    return string.Empty;
                }

                if (pButtonType == ButtonType.Link)
                {
                    String strTempHref = string.Empty;
                    // Both names present gives a root-relative route, e.g. "User" and "Save"
                    // become /User/Save. If pAction is empty the href stays an empty string.
                    if (!(string.IsNullOrEmpty(pAction)) && !(string.IsNullOrEmpty(Controller)))
                    {
                        strTempHref = string.Format("/{0}/{1}", Controller, pAction);
                    }
                    else if (!(string.IsNullOrEmpty(pAction)) && (string.IsNullOrEmpty(Controller)))
                    {
                        // The controller is normally filled in above, so this branch applies only
                        // when that name came out empty, and pAction is then used as the full
                        // href.
                        strTempHref = pAction;
                    }

                    tagBuilder.MergeAttribute("href", strTempHref);

                }
                else
                {
                    // The "#" href keeps the anchor clickable without navigating, while onclick
                    // runs the caller's script.
                    tagBuilder.MergeAttribute("href", "#");
                    tagBuilder.MergeAttribute("onclick", pFunction);
                }



                if (enable == false)
                {
                    // The disabled attribute is added alongside the other attributes, and the
                    // button's href or onclick stays in place.
                    tagBuilder.MergeAttribute("disabled", "true");
                }


                // Blank text or the text "empty" adds no icon attribute. Any other value becomes
                // an EasyUI icon class, e.g. "save" gives "icon-save".
                if(!string.IsNullOrWhiteSpace(imgPath)&&imgPath != "empty")
                {
                    tagBuilder.MergeAttribute("IconCls", string.Format("icon-{0}", imgPath));
                }
                

                // A custom view name always wins over the standard label. When both are empty the
                // anchor has no text.
                if (!string.IsNullOrEmpty(pButtonName) && string.IsNullOrEmpty(strButtonViewName))
                {
                    tagBuilder.InnerHtml = ToolButton.GetButtonText(pButtonName);
                }
                else
                {
                    tagBuilder.InnerHtml = strButtonViewName;
                }

                // TagBuilder renders the opening tag with all merged attributes, the inner HTML
                // and the closing tag as one string, ready to write into the view.
                return tagBuilder.ToString();
            }
            catch (Exception ex)
            {
                throw ex;

            }
        }


   }
}
