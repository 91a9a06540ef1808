using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// You can think of Result Pattern as an object that represents the result of an action/method.
    /// Using ResultPattern, methods will return an error value in case of failure/error or a
    /// result value in case of success.
    /// Result Pattern allows developers to simplify the code they write to ensure that they are handling the workflow and
    /// types of their code as well as preserving detailed context. This leads to more streamlined and readable code!
    /// </summary>
    /// <since>1.2.0</since>
    /// <typeparam name="R">The result type.</typeparam>
    /// <typeparam name="E">The error type.</typeparam>
    /// <typeparam name="D">The diagnostics type.</typeparam>
    public record ResultDto<R,E,D>(R res, D diag, E err)  
    {
        /// <summary>
        /// The other two parts are left at default, so the result and diagnostics read as null for
        /// reference types.
        /// </summary>
        public ResultDto(E e) : this(default!, default!, e)
        {}

        public ResultDto(R r) : this(r, default!, default!)
        {}

        /// <summary>
        /// Diagnostics may travel with a result, but not with an error.
        /// </summary>
        public ResultDto(R r, D d) : this(r, d, default!)
        {}

        /// <summary>
        /// The flags only test for null, so both can be true when the primary constructor gets a
        /// result and an error. For a value type, a default result is not null and still counts as
        /// a result.
        /// </summary>
        [MemberNotNullWhen(true, nameof(error))]
        public bool is_error => err != null;

        [MemberNotNullWhen(true, nameof(result))]
        public bool is_result => res != null;

        [MemberNotNullWhen(true, nameof(diagnostics))]
        public bool has_diagnostics => diag != null;

        public R result => res;

        public E error => err;

        public D diagnostics => diag;
    }
}
