// Part of the host example (stands in for the Android host): prints the screen as text and keeps what "tap" can press.
using System.Runtime.CompilerServices;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.Host;

/// <summary>
/// What the phone shows, as text: the current page's title and its visible views, one line each
/// (a list row on one line), with what a tap can press.
/// </summary>
public sealed class Screen
{
    public sealed record Target(string Text, Action Press);

    // Rows created per list view and item, kept so taps reach the same cells and their buttons.
    static readonly ConditionalWeakTable<ListView, Dictionary<object, (DataTemplate Template, Cell Cell)>> RowCells = new();

    readonly List<string> _lines = new();
    string _lastLabel;

    public List<Target> Targets { get; } = new();

    /// <summary>True when a view model on screen has IsBusy set.</summary>
    public bool Busy { get; private set; }

    public string Text => string.Join(Environment.NewLine, _lines);

    /// <summary>The page on screen: the top modal page, else the flyout menu when open, else the detail's current page.</summary>
    public static Page CurrentPage(Window window)
    {
        var page = window.Navigation.ModalStack.LastOrDefault() ?? window.Page;
        while (true)
        {
            if (page is FlyoutPage flyout)
                page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
            else if (page is NavigationPage navigation)
                page = navigation.CurrentPage;
            else
                return page;
        }
    }

    public static Screen Read(Window window)
    {
        var screen = new Screen();
        var page = CurrentPage(window);
        var menu = window.Page is FlyoutPage { IsPresented: true } flyout && page == flyout.Flyout;
        screen._lines.Add(menu ? "=== Menu ===" : $"=== {page.Title} ===");
        screen.Busy = page.BindingContext is BaseViewModel { IsBusy: true };
        if (!menu)
        {
            if (NavigationPage.GetTitleView(page) is View titleView)
                screen.Walk(titleView, null);
            foreach (var item in page.ToolbarItems)
                screen.Add($"[{item.Text}]", null, item.Text, ((IMenuItemController)item).Activate);
        }
        if (page is ContentPage content)
            screen.Walk(content.Content, null);
        return screen;
    }

    /// <summary>Adds a view's visible text: a line each at page level, or parts of one row line.</summary>
    void Walk(Element element, List<string> row)
    {
        if (element == null || element is VisualElement { IsVisible: false })
            return;
        if (element.BindingContext is BaseViewModel { IsBusy: true })
            Busy = true;

        switch (element)
        {
            case Label label:
                var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                if (string.IsNullOrWhiteSpace(text))
                    return;
                Add(text.Trim(), row);
                _lastLabel = text.Trim();
                return;
            case Button button:
                Add($"[{button.Text}]", row, button.Text, button.SendClicked);
                return;
            case ImageButton imageButton:
                var name = $"img:{SourceName(imageButton.Source)}";
                Add($"[{name}]", row, name, imageButton.SendClicked);
                return;
            case Switch toggle:
                var state = toggle.IsToggled ? "[on]" : "[off]";
                var lines = row ?? _lines;
                if (_lastLabel != null)
                    lines[^1] += " " + state;
                else
                    lines.Add(state);
                Targets.Add(new Target(_lastLabel ?? state, () => toggle.IsToggled = !toggle.IsToggled));
                return;
            case SearchBar or Entry:
                var input = (InputView)element;
                Add($"<{input.Placeholder}: {input.Text}>", row);
                return;
            case ProgressBar progress:
                Add($"[progress {progress.Progress * 100:0}%]", row);
                return;
            case ListView list:
                WalkRows(list);
                return;
        }

        var children = ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>();
        foreach (var child in children.OrderBy(c => (c as VisualElement)?.ZIndex ?? 0))
            Walk(child, row);
    }

    /// <summary>Each item's cell made through the ItemTemplate (as the platform's list does), printed as one line.</summary>
    void WalkRows(ListView list)
    {
        var cells = RowCells.GetValue(list, _ => new());
        var items = list.ItemsSource?.Cast<object>().ToList() ?? new();
        var kept = new Dictionary<object, (DataTemplate, Cell)>();
        for (var index = 0; index < items.Count; index++)
        {
            var item = items[index];
            var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
            if (!cells.TryGetValue(item, out var made) || made.Template != template)
            {
                var cell = template?.CreateContent() as Cell ?? new TextCell { Text = item?.ToString() };
                cell.Parent = list;
                cell.BindingContext = item;
                made = (template, cell);
            }
            kept[item] = made;

            var parts = new List<string>();
            _lastLabel = null;
            if (made.Cell is ViewCell viewCell)
                Walk(viewCell.View, parts);
            else if (made.Cell is TextCell textCell)
                parts.Add(textCell.Text);
            var line = string.Join("  ", parts);
            _lines.Add("  | " + line);
            var (row, rowCell) = (index, made.Cell);
            Targets.Add(new Target(line, () => list.NotifyRowTapped(row, rowCell)));
        }
        cells.Clear();
        foreach (var pair in kept)
            cells[pair.Key] = pair.Value;
    }

    void Add(string line, List<string> row, string targetText = null, Action press = null)
    {
        (row ?? _lines).Add(line);
        _lastLabel = null;
        if (press != null)
            Targets.Add(new Target(targetText ?? line, press));
    }

    static string SourceName(ImageSource source) => source switch
    {
        FileImageSource file => Path.GetFileName(file.File),
        UriImageSource uri => Path.GetFileName(uri.Uri?.AbsolutePath),
        null => "",
        _ => source.ToString(),
    };
}
