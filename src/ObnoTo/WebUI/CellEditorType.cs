/*
 * Lists the editor kinds a grid cell may use, from none to currencybox.
 */
namespace ObnoTo.WebUI
{
    //表格编辑器类型
    public enum CellEditorType
    {
        none,
        text,
        checkbox,
        combobox,
        datebox,
        numberbox,
        currencybox
    }
}
