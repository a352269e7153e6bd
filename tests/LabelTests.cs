/*
 * Checks the label helpers QMV and QV, the language-file lookup and the Code 128 barcode helper.
 * Each case builds a fresh HtmlHelper through Site.Html, and the panel type it passes decides
 * whether a required field gets the red star. The language test swaps the static
 * LanguageHelper.Instance and restores it to null, so later tests see no language file.
 */
using System.IO;
using System.Web;
using System.Web.Mvc.Html;
using ObnoTo.Common.MLanguage;
using Xunit;

namespace ObnoTo.WebUI.Tests
{
    public class LabelTests
    {
        private const string Star = "<span style=\"color:#FF0000\">*</span>";

        [Fact]
        public void QMVStarsRequiredFieldUnlessPanelIsReadonly()
        {
            // Add and an absent panel type both star the required Code field. Readonly drops the
            // star, whether the property comes from an expression or a PropertyInfo.
            Assert.Equal(Star + "编码", Site.Html(new Member(), panelType.Add).QMV(m => m.Code));
            Assert.Equal("编码", Site.Html(new Member(), panelType.Readonly).QMV(m => m.Code));
            Assert.Equal("编码", Site.Html(new Member(), panelType.Readonly).QMV(typeof(Member).GetProperty("Code")));
            Assert.Equal(Star + "编码", Site.Html(new Member()).QMV(m => m.Code));
        }

        [Fact]
        public void QMDescriptionFallsBackToGivenTextWithoutResource()
        {
            // Price's QMDescription names a resource type and a key that has no text, so the given
            // text is used. Dept has no QMDescription, so its property name is used.
            Assert.Equal("名称", Site.Html(new Member()).QMV(m => m.Price));
            Assert.Equal("Dept", Site.Html(new Member()).QMV(m => m.Dept));
        }

        [Fact]
        public void QVStarsRequiredFieldAndLimitHidesLabel()
        {
            var html = Site.Html(new Person(), panelType.Add);
            Assert.Equal(Star + "姓名", html.QV(m => m.Name));
            Assert.Equal("生日", html.QV(m => m.Birthday));
            // The limit delegate gets the model and property names and returns false only for
            // Person.Name, which makes QV return an empty string.
            Assert.Equal("", html.QV(m => m.Name, (model, item) => model != "Person" || item != "Name"));
            Assert.Equal("姓名", Site.Html(new Person(), panelType.Readonly).QV(m => m.Name));
            Assert.Equal(Star + "姓名", Site.Html(new Person()).QV(m => m.Name));
        }

        [Fact]
        public void LanguageLabelReplacesDescription()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Language><Item id=\"MEMBER_CODE\" text=\"Code\" /><Item id=\"Person_Birthday\" text=\"Birthday\" /></Language>");
            LanguageHelper.Instance = new LanguageHelper(file);
            try
            {
                Assert.Equal(Star + "Code", Site.Html(new Member(), panelType.Add).QMV(m => m.Code));
                Assert.Equal("Birthday", Site.Html(new Person()).QV(m => m.Birthday));
                Assert.Equal("Code", Site.Html(new Member()).GetLanguageLabel("member_code"));
                Assert.Equal("", QMEncode.GetLanguageLabel("NONE"));
            }
            finally
            {
                LanguageHelper.Instance = null;
            }
            // Once Instance is null again, a key that resolved above yields an empty string.
            Assert.Equal("", QMEncode.GetLanguageLabel("MEMBER_CODE"));
        }

        [Fact]
        public void BarCode128AddsStartChecksumAndStop()
        {
            // The output is HTML-encoded, so it is decoded before the start, checksum and stop
            // characters are searched.
            string html = Site.Html(new Person()).BarCode128("AB", 20);
            Assert.Contains("font-size:20px", html);
            // 104 + 33*1 + 34*2 = 205, 205 % 103 = 102, 102 + 100 = 202
            Assert.Contains("\u00CCAB\u00CA\u00CE</span>", HttpUtility.HtmlDecode(html));
        }
    }
}
