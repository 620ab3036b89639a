/*
 * Carries out a user's checked and unchecked choices: a checked tweak is applied and saved as
 * preferred, while an unchecked tweak that is active is reverted and its preference removed. An
 * unchecked tweak that is already inactive gets operation None and counts as a success.
 */
using WinPrivacyManager.Application.Tweaks;

namespace WinPrivacyManager.Application.UseCases;

public sealed class ApplyTweaksUseCase
{
	private readonly TweakExecutor _executor;
	private readonly PreferredTweakService _preferred;

	public ApplyTweaksUseCase(TweakExecutor executor, PreferredTweakService preferred)
	{
		_executor = executor ?? throw new ArgumentNullException(nameof(executor));
		_preferred = preferred ?? throw new ArgumentNullException(nameof(preferred));
	}

	public ApplyResult Execute(IEnumerable<TweakSelection> selections)
	{
		ArgumentNullException.ThrowIfNull(selections);

		var results = new List<(Domain.Tweaks.PrivacyTweak Tweak, TweakOperation Operation, bool Success, string? Error)>();

		foreach (var selection in selections)
		{
			var tweak = selection.Tweak;
			TweakOperation operation = TweakOperation.None;
			var success = true;
			string? error = null;

			// An exception is caught per tweak and recorded as a failure with its message, so one
			// failing tweak does not stop the remaining selections.
			try
			{
				if (selection.IsChecked)
				{
					operation = TweakOperation.Applied;
					success = _executor.Apply(tweak);
					_preferred.Save(tweak);
				}
				else if (_executor.IsActive(tweak))
				{
					operation = TweakOperation.Reverted;
					success = _executor.Revert(tweak);
					_preferred.Remove(tweak);
				}
			}
			catch (Exception ex)
			{
				success = false;
				error = ex.Message;
			}

			results.Add((tweak, operation, success, error));
		}

		// ToArray runs the projection at once, so each tweak's active state is read again only
		// after every selection has been processed, and the result reports the real state rather
		// than the intended one.
		return new ApplyResult(results.Select(item => new TweakOperationResult(
				item.Tweak,
				item.Operation,
				item.Success,
				item.Error,
				_executor.IsActive(item.Tweak)))
			.ToArray());
	}
}
