/*
 * Checks the single-field input helpers. The Q* helpers run on Person with a panelType that
 * decides the required and read-only markers. The QM* helpers run on Member and write easyui
 * data-options. Each test renders one helper and matches fragments of its HTML: class names,
 * validation attributes, widths and the model's formatted value. Both fixtures are static and
 * shared across tests, so no test may change them.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc.Html;
using Xunit;

namespace ObnoTo.WebUI.Tests
{
    public class InputTests
    {
        /// <summary>
        /// Birthday carries a time of day and Amount a fraction so that the date and number
        /// formatting can be seen.
        /// </summary>
        private static readonly Person person = new Person() { Id = 5, Name = "Tom", Birthday = new DateTime(2020, 5, 6, 7, 8, 9), Operation = "save", Amount = 12.5m };

        [Fact]
        public void QCWritesValidateBoxFromHTMLInput()
        {
            // On an Add panel Name is required; the 0–20 length and the 120px width come with the
            // field.
            string html = Site.Html(person, panelType.Add).QC("Name", "Tom");
            Assert.Contains("class=\"easyui-validatebox\"", html);
            Assert.Contains("validType=\"length[0,20]\"", html);
            Assert.Contains("required=\"true\"", html);
            Assert.Contains("style=\"width:120px\"", html);
            Assert.Contains("value=\"Tom\"", html);
            // On an Empty panel the required marker is dropped.
            Assert.DoesNotContain("required", Site.Html(person, panelType.Empty).QC("Name", "Tom"));
            // Id renders as a hidden input.
            Assert.Contains("type=\"hidden\"", Site.Html(person).QC("Id", "5"));
        }

        [Fact]
        public void UpdatePanelMakesUpdateReadFieldReadOnlyWithHiddenTwin()
        {
            // On Update the field is read-only, and a hidden twin named Name_HID carries the same
            // value.
            string html = Site.Html(person, panelType.Update).QC(m => m.Name);
            Assert.Contains("readOnly=\"readOnly\"", html);
            Assert.Contains("class=\"validatebox-readonly\"", html);
            Assert.Contains("name=\"Name_HID\"", html);
            Assert.Contains("value=\"Tom\"", html);
        }

        [Fact]
        public void DateTimeBoxAndDateForFormatTheModelsValue()
        {
            var html = Site.Html(person);
            string dateTime = html.QC(m => m.Birthday);
            // The date picker format sits HTML-encoded inside the attribute, so its single quotes
            // appear as &#39;.
            Assert.Contains("WdatePicker({dateFmt:&#39;yyyy-MM-dd HH:mm:ss&#39;})", dateTime);
            Assert.Contains("value=\"2020-05-06 07:08:09\"", dateTime);
            // QDateFor drops the time part.
            Assert.Contains("value=\"2020-05-06\"", html.QDateFor(m => m.Birthday));
        }

        [Fact]
        public void ModelDictionaryPropertyGivesSelectFromDictionaryFile()
        {
            string empty = Site.Html(person, panelType.Empty).QC(m => m.Operation);
            // On an Empty panel the select opens with a blank option, marks the model's value as
            // selected and lists the dictionary entries in order.
            Assert.StartsWith("<select editable=\"false\" id=\"Operation\" name=\"Operation\"><option value=\"\"></option><option selected=\"true\" value=\"save\">保存</option><option value=\"create\">新增</option>", empty);
            Assert.Contains("<option value=\"close\">关闭</option></select>", empty);
            Assert.Contains("<option value=\"\"></option>", Site.Html(person).QC(m => m.Operation));
            string add = Site.Html(person, panelType.Add).QC(m => m.Operation);
            Assert.Contains("required=\"true\"", add);
            // On Add the select is required and the blank option is left out.
            Assert.DoesNotContain("<option value=\"\">", add);
        }

        [Fact]
        public void NumberReadOnlyTextAreaPasswordAndRangeInputs()
        {
            var html = Site.Html(person);
            string number = html.QNumberFor(m => m.Amount);
            Assert.Contains("class=\"easyui-numberbox\"", number);
            // The attributes come out in alphabetical order, which this fragment relies on.
            Assert.Contains("min=\"1\" name=\"Amount\" precision=\"2\"", number);
            Assert.Contains("value=\"12.5\"", number);
            Assert.Contains("class=\"easyui-numberspinner\"", html.QNumberSpinner("Amount", "3"));
            string readOnly = html.QReadOnlyTextboxFor(m => m.Name);
            Assert.Contains("readOnly=\"readOnly\"", readOnly);
            Assert.Contains("value=\"Tom\"", readOnly);
            string area = html.QTextArea("Name", "x", new Dictionary<string, object>() { { "class", "big" }, { "style", "color:red" } });
            Assert.StartsWith("<textarea", area);
            Assert.Contains("validType=\"length[0,20]\"", area);
            // A style passed in is appended after the helper's own width, joined by a semicolon.
            Assert.Contains("style=\"width:120px;color:red\"", area);
            Assert.Contains("type=\"password\"", html.QPassWord("Name", "p"));
            Assert.Contains("class=\"easyui-combotree\"", html.QComboTree("Name", "", null));
            // Both range boxes share the name Birthday and differ only in the _Begin and _End id
            // suffixes.
            Assert.Equal("<input class=\"easyui-datebox\" editable=\"false\" id=\"Birthday_Begin\" name=\"Birthday\" type=\"text\"></input>-<input class=\"easyui-datebox\" editable=\"false\" id=\"Birthday_End\" name=\"Birthday\" type=\"text\"></input>",
                html.QDateRangeFor(m => m.Birthday));
        }
    }

    public class QMInputTests
    {
        private static readonly Member member = new Member() { Code = "A1", Price = 3.25m, Action = "save", Day = new DateTime(2021, 2, 3) };

        [Fact]
        public void QMCForWritesValidateBoxWithDataOptionsFromHTMLText()
        {
            string html = Site.Html(member).QMCFor(m => m.Code);
            Assert.Contains("class=\"easyui-validatebox\"", html);
            // The length limit goes into data-options, and the field title becomes the
            // placeholder.
            Assert.Contains("data-options=\"validType:{length:[0,10]}\"", html);
            Assert.Contains("placeholder=\"编码\"", html);
            Assert.Contains("required=\"true\"", html);
            Assert.Contains("style=\"width:90px;\"", html);
            Assert.Contains("value=\"A1\"", html);
        }

        [Fact]
        public void ComboboxAndComboTreeLoadFromComDictUrl()
        {
            var html = Site.Html(member);
            // A DataTypeFilter in ViewData is appended to the combobox url, and each & is
            // HTML-encoded inside the attribute.
            html.ViewData["DataTypeFilter"] = "F";
            string combo = html.QMC("Dept", "D1");
            Assert.Contains("class=\"easyui-combobox\"", combo);
            Assert.Contains("url=\"/ComDict/GetComboboxItems?kind=Dept&amp;WithSpase=True&amp;WithChildren=True&amp;DataTypeFilter=F\"", combo);
            string tree = html.QMC("Area", "");
            // Area renders as a combo tree with multiple selection and only the kind in its url.
            Assert.Contains("url=\"/ComDict/GetComboTreeItems?kind=Area\"", tree);
            Assert.Contains("multiple=\"multiple\"", tree);
        }

        [Fact]
        public void ModelDictionaryComboboxFoundAndNotFound()
        {
            var html = Site.Html(member);
            string found = html.QMC("Action", "save");
            Assert.Contains("class=\"easyui-combobox\"", found);
            Assert.Contains("<option selected=\"true\" value=\"save\">保存</option>", found);
            // When no dictionary entry is found, the select holds just a blank option whose text
            // is a full-width space.
            Assert.EndsWith("<option value=\"\">　</option></select>", html.QMCombobox("Sex", ""));
        }

        [Fact]
        public void NumberSpinnerReadOnlyDateAndPasswordInputs()
        {
            var html = Site.Html(member);
            string number = html.QMNumberFor(m => m.Price, null);
            Assert.Contains("class=\"easyui-numberbox\"", number);
            Assert.Contains("precision=\"2\"", number);
            Assert.Contains("value=\"3.25\"", number);
            string spinner = html.QMNumberSpinnerFor(m => m.Count, 0, null);
            Assert.Contains("class=\"easyui-numberspinner\"", spinner);
            Assert.Contains("increment=\"1\"", spinner);
            // An increment of 1 and a max of 9 are expected although the call passes 0 and null.
            Assert.Contains("max=\"9\"", spinner);
            Assert.Contains("class=\"easyui-numberspinner\"", html.QMNumberSpinner("Count", "1"));
            Assert.Contains("class=\"easyui-numberbox\"", html.QMNumber("Price", "1"));
            string readOnly = html.QMReadOnlyTextboxFor(m => m.Code);
            Assert.Contains("readOnly=\"readOnly\"", readOnly);
            // Read-only boxes keep the validatebox class after the readonly class.
            Assert.Contains("class=\"validatebox-readonly easyui-validatebox\"", readOnly);
            Assert.Contains("class=\"validatebox-readonly easyui-validatebox\"", html.QMText("Month", "m"));
            // QMDateTime returns an HTML string object, hence the ToString call before matching.
            Assert.Contains("value=\"2021-02-03\"", html.QMDateTime<Member, DateTime>("Day", "2021-02-03", "yyyy-MM-dd").ToString());
            Assert.Contains("type=\"password\"", html.QMPassWord("Code", "x", null));
            Assert.Contains("id=\"Day_End\"", html.QMDateRangeFor(m => m.Day));
        }

        [Fact]
        public void HtmlAttributesArePrefixedToTheInputsOwn()
        {
            string html = Site.Html(member).QMeasyUIInputFor(m => m.Code, new Dictionary<string, object>() { { "class", "big" }, { "title", "t" } }).ToString();
            // A passed class is placed before the helper's own, and other attributes are kept.
            Assert.Contains("class=\"big easyui-validatebox\"", html);
            Assert.Contains("title=\"t\"", html);
            // QMText writes the given value x.
            Assert.Contains("value=\"x\"", Site.Html(member).QMText("Note", "x"));
        }
    }
}
