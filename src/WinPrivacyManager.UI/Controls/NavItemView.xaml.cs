using CommunityToolkit.Mvvm.ComponentModel;

namespace WinPrivacyManager.UI.Controls;

/// <summary>
/// Sidebar navigation entry with a hover overlay and an indicator bar.
/// </summary>
public partial class NavItemView : ContentView
{
    /// <summary>Bindable <see cref="Glyph"/> backing store; the bindings pass through to the <see cref="GlyphLabel"/>.</summary>
    public static readonly BindableProperty GlyphProperty =
        BindableProperty.Create(nameof(Glyph), typeof(string), typeof(NavItemView), string.Empty,
            propertyChanged: (b, _, n) => ((NavItemView)b).GlyphLabel.Text = (string)n);

    /// <summary>Bindable <see cref="Title"/> backing store; the bindings pass through to the <see cref="TitleLabel"/>.</summary>
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(NavItemView), string.Empty,
            propertyChanged: (b, _, n) => ((NavItemView)b).TitleLabel.Text = (string)n);

    /// <summary>Bindable <see cref="Subtitle"/> backing store; the bindings pass through to the <see cref="SubtitleLabel"/>.</summary>
    public static readonly BindableProperty SubtitleProperty =
        BindableProperty.Create(nameof(Subtitle), typeof(string), typeof(NavItemView), string.Empty,
            propertyChanged: (b, _, n) => ((NavItemView)b).SubtitleLabel.Text = (string)n);

    /// <summary>Bindable <see cref="IsSelected"/> backing store; reapplies the visual state on every change.</summary>
    public static readonly BindableProperty IsSelectedProperty =
        BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(NavItemView), false,
            propertyChanged: (b, _, n) => ((NavItemView)b).ApplySelection((bool)n));

    /// <summary>
    /// Initializes the component and applies the default visual state.
    /// </summary>
    public NavItemView()
    {
        // Runs before any property can be set, because the change callbacks write to GlyphLabel,
        // TitleLabel and SubtitleLabel, which InitializeComponent creates.
        InitializeComponent();
        // The IsSelected callback fires only when the value changes, and the default false never
        // changes it. Without this call the border would start in no visual state at all. It must
        // follow InitializeComponent, because ItemBorder exists only after that call.
        ApplySelection(false);
    }

    /// <summary>Raised when the pointer taps the navigation entry.</summary>
    public event EventHandler? Tapped;

    /// <summary>Glyph character shown inside the circular badge.</summary>
    public string Glyph
    {
        get => (string)GetValue(GlyphProperty);
        // Each assignment also updates GlyphLabel through the change callback. The Title and
        // Subtitle setters below do the same for their labels.
        set => SetValue(GlyphProperty, value);
    }

    /// <summary>Primary navigation label.</summary>
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    /// <summary>Secondary description directly below the label.</summary>
    public string Subtitle
    {
        get => (string)GetValue(SubtitleProperty);
        set => SetValue(SubtitleProperty, value);
    }

    /// <summary>
    /// True when this entry is the active navigation target; drives the <c>Selected</c> visual state.
    /// </summary>
    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        // Assigning the current value again raises no change callback, so ApplySelection runs only
        // on an actual switch.
        set => SetValue(IsSelectedProperty, value);
    }

    /// <summary>
    /// Switches the visual state between the selected and unselected appearance of the entry.
    /// </summary>
    private void ApplySelection(bool selected) =>
        VisualStateManager.GoToState(ItemBorder, selected ? "Selected" : "Unselected");

    /// <summary>
    /// Translates the content tap into the navigation event the sidebar listens to.
    /// </summary>
    private void OnTapped(object sender, TappedEventArgs e) => Tapped?.Invoke(this, EventArgs.Empty);
}
