/*
 * Checks time-based passwords of the form prefix, number, postfix against the local clock.
 * TryParse splits the text at its first run of digits. Valid keeps the last three digits of that
 * number, takes the final digit as an offset, and compares the remaining value with day plus
 * month, or with day plus month plus hour. Letters in the prefix choose the rule: H for the exact
 * hour, h for that hour or the next, d for the day only, and none for any of these; s adds the
 * offset to both targets. ValidHour and ValidAllDay only add letters before calling Valid.
 */
using System;
using System.Text;

namespace Selratia.Utils
{
    class TimeoutPassword
    {
        /// <summary>
        /// Kontrola platnosti timeout hesel. Hesla musí být ve tvaru prefix{sum_daymonth}{hroups}postfix, 
        /// prefix, postfix se stripuje, sum_daymonth je součet dne a měsíce v rámci aktuálniho datumu,
        /// hroups jsou hodiny aktuálního času.
        /// </summary>
        /// <param name="password">timeout heslo</param>
        /// <returns></returns>
        public static bool Valid(string password)
        {
            DateTime now = DateTime.Now;
            // Day plus month ranges from 2 to 43, so with the hour added the target is at most 66
            // and fits in the two digits left after parsing.
            int sumDayMonth = now.Day + now.Month;

            // součet dne, měsíce a aktuální hodiny; u hodinového hesla se toleruje
            // i posun o jednu hodinu (např. při změně na zimní/letní čas)
            int sumHour = sumDayMonth + now.Hour;

            string postfix;
            string prefix;
            // TryParse always sets both out strings, possibly to empty, so the Contains checks
            // below work on empty prefixes too.
            int difference = TryParse(password, out prefix, out postfix);
            // Example: "h91234x" parses to 91234; % 1000 gives 234, so ss is 4 and difference
            // becomes 23. Digits before the last three never matter.
            difference = difference % 1000;
            int ss = difference % 10;
            difference = difference / 10;
            // The s test reads the same prefix as the rule letters, so an s can combine with H, h
            // or d.
            if (prefix.Contains("s"))
            {
                sumDayMonth += ss;
                sumHour += ss;
            }
            // The checks run in this order, so H wins over h and h wins over d, and case matters.
            // With day plus month 8 at hour 15, sumHour is 23, so H accepts only 23 while h
            // accepts 23 or 22.
            if (prefix.Contains("H")) return difference == sumHour;
            if (prefix.Contains("h")) return difference == sumHour || difference + 1 == sumHour;
            if (prefix.Contains("d")) return difference == sumDayMonth;
            // With no rule letter, a match on the day, the hour or the hour before is enough.
            return difference == sumDayMonth || difference == sumHour || difference + 1 == sumHour;
        }

        /// <summary>
        /// Provede validaci hesla platného po celý den. Ve srovnání s hodinovou validací stačí pouhá změna h-d
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public static bool ValidAllDay(string password)
        {
            // Replacing every h with d and prepending d puts the day rule in force, but an
            // uppercase H in the password still takes precedence and an s still adds its offset.
            return Valid("d" + password.Replace("h", "d"));
        }

        /// <summary>
        /// Provede hodinovou validaci hesla. K h heslu je korektně zdetekováno i posunutí o hodinu.
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public static bool ValidHour(string password)
        {
            // The prepended h is always part of the prefix, but an H in the password's own prefix
            // is checked first and wins.
            return Valid("h" + password);
        }


        /// <summary>
        /// Metoda pro parsování hesla. Oddělí prefix, difference as Int32 a postfix. Difference je první souvislá
        /// číselná hodnota v hesle.
        /// </summary>
        /// <param name="pwd">neparsované heslo</param>
        /// <param name="prefix">prefix hesla</param>
        /// <param name="postfix">postfix hesla</param>
        /// <returns></returns>
        private static int TryParse(string pwd, out string prefix, out string postfix)
        {
            int number;
            StringBuilder strPrefix = new StringBuilder();
            StringBuilder strNumber = new StringBuilder();
            StringBuilder strPostfix = new StringBuilder();

            if (!int.TryParse(pwd, out number))
            {
                int t = 0;
                // The three loops share t: the non-digits before the first digit form the prefix,
                // that run of digits forms the number, and everything after it, digits included,
                // forms the postfix. "ab12c3" gives ab, 12 and c3.
                for (; t < pwd.Length && !char.IsDigit(pwd[t]); t++)
                    strPrefix.Append(pwd[t]);
                for (; t < pwd.Length && char.IsDigit(pwd[t]); t++)
                    strNumber.Append(pwd[t]);
                for (; t < pwd.Length; t++)
                    strPostfix.Append(pwd[t]);
            }

            // When the text holds no digit, the empty number fails to parse and 0 is returned.
            int.TryParse(strNumber.ToString(), out number);
            prefix = strPrefix.ToString();
            postfix = strPostfix.ToString();
            return number;
        }
    }
}
