// Stand-in for FreshMvvm.Maui's FreshBasePageModel: the base of the app's page models.
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FreshMvvm;

namespace FreshMvvm.Maui;

public class FreshBasePageModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Navigation from this page model: push and switch root.</summary>
    public IPageModelCoreMethods CoreMethods { get; set; }

    /// <summary>The container that shows this page model's page.</summary>
    public IFreshNavigationService CurrentNavigationService { get; set; }

    public Page CurrentPage { get; set; }

    /// <summary>Called once the page and page model are joined, with the data handed to the push.</summary>
    public virtual void Init(object initData)
    {
    }

    /// <summary>Raised each time the page appears.</summary>
    protected virtual void ViewIsAppearing(object sender, EventArgs e)
    {
    }

    /// <summary>Raised each time the page goes from the screen.</summary>
    protected virtual void ViewIsDisappearing(object sender, EventArgs e)
    {
    }

    protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    internal void WirePage(Page page)
    {
        CurrentPage = page;
        page.BindingContext = this;
        page.Appearing += ViewIsAppearing;
        page.Disappearing += ViewIsDisappearing;
    }
}
