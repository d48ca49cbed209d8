// Stand-in for Syncfusion's SfListView (package Syncfusion.Maui.ListView), built on MAUI's ListView.
// ItemsSource, ItemTemplate (DataTemplate or selector producing ViewCells) and SelectedItem are
// MAUI's own; ItemSize sets the row height; SelectionMode maps onto MAUI's (Multiple taps through
// as single selection); ItemTapped is raised from MAUI's row-tap path with the tapped DataItem.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.ListView
{
    public enum SelectionMode { None, Single, Multiple }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object dataItem) => DataItem = dataItem;

        /// <summary>The tapped row's item from ItemsSource.</summary>
        public object DataItem { get; }
    }

    public class SfListView : Microsoft.Maui.Controls.ListView
    {
        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(
            nameof(ItemSize), typeof(double), typeof(SfListView), -1d,
            propertyChanged: (b, _, n) => ((SfListView)b).RowHeight = (double)n > 0 ? (int)Math.Round((double)n) : -1);

        public static readonly new BindableProperty SelectionModeProperty = BindableProperty.Create(
            nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single,
            propertyChanged: (b, _, n) => ((Microsoft.Maui.Controls.ListView)b).SelectionMode =
                (SelectionMode)n == SelectionMode.None ? ListViewSelectionMode.None : ListViewSelectionMode.Single);

        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(
            nameof(EmptyView), typeof(object), typeof(SfListView));

        public static readonly BindableProperty SelectionBackgroundProperty = BindableProperty.Create(
            nameof(SelectionBackground), typeof(Color), typeof(SfListView));

        public SfListView()
        {
            base.ItemTapped += (_, e) => ItemTapped?.Invoke(this, new ItemTappedEventArgs(e.Item));
        }

        /// <summary>Raised when a row is tapped, with the row's item as DataItem.</summary>
        public new event EventHandler<ItemTappedEventArgs> ItemTapped;

        /// <summary>Row height; zero or less keeps the platform default.</summary>
        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public new SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        /// <summary>What to show when ItemsSource has no items (kept for the renderer; a string here).</summary>
        public object EmptyView
        {
            get => GetValue(EmptyViewProperty);
            set => SetValue(EmptyViewProperty, value);
        }

        public Color SelectionBackground
        {
            get => (Color)GetValue(SelectionBackgroundProperty);
            set => SetValue(SelectionBackgroundProperty, value);
        }
    }
}
