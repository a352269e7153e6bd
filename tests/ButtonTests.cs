/*
 * Checks the toolbar button helpers on an HtmlHelper that Site.Html builds for a Person view. Each
 * button is expected to render an anchor carrying an icon class and a caption looked up by button
 * kind. The anchor's href is either the controller/action pair or "#" with an onclick script. A
 * HasLimit delegate receives the controller and action, and a false answer turns the output into
 * an empty string. The last test installs a LanguageHelper over a temporary language file and
 * resets the static instance in a finally block so its labels don't leak into other tests.
 */
using System;
using System.IO;
using System.Web.Mvc.Html;
using ObnoTo.Common.MLanguage;
using Xunit;

namespace ObnoTo.WebUI.Tests
{
    public class ButtonTests
    {
        /// <summary>
        /// Permission delegate that grants every controller/action pair, shared by the tests that
        /// need a button to render.
        /// </summary>
        private static readonly HasLimit all = (c, a) => true;

        [Fact]
        public void SaveButtonLinksToActionOfTheViewsControllerWithDictionaryCaption()
        {
            // Only the action name is passed, so the expected href takes its controller, User,
            // from the view the helper was built for.
            string html = Site.Html(new Person()).QTButtonSave("Save", all);
            Assert.Contains("href=\"/User/Save\"", html);
            Assert.Contains("IconCls=\"icon-save\"", html);
            Assert.Contains(">保存</a>", html);
        }

        [Fact]
        public void PermissionDelegateGetsControllerAndActionAndHidesButton()
        {
            string asked = null;
            // The delegate records the pair it was asked about and refuses, so the expected output
            // is an empty string and the recorded pair is User/Delete.
            string html = Site.Html(new Person()).QTButtonDelete("Delete", (c, a) => { asked = c + "/" + a; return false; });
            Assert.Equal("", html);
            Assert.Equal("User/Delete", asked);
        }

        [Fact]
        public void FunctionMakesScriptButtonAndDisabledButtonStillRenders()
        {
            var html = Site.Html(new Person());
            string add = html.QTButtonAdd("User", "Create", "add()");
            Assert.Contains("href=\"#\"", add);
            Assert.Contains("onclick=\"add()\"", add);
            Assert.Contains(">新增</a>", add);
            // The trailing false disables the button, yet it is still expected to render with its
            // href, only marked disabled="true".
            string save = html.QTButtonSave("User", "Save", all, false);
            Assert.Contains("disabled=\"true\"", save);
            Assert.Contains("href=\"/User/Save\"", save);
        }

        [Fact]
        public void QTButtonFormsRunScriptWithIconAndCaption()
        {
            var html = Site.Html(new Person());
            string search = html.QTButton("search", "Find", IconCls.search, "find()", all);
            Assert.Contains("onclick=\"find()\"", search);
            Assert.Contains("IconCls=\"icon-search\"", search);
            Assert.Contains(">查询</a>", search);
            // Returning false in onclick keeps the anchor from navigating after the parent window
            // is asked to close.
            Assert.Contains("onclick=\"parent._closeWindow();return false;\"", html.QTButtonClose());
            Assert.Contains(">删除选中</a>", html.QTButtonDelete("User", "Delete", "del()", all, "删除选中"));
        }

        [Fact]
        public void LanguageLabelWinsOverDictionaryAndUnknownKeyThrows()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Language><Item id=\"BUTTON_BACK\" text=\"Back\" /></Language>");
            LanguageHelper.Instance = new LanguageHelper(file);
            try
            {
                var html = Site.Html(new Person());
                Assert.Contains(">Back</a>", html.QTButtonBack("User", "Index"));
                Assert.Contains(">修改</a>", html.QTButtonUpdate("User", "Edit", all));
                // print has no label in the language file written above, and the test expects an
                // Exception whose message names the key.
                Exception ex = Assert.Throws<Exception>(() => html.QTButton("print", "Print", "print()", all));
                Assert.Contains("print", ex.Message);
            }
            finally
            {
                // The instance is static, so it is cleared even when an assertion fails.
                LanguageHelper.Instance = null;
            }
        }
    }
}
