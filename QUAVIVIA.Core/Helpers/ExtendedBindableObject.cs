/*
 * Lets subclasses raise a property-change notification from a lambda such as () => Title instead
 * of a string. The lambda body is unwrapped to its member access, and that member's name goes to
 * OnPropertyChanged.
 */
using System;
using System.Linq.Expressions;

using Xamarin.Forms;

namespace QUAVIVIA.Core.Helpers
{
    public abstract class ExtendedBindableObject : BindableObject
    {
        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var name = GetMemberInfo(property).Name;
            OnPropertyChanged(name);
        }

        private System.Reflection.MemberInfo GetMemberInfo(Expression expression)
        {
            var lambda = (LambdaExpression)expression;
            MemberExpression memberExpression;
            // A body wrapped in a conversion is a UnaryExpression whose operand holds the member
            // access. Any body that is not a member access fails a cast and throws.
            if (lambda.Body is UnaryExpression)
            {
                var unaryExpression = (UnaryExpression)lambda.Body;
                memberExpression = (MemberExpression)unaryExpression.Operand;
            }
            else
            {
                memberExpression = (MemberExpression)lambda.Body;
            }
            return memberExpression.Member;
        }
    }
}
