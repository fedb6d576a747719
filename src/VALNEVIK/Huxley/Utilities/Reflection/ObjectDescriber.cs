using System;
using System.Linq.Expressions;

namespace VALNEVIK.Huxley.Utilities.Reflection
{
    /// <summary>
    /// Gives the name of the member a lambda reads, so property names are checked by the compiler.
    /// </summary>
    public static class ObjectDescriber
    {
        public static string GetName<T>(Expression<Func<T>> expression)
        {
            return GetMemberName(expression?.Body);
        }

        /// <summary>
        /// The name of the member the expression reads; its parameter is not used.
        /// </summary>
        public static string GetName<TProperty>(Expression<Func<TProperty, object>> expression)
        {
            return GetMemberName(expression?.Body);
        }

        public static string GetName<TObject, TProperty>(Expression<Func<TObject, TProperty>> expression)
        {
            return GetMemberName(expression?.Body);
        }

        private static string GetMemberName(Expression body)
        {
            // A conversion (such as boxing a value type) wraps the member access.
            var unary = body as UnaryExpression;
            if (unary != null && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                body = unary.Operand;

            var member = body as MemberExpression;
            if (member != null)
                return member.Member.Name;

            var call = body as MethodCallExpression;
            if (call != null)
                return call.Method.Name;

            throw new ArgumentException("The expression must read a member.", nameof(body));
        }
    }
}
