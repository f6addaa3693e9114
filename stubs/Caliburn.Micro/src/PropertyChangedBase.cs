// Stands in for Caliburn.Micro's PropertyChangedBase: INotifyPropertyChanged with NotifyOfPropertyChange.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Caliburn.Micro
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public PropertyChangedBase() { IsNotifying = true; }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsNotifying { get; set; }

        public virtual void Refresh() { NotifyOfPropertyChange(string.Empty); }

        public virtual void NotifyOfPropertyChange([CallerMemberName] string propertyName = null)
        {
            // The event is raised on the caller's thread, unlike Caliburn.Micro, which raises it
            // through Execute.OnUIThread.
            if (IsNotifying) PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            var body = property.Body as MemberExpression ?? (MemberExpression)((UnaryExpression)property.Body).Operand;
            NotifyOfPropertyChange(body.Member.Name);
        }
    }
}
