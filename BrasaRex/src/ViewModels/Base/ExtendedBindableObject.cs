/*
 * Base for bindable view models that adds name-based change notification on top of Xamarin.Forms
 * BindableObject. A change can be raised by expression, by caller name, or by relaying another
 * object's PropertyChanged.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Base
{
    public abstract class ExtendedBindableObject: BindableObject
    {        
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var name = GetMemberInfo(property).Name;
            OnPropertyChanged(name);
        }

        /// <summary>
        /// Assigns and raises the change unconditionally, even when the value is unchanged. The
        /// name defaults to the calling property.
        /// </summary>
        protected void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            storage = value;
            OnPropertyChanged(propertyName);
        }

        private MemberInfo GetMemberInfo(Expression expression)
        {
            MemberExpression memberExpression;
            LambdaExpression lambdaExpression = (LambdaExpression)expression;

            // A UnaryExpression body appears when the member access is wrapped in a conversion.
            // Any body that is not a member access, converted or not, fails the cast with
            // InvalidCastException.
            if (lambdaExpression.Body is UnaryExpression)
            {
                memberExpression = (MemberExpression)((UnaryExpression)lambdaExpression.Body).Operand;
            }
            else
            {
                memberExpression = (MemberExpression)lambdaExpression.Body;
            }

            return memberExpression.Member;
        }

        protected void RaisePropertyChangedByOther(BindableObject bindableObject)
        {
            // The handler is never removed, so each call adds another subscription and repeated
            // calls raise the same name more than once.
            bindableObject.PropertyChanged += (sender, e) => 
            {
                OnPropertyChanged(e.PropertyName);
            };
        }

        protected void RaisePropertyChangedByOther(BindableObject bindableObject, string overridePropertyName)
        {
            bindableObject.PropertyChanged += (sender, e) =>
            {
                OnPropertyChanged(overridePropertyName);
            };
        }
    }
}
