/*
 * ContentResult that returns the given string with the application/javascript content type.
 */
using Microsoft.AspNetCore.Mvc;

namespace ObriLin.Web.ContentResults
{
    public class JavaScriptResult : ContentResult
    {
        public JavaScriptResult(string script)
        {
            Content = script;
            ContentType = "application/javascript";
        }
    }
}
