/*
 * ContentResult that returns the given string as a text/html response.
 */
using Microsoft.AspNetCore.Mvc;

namespace ObriLin.Web.ContentResults
{
    internal class HtmlResult : ContentResult
    {
        public HtmlResult(string script)
        {
            Content = script;
            ContentType = "text/html";
        }
    }
}
