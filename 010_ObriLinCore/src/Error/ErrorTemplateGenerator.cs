using System;
using System.Linq;
using System.Text;

namespace ObriLin.Core.Error
{
    class ErrorTemplateGenerator
    {
        /// <summary>
        /// Returns the template for a generic error.
        /// </summary>
        /// <param name="errorMessage">The error message to use in the template.</param>
        public static String GenericTemplate(String errorMessage)
        {
            var sb = new StringBuilder();
            sb.Append(
                "<div style=\"background-color: white; color:red; font-family: Helvetica, Arial, Sans-Serif; width:100%; height:100%; overflow: auto;\">");
            sb.Append("<strong>Error</strong>");
            sb.Append("<p>");
            sb.Append(errorMessage);
            sb.Append("</p>");
            sb.Append("</div>");

            return sb.ToString();
        }
    }
}
