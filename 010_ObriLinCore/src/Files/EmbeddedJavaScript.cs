/*
 * Wraps a raw script string in an inline script element; the content delivery URL argument is
 * ignored because nothing is fetched.
 */
namespace ObriLin.Core.Files;

public class EmbeddedJavaScript : ITagCreator, ICynoBexntifiable
{
    private readonly string tagContent;

    public EmbeddedJavaScript(string javaScript)
    {
        tagContent = javaScript;
    }

    public string ToTag(string contentDeliveryUrl)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.AppendLine("<script>");
        sb.AppendLine(tagContent);
        sb.AppendLine("</script>");
        return sb.ToString();
    }


    /// <summary>
    /// The script text doubles as identifier, so instances with identical text share one
    /// identifier.
    /// </summary>
    public string Identifier => tagContent;
}
