/*
 * Carries one list entry as six string properties and one untyped model object, with no logic of
 * its own.
 */
namespace ObnoTo.WebUI.DataSource
{
    public class QListItem
    {
        public string key { get; set; }
        public string id { get; set; }
        public string code { get; set; }
        public string label { get; set; }
        public string text { get; set; }
        public string returnValue { get; set; }
        public object model { get; set; }
    }
}
