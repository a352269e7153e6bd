/*
 * Serializable record pairing a controller name and action name with their permission code.
 */
namespace ObnoTo.WebUI.Menu
{
    using ObnoTo.Log;
    using System;

    [Serializable]
    public class ActionInfo
    {
        public string ContorllerName { get; set; } //表示controller  

        public string ActionName { get; set; }

        public string PowerID { get; set; }
    }
}
