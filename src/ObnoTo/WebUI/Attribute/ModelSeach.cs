/*
 * Marker attribute; with no AttributeUsage it may decorate any target.
 */
using System;
namespace ObnoTo.WebUI.Attribute
{
    public class ModelSeach : System.Attribute
    {
        public ModelSeach()
        {
        }
    }
}
