/*
 * Holds the shared key string DataTypeFilter in a public static field.
 */
using System;
namespace ObnoTo.WebUI.Common
{
    public class QMWebUIConstants
    {
        public QMWebUIConstants() { }
        public static String URL_DATATYPEFILTER = "DataTypeFilter";
    }
}
