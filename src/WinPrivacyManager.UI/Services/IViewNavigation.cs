using WinPrivacyManager.Application.UseCases;
using WinPrivacyManager.Domain.Tweaks;

namespace WinPrivacyManager.UI.Services;

/// <summary>
/// Abstraction over the navigation within the shell, so the view models delegate their
/// navigation wishes without depending on the concrete Shell instance.
/// </summary>
public interface IViewNavigation
{
    /// <summary>Switches to the section with the specified route (<see cref="AppRoutes"/>).</summary>
    Task GoToSectionAsync(string route);

    /// <summary>Shows the settings list with the given tweaks.</summary>
    Task ShowSettingsListAsync(string title, IReadOnlyList<PrivacyTweak> tweaks);

    /// <summary>Shows the results of the finished operation.</summary>
    Task ShowResultAsync(IReadOnlyList<TweakOperationResult> items);

    /// <summary>Shows the text of the license terms.</summary>
    Task ShowEulaAsync();

    /// <summary>
    /// Shows the license activation and waits for its outcome: false on cancel, true once the
    /// application may continue.
    /// </summary>
    Task<bool> ShowActivationAsync();

    /// <summary>
    /// Closes a child page and returns to the running shell.
    /// </summary>
    Task CloseModalAsync();
}
