using ObriLin.Core.Files;
using System;
using System.Security.Cryptography;

namespace ObriLin.Core.DataTemplateManagement
{
    /// <summary>
    /// A tag that is to be injected into the HTML data.
    /// Usually it configures the browsers behavior for this site.
    /// See https://developer.mozilla.org/en-US/docs/Web/HTML/Viewport_meta_element
    /// </summary>
    public class MetaTag : ITagCreator, ICynoBexntifiable
    {
        /// <summary>
        /// Default viewport for small screens; it fixes the scale at 1.0 and turns off user zoom.
        /// </summary>
        public static readonly MetaTag MobileViewport = new MetaTag("<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=no, minimal-ui\">");
        /// <summary>
        /// Fixed 1920-pixel layout width; the browser scales the page to fit the real screen.
        /// </summary>
        public static readonly MetaTag DesktopFullHdViewport = new MetaTag("<meta name=\"viewport\" content=\"width=1920\">");

        private readonly string metaTag;

        public MetaTag(string metaTag)
        {
            // Empty or whitespace-only tags are rejected because the text also serves as the
            // identifier.
            ArgumentException.ThrowIfNullOrWhiteSpace(metaTag, nameof(metaTag));
            this.metaTag = metaTag;
        }

        public string Identifier
        {
            get
            {
                return metaTag;
            }
        }

        /// <summary>
        /// The tag is static markup, so the content delivery URL is ignored.
        /// </summary>
        public string ToTag(string contentDeliveryUrl)
        {
            return metaTag;
        }

        public static MetaTag Default()
        {
            return MobileViewport;
        }
    }

}
