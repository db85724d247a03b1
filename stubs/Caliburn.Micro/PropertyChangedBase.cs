// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: the base class
// of view models and list-item models, raising PropertyChanged on the UI thread.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Caliburn.Micro
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises PropertyChanged for the named property. From a worker thread the event
        /// is queued to the UI thread, where bindings expect it.</summary>
        public virtual void NotifyOfPropertyChange(string propertyName)
        {
            UIThread.Post(() =>
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
            });
        }

        /// <summary>The form the callers use: NotifyOfPropertyChange(() => Name).</summary>
        public virtual void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            NotifyOfPropertyChange(MemberName(property));
        }

        private static string MemberName(LambdaExpression property)
        {
            Expression body = property.Body;
            UnaryExpression unary = body as UnaryExpression;
            if (unary != null) body = unary.Operand;
            MemberExpression member = body as MemberExpression;
            if (member == null)
                throw new ArgumentException("Expected a property access such as () => Name.", "property");
            return member.Member.Name;
        }
    }
}
