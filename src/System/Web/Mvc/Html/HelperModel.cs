/*
 * Settings objects for EasyUI datagrids. QDGModel gathers the grid's URL, paging, selection and
 * column options; its constructor takes the initial page size from the PageSize app setting and
 * turns on immediate search. UploadGridModel narrows it to a file list whose columns are described
 * by DGColumn and Description attributes. UploadGridEntity is one file row with the upload time
 * held as text. The types sit in System.Web.Mvc.Html, so code that already imports that namespace
 * sees them without another using directive.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Configuration;
using ObnoTo.WebUI.Attribute;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// easyui-dagagrid数据表格类
    /// </summary>
    public class QDGModel
    {
        public QDGModel()
        {
            // An empty or missing PageSize setting falls back to "15"; the value stays a string
            // and is not checked as a number.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["PageSize"]))
            {
                this.InitPageSize = ConfigurationManager.AppSettings["PageSize"];
            }
            else
            {
                this.InitPageSize = "15";
            }
            this.ImmediateSearch = true;//默认立即搜索
        }
        [DisJosnDate]
        public string url { get; set; }
        [DisJosnDate]
        public bool pageCallBack { get; set; }
        [DisJosnDate]
        public string pageNumber { get; set; }
        /// <summary>
        /// pageSize is separate from InitPageSize and stays null unless set, as UploadGridModel
        /// does.
        /// </summary>
        [DisJosnDate]
        public string pageSize
        {
            get;
            set;
        }
        public string InitPageSize { get; set; }
        public string pageSort { get; set; }
        /// <summary>
        /// The backing fields give defaults that differ from bool's false: pagination, checkbox,
        /// rownumbers, POST and ActiveTab start true, while singleSelect starts false.
        /// </summary>
        bool _singleSelect = false;
        [DisJosnDate]
        public bool singleSelect
        {
            get
            {
                return _singleSelect;
            }
            set
            {
                _singleSelect = value;
            }
        }
        bool _pagination = true;
        [DisJosnDate]
        public bool pagination
        {
            get
            {
                return _pagination;
            }
            set
            {
                _pagination = value;
            }
        }
        bool _checkbox = true;
        [DisJosnDate]
        public bool checkbox
        {
            get
            {
                return _checkbox;
            }
            set
            {
                _checkbox = value;
            }
        }
        bool _rownumbers = true;
        [DisJosnDate]
        public bool rownumbers
        {
            get
            {
                return _rownumbers;
            }
            set
            {
                _rownumbers = value;
            }
        }
        bool _post = true;
        [DisJosnDate]
        public bool POST
        {
            get
            {
                return _post;
            }
            set
            {
                _post = value;
            }
        }
        public bool IsRowFilter { get; set; }
        public bool ImmediateSearch { get; set; }
        public bool ShowProgress { get; set; }
        /// <summary>
        /// Both dictionaries start null; nothing here creates them.
        /// </summary>
        public Dictionary<string, string> propertyParameter { get; set; }
        public Dictionary<string, Dictionary<string, string>> ComboBoxList { get; set; }

        /// <summary>
        /// Starts null and is not filled by this class.
        /// </summary>
        public List<ObnoTo.WebUI.Attribute.DGColumn> ColumnList { get; set; }

        bool _activeTab = true;
        public bool ActiveTab
        {
            get { return _activeTab; }
            set { _activeTab = value; }
        }
        public bool Editable { get; set; }

    }

    /// <summary>
    /// 上传文件列表数据表格类
    /// </summary>
    public class UploadGridModel : QDGModel
    {
        public UploadGridModel()
        {
            // Upload lists page by 10 rows, replacing the null pageSize, while InitPageSize still
            // follows the app setting.
            this.pageSize = "10";
        }
        [DGColumn(frozenColumns = true, Sortable = true, Width = 200)]
        [Description("文件名 ")]
        public string FileName { get; set; }
        [DGColumn(Hidden = true)]
        [Description("文件路径")]
        public string FilePath { get; set; }
        [DGColumn(frozenColumns = true, Sortable = true, Width = 200)]
        [Description("上传时间 ")]
        public DateTime UploadDateTime { get; set; }
    }

    /// <summary>
    /// 上传文件信息
    /// </summary>
    public class UploadGridEntity
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// Held as text, unlike UploadDateTime on UploadGridModel, which is a DateTime.
        /// </summary>
        public string UploadDateTime { get; set; }
    }
}
