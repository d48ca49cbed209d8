/*
 * Bindable favourite item with an ID, name, selection flag and two image strings. Every setter
 * returns early when the new value equals the stored one, so RaisePropertyChanged fires only on
 * real changes.
 */
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.SubViewModels;

public class FavouriteSubViewModel : SubViewModelBase
{
    public int Id
    {
        get => _id;
        set
        {
            if (_id == value)
                return;

            _id = value;
            RaisePropertyChanged(() => Id);
        }
    }

    public string Name
    {
        get => _name;
        set
        {
            // String == compares by value, so assigning an equal but separate string instance
            // raises no notification.
            if (_name == value)
                return;

            _name = value;
            RaisePropertyChanged(() => Name);
        }
    }

    public bool Selected
    {
        get => _sel;
        set
        {
            // Setting Selected to the value it already holds does nothing, so bound views see a
            // change only when the flag actually flips.
            if (_sel == value)
                return;

            _sel = value;
            RaisePropertyChanged(() => Selected);
        }
    }

    public string Image
    {
        get => _image;
        set
        {
            if (_image == value)
                return;

            _image = value;
            RaisePropertyChanged(() => Image);
        }
    }

    public string InnerImage
    {
        get => _innerImage;
        set
        {
            if (_innerImage == value)
                return;

            _innerImage = value;
            RaisePropertyChanged(() => InnerImage);
        }
    }

    private int _id;
    private string _name;
    private bool _sel;
    private string _image;
    private string _innerImage;
}
