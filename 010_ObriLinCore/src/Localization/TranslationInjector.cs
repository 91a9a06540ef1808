/*
 * Default hooks for TranslateItem that do nothing. A subclass overrides the flag properties to
 * return true, plus the matching methods, to take part.
 */
using System;

namespace ObriLin.Core.Localization;

public class TranslationInjector
{
    public virtual bool PreResourceReadingHandling => false;
    public virtual bool PostResourceReadingHandling => false;

    public virtual String PreResourceReading(String input, String culture, out bool handled)
    {
        handled = false;
        return null;
    }

    public virtual String PostResourceReading(String input, String culture)
    {
        return null;
    }
}
