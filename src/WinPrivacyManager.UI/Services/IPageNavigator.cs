using WinPrivacyManager.UI.ViewModels;

namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Abstraction over the navigation within the running shell. The view models work against this
/// interface and never reference the current MAUI page instances directly.
/// </summary>
/// <remarks>
/// This keeps the view models testable without a running window host. It is distinct from
/// <see cref="IViewNavigation"/>, which offers the higher-level navigation targets of the shell.
/// </remarks>
public interface IPageNavigator
{
    /// <summary>Switches to the section with the specified route (<see cref="AppRoutes"/>).</summary>
    Task GoToSectionAsync(string route);

    /// <summary>Pushes a focused full-page flow over the running shell.</summary>
    Task PushModalAsync(Page page);

    /// <summary>Pops a previously pushed modal flow and returns to the running shell.</summary>
    Task PopModalAsync();
}
