/*
 * Guard helpers that throw when an argument is null, empty or blank. Each message names the
 * parameter and, through CallerMemberName, the calling method. Callers pass only the value and its
 * name, and the compiler fills in the member name unless one is passed explicitly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Selratia.Framework.Architecture
{
    public static class Check
    {
        /// <summary>
        /// Throws ArgumentNullException when obj is null. For a parameter named item checked inside
        /// Add, the message passed is "item method name: 'Add'".
        /// </summary>
        public static void ArgumentNullCheck(object obj, string name, [CallerMemberName]string callerMemberName = null)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException(name, MessageWithCallerMemberName(name, callerMemberName));
            }
        }

        /// <summary>
        /// Behaves exactly as ArgumentNullCheck, including the exception type and the message.
        /// </summary>
        public static void NullCheck(object obj, string name, [CallerMemberName] string callerMemberName = null)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException(name, MessageWithCallerMemberName(name, callerMemberName));
            }
        }

        /// <summary>
        /// Throws ArgumentException for the all-zero Guid. The parameter name appears only in the
        /// message and not in ParamName, and a missing caller name prints as empty quotes.
        /// </summary>
        public static void ArgumentIsNotEmpty(System.Guid guid, string name, [CallerMemberName]string callerMemberName = null)
        {
            if (guid == System.Guid.Empty)
            {
                throw new System.ArgumentException("Argument should not be Guid.Empty: " + name + ", method name: '" + (callerMemberName ?? "") + "'");
            }
        }

        /// <summary>
        /// An empty string also raises ArgumentNullException, not ArgumentException.
        /// </summary>
        public static void ArgumentStringIsNotNullOrEmpty(string parameter, string parameterName, [CallerMemberName]string callerMemberName = null)
        {
            if (string.IsNullOrEmpty(parameter))
            {
                throw new System.ArgumentNullException(parameterName, MessageWithCallerMemberName(parameterName, callerMemberName));
            }
        }

        /// <summary>
        /// Also rejects strings made only of white space, such as a single tab, with the same
        /// ArgumentNullException.
        /// </summary>
        public static void ArgumentStringIsNotNullOrWhiteSpace(string parameter, string parameterName, [CallerMemberName]string callerMemberName = null)
        {
            if (string.IsNullOrWhiteSpace(parameter))
            {
                throw new System.ArgumentNullException(parameterName, MessageWithCallerMemberName(parameterName, callerMemberName));
            }
        }

        /// <summary>
        /// Null and empty both throw ArgumentNullException. The caller name is passed on, so the
        /// null message names the original method rather than this one. Because
        /// IEnumerable&lt;object&gt; relies on covariance, a List&lt;string&gt; can be passed
        /// directly but a List&lt;int&gt; cannot. Any() reads at most one element.
        /// </summary>
        public static void ArgumentListIsNotNullOrEmpty(IEnumerable<object> list, string listName, [CallerMemberName]string callerMemberName = null)
        {
            ArgumentNullCheck(list, listName, callerMemberName);
            if (!list.Any())
            {
                throw new System.ArgumentNullException(listName, MessageWithCallerMemberName(listName, callerMemberName));
            }
        }

        /// <summary>
        /// A null caller name concatenates as empty, giving for example "list method name: ''".
        /// </summary>
        private static string MessageWithCallerMemberName(string parameterName, string callerMemberName)
        {
            return parameterName + " method name: '" + callerMemberName + "'";
        }
    }
}
