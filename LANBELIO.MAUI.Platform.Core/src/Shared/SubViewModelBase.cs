using System.ComponentModel;
using System.Linq.Expressions;

namespace LANBELIO.MAUI.Platform.Core.Shared;

/// <summary>
/// Base of the row and item view models: change notification by property expression.
/// </summary>
public class SubViewModelBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
    }
}
