using WinPrivacyManager.Domain.Tweaks;

namespace WinPrivacyManager.Application.UseCases;

/// <summary>A tweak paired with the checkbox state the UI wants it in (true means privacy applied).</summary>
public sealed record TweakSelection(PrivacyTweak Tweak, bool IsChecked);
