using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace GALRAVIO.Helpers
{
    /// <summary>
    /// Base of the bindable classes: raises PropertyChanged for a property named by a lambda,
    /// as in RaisePropertyChanged(() => Status).
    /// </summary>
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var name = ((MemberExpression)property.Body).Member.Name;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
