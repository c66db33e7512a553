/*
 * Reads a member's name from a lambda such as () => obj.Field.
 */
using System;
using System.Linq.Expressions;

public static class MemberInfoGetting
{
		/// <summary>
		/// The cast throws InvalidCastException when the lambda body is not a plain member access,
		/// such as a method call or a constant.
		/// </summary>
		public static string GetMemberName<T>( Expression<Func<T>> memberExpression )
		{
				MemberExpression expressionBody = (MemberExpression)memberExpression.Body;
				return expressionBody.Member.Name;
		}

}
