/*
 * Supplies the models that the helper tests render, and their attributes drive the output.
 * InputType, HTMLInput and DGColumn feed the edit form and grid helpers. The HTMLText,
 * HTMLCombobox and QMDescription family feeds the QM helpers. QMInputType plus HTMLInput.JsonUtl
 * feeds the obsolete cascade. Required flags become the red star, Description or QMDescription
 * becomes label text, and Kind or JsonUtl becomes the data URL a combobox loads from.
 */
using System;
using ObnoTo.WebUI.Attribute;

namespace ObnoTo.WebUI.Tests
{
    /// <summary>
    /// A page model for the HTMLInput / InputType helpers and the grids.
    /// </summary>
    public class Person
    {
        /// <summary>
        /// Hidden, so QPEditFor writes it as a hidden input after the panel instead of in a table
        /// cell.
        /// </summary>
        [InputType(inputType.hidden)]
        [DGColumn(PrimaryKey = true, Hidden = true)]
        public int Id { get; set; }

        /// <summary>
        /// Required, so its label is starred in Add and Update panels but not in Readonly ones.
        /// </summary>
        [InputType(inputType.text)]
        [HTMLInput(required = true, MaxLength = 20, UpdateRead = true, Width = 120)]
        [DGColumn(Width = 120, Sortable = true, frozenColumns = true)]
        [Description("姓名")]
        public string Name { get; set; }

        [InputType(inputType.dateTimeBox)]
        [HTMLInput]
        [DGColumn(Width = 100, FormatDate = "yyyy-MM-dd")]
        [Description("生日")]
        public DateTime Birthday { get; set; }

        [InputType(inputType.combobox)]
        [HTMLInput(required = true)]
        [ModelDictionary("Buttons")]
        [Description("操作")]
        public string Operation { get; set; }

        /// <summary>
        /// No InputType, so the edit form gives it a label but an empty input cell.
        /// </summary>
        [HTMLInput(precision = 2, NumberMin = 1, NumberMax = 100)]
        [Description("金额")]
        public decimal Amount { get; set; }
    }

    /// <summary>
    /// A page model for the HTMLInputBase helpers.
    /// </summary>
    public class Member
    {
        [HTMLText(MaxLength = 10, Required = true, Placeholder = "编码")]
        [QMDescription("编码")]
        public string Code { get; set; }

        /// <summary>
        /// The resource key has no text, so the label falls back to the first argument.
        /// </summary>
        [HTMLNumberbox(NumberPrecision = 2)]
        [QMDescription("名称", typeof(Member), "MissingKey")]
        public decimal Price { get; set; }

        /// <summary>
        /// Kind is the dictionary name the cascade puts in its reload URL, as kind=Dept or
        /// kind=Team.
        /// </summary>
        [HTMLCombobox(Kind = "Dept")]
        public string Dept { get; set; }

        [HTMLCombobox(Kind = "Team")]
        public string Team { get; set; }

        [HTMLComboTree(Kind = "Area", Multiple = true)]
        public string Area { get; set; }

        [HTMLCombobox]
        [ModelDictionary("Buttons")]
        public string Action { get; set; }

        [HTMLCombobox]
        [ModelDictionary]
        public string Sex { get; set; }

        [HTMLNumberSpinner(NumberMax = 9)]
        public decimal Count { get; set; }

        [HTMLDatebox(DateFormat = "yyyy/MM/dd")]
        public DateTime Day { get; set; }

        [HTMLText(ReadOnly = true)]
        public string Month { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// A nested model, so percept ids come from the full expression path, as Owner_Name.
        /// </summary>
        public Person Owner { get; set; }
    }

    /// <summary>
    /// A page model for the obsolete QCascade helpers, which read QMInputTypeAttribute.
    /// </summary>
    public class Region
    {
        [QMInputType(QMinputType.combobox)]
        [HTMLInput(JsonUtl = "/Region/Provinces")]
        public string Province { get; set; }

        [QMInputType(QMinputType.combobox)]
        [HTMLInput(JsonUtl = "/Region/Cities")]
        public string City { get; set; }

        /// <summary>
        /// Not a combobox, so it may only be a cascade target that takes a value.
        /// </summary>
        [QMInputType(QMinputType.validateBox)]
        public string Zip { get; set; }

        /// <summary>
        /// A combobox with no JsonUtl, which leaves the cascade URL empty when it is the target.
        /// </summary>
        [QMInputType(QMinputType.combobox)]
        public string County { get; set; }
    }

    /// <summary>
    /// A row of the editable grid.
    /// </summary>
    public class OrderLine
    {
        /// <summary>
        /// Key column, hidden in the grid.
        /// </summary>
        [DGColumn(PrimaryKey = true, Hidden = true)]
        public int LineId { get; set; }

        [DGColumn(Editor = CellEditorType.combobox, required = true, Width = 80)]
        [Description("产品")]
        public string Product { get; set; }

        /// <summary>
        /// Edited with a numberbox, validated as a number, and its header spans two rows.
        /// </summary>
        [DGColumn(Editor = CellEditorType.numberbox, validType = "number", rowspan = 2)]
        [Description("数量")]
        public int Qty { get; set; }
    }
}
