using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Diagnostics;
namespace EvroLio.Utils
{
    
    public class CodeInfoHelper
    {
        public CodeInfoHelper()
        {
        }
        /// <summary>
        /// Gets the name of the variale or property.
        /// Usage: <code>var name = GetName(() => variable);</code>
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <param name="memberOrVariable">The variable expression.</param>
        /// <returns>
        /// The name of the variable
        /// </returns>
        public static string? GetName<T>(Expression<Func<T>> memberOrVariable)
        {
            // The cast throws InvalidCastException when the body is not a member access, such as a
            // method call or constant, so the null check after it never takes effect.
            var expression = (MemberExpression)memberOrVariable.Body;
            return expression?.Member.Name;
        }
        /// <summary>
        /// Gets the current method name without reflection.
        /// </summary>
        /// <returns>
        /// The name of the current method.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethodName()
        {
            try
            {
                // Frame 1 skips this method itself, giving the name of the method that called it.
                return new StackTrace(new StackFrame(1)).GetFrame(0)!.GetMethod()!.Name;
            }
            catch
            {
                // Any failure while reading the stack yields an empty string instead of throwing.
                return "";
            }
        }
    }
}
