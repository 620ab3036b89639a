using System.Globalization;
using Microsoft.Win32;
using WinPrivacyManager.Domain.Registry;
using WinPrivacyManager.Domain.Tweaks;

namespace WinPrivacyManager.Application.Tweaks;

/// <summary>
/// Führt registry-basierte Datenschutz-Tweaks aus.
/// </summary>
public sealed class TweakExecutor
{
    private readonly IRegistryAccess _registry;

    /// <param name="registry">Registry-Zugriff.</param>
    public TweakExecutor(IRegistryAccess registry)
    {
        _registry = registry ?? throw new ArgumentNullException(nameof(registry));
    }

    /// <summary>
    /// Prüft, ob ein Tweak aktiv ist — also alle seine Werte dem gewünschten
    /// Zustand entsprechen.
    /// </summary>
    /// <param name="tweak">Der geprüfte Tweak.</param>
    public bool IsActive(PrivacyTweak tweak)
    {
        ArgumentNullException.ThrowIfNull(tweak);

        // An empty Targets list counts as active. The loop stops at the first target that does not
        // match, so one mismatch makes the whole tweak inactive.
        foreach (var target in tweak.Targets)
        {
            if (!Matches(target))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Wendet einen Tweak an.
    /// </summary>
    /// <param name="tweak">Der anzuwendende Tweak.</param>
    /// <returns>
    /// <see langword="true"/>, wenn alle Werte geschrieben wurden.
    /// </returns>
    public bool Apply(PrivacyTweak tweak)
    {
        ArgumentNullException.ThrowIfNull(tweak);

        foreach (var target in tweak.Targets)
        {
            // Targets are written in list order, and the first failed write ends the run. Values
            // written before it stay written; nothing is rolled back.
            if (!TrySet(target, target.Desired))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Setzt einen Tweak auf seinen Windows-Standard zurück oder entfernt die
    /// zugehörigen Werte, je nach <see cref="RegistryTarget.Revert"/>.
    /// </summary>
    /// <param name="tweak">Der zurückzusetzende Tweak.</param>
    /// <returns>
    /// <see langword="true"/>, wenn alle Werte wiederhergestellt wurden.
    /// </returns>
    /// <exception cref="InvalidOperationException">
    /// Ein Modus braucht einen Standardwert, den dieser Tweak nicht hat.
    /// </exception>
    public bool Revert(PrivacyTweak tweak)
    {
        ArgumentNullException.ThrowIfNull(tweak);

        foreach (var target in tweak.Targets)
        {
            // A SetDefault target without a Default throws here, before TrySet runs. The exception
            // leaves Revert uncaught, and earlier targets are already reverted.
            var restored = target.Revert switch
            {
                RevertMode.SetDefault => TrySet(
                    target,
                    target.Default
                        ?? throw new InvalidOperationException(
                            $"Tweak target {target.ValueName} has no default value.")),

                RevertMode.DeleteValue => TryDelete(target, ignoreMissingValue: false),

                RevertMode.DeleteValueIgnoreMissing => TryDelete(target, ignoreMissingValue: true),

                _ => throw new ArgumentOutOfRangeException(
                    nameof(tweak),
                    target.Revert,
                    "Unknown revert mode."),
            };

            // The first target that cannot be restored ends the loop, and later targets keep their
            // current values.
            if (!restored)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Prüft, ob ein einzelnes Ziel seinen gewünschten Wert hat.
    /// </summary>
    /// <param name="target">Das zu prüfende Ziel.</param>
    public bool Matches(RegistryTarget target)
    {
        object? actual;
        try
        {
            actual = _registry.GetValue(target.KeyPath, target.ValueName);
        }
        catch (Exception)
        {
            // Ein nicht ausgewerteter Wert gilt nicht als erfüllt.
            return false;
        }

        // This call sits outside the try, so a Desired that Convert.ToInt32 cannot handle throws
        // to the caller instead of returning false.
        return MatchesValue(actual, target.Desired);
    }

    /// <summary>
    /// Vergleicht einen gelesenen Registry-Wert mit dem gewünschten Wert.
    /// Strings werden ordinal verglichen, alle anderen Werte als Ganzzahl.
    /// </summary>
    internal static bool MatchesValue(object? actual, object desired)
    {
        if (actual is null)
        {
            return false;
        }

        if (desired is string text)
        {
            // The comparison is ordinal and case-sensitive, so "deny" does not match "Deny", and a
            // numeric value never matches a string Desired.
            return actual is string actualText && string.Equals(text, actualText, StringComparison.Ordinal);
        }

        // Numbers are compared through their text, so a DWORD 4 and a string "4" both match a
        // Desired of 4. A Desired outside int range throws.
        var expected = Convert.ToInt32(desired, CultureInfo.InvariantCulture);
        return int.TryParse(actual.ToString(), out var value) && expected == value;
    }

    private bool TrySet(RegistryTarget target, object value)
    {
        try
        {
            // A non-string value for a String-kind target is written as invariant text, e.g. 0
            // becomes "0".
            var writable = target.Kind == RegistryValueKind.String && value is not string
                ? Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty
                : value;

            _registry.SetValue(target.KeyPath, target.ValueName, writable, target.Kind);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    private bool TryDelete(RegistryTarget target, bool ignoreMissingValue)
    {
        try
        {
            // Under DeleteValue a missing value falls through to the general catch and counts as a
            // failure. Only DeleteValueIgnoreMissing treats it as done.
            _registry.DeleteValue(target.KeyPath, target.ValueName);
            return true;
        }
        catch (RegistryValueMissingException) when (ignoreMissingValue)
        {
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
