/*
 * Provides a CultureInfo for locale names the runtime lacks. It takes all culture data from a
 * parent culture but reports its own name for Name, EnglishName, NativeName and DisplayName.
 */
using System;
using System.Globalization;

namespace ObriLin.Core.Localization
{
    public class CustomCultureInfo : CultureInfo
    {
        private string parent;
        private string name;

        public override string Name
        {
            get
            {
                return this.name;
            }
        }

        public override CultureInfo Parent
        {
            get
            {
                // A new parent CultureInfo is built on every read.
                return new CultureInfo(this.parent);
            }
        }

        public override string EnglishName
        {
            get
            {
                return this.name;
            }
        }

        public override string NativeName
        {
            get
            {
                return this.name;
            }
        }

        public override string DisplayName
        {
            get
            {
                return this.name;
            }
        }

        public CustomCultureInfo(string parent, string customLanguageCode) : base (parent)
        {
            // Keeping '-' out of the code makes GetParent of the composed name return parent. For
            // example, "en-US" and "acme" yield "en-US-acme", whose parent is "en-US".
            if (customLanguageCode.Contains('-'))
            {
                throw new ArgumentException("Custom language code must not contain '-' character!");
            }

            this.parent = parent;
            this.name = string.Format("{0}-{1}", parent, customLanguageCode);
        }

        public CustomCultureInfo(string name) : base(GetParent(name))
        {
            this.parent = GetParent(name);
            this.name = name;
        }

        private static string GetParent(string name)
        {
            // Cuts at the last '-', so "de-CH-acme" gives "de-CH". A name without '-' is its own
            // parent.
            var separatorIndex = name.LastIndexOf('-');
            if (separatorIndex != -1)
            {
                return name.Substring(0, separatorIndex );
            }
            return name;
        }
    }
}
