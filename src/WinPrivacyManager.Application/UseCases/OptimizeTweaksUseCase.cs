/*
 * Applies each recommended tweak that an analysis found inactive and reports the outcome for each
 * one. The parameterless overload runs a fresh analysis first, and the other overload acts on the
 * analysis it is given.
 */
using WinPrivacyManager.Application.Tweaks;

namespace WinPrivacyManager.Application.UseCases;

public sealed class OptimizeTweaksUseCase
{
	private readonly AnalyzeTweaksUseCase _analyze;
	private readonly TweakExecutor _executor;

	public OptimizeTweaksUseCase(AnalyzeTweaksUseCase analyze, TweakExecutor executor)
	{
		_analyze = analyze ?? throw new ArgumentNullException(nameof(analyze));
		_executor = executor ?? throw new ArgumentNullException(nameof(executor));
	}

	public OptimizeResult Execute()
	{
		return Execute(_analyze.Execute());
	}

	public OptimizeResult Execute(AnalysisResult analysis)
	{
		ArgumentNullException.ThrowIfNull(analysis);

		var results = new List<(Domain.Tweaks.PrivacyTweak Tweak, bool Success, string? Error)>();
		foreach (var tweak in analysis.MissingRecommended)
		{
			// An exception is turned into a failed entry with its message, so the loop goes on
			// with the remaining tweaks.
			try
			{
				var success = _executor.Apply(tweak);
				results.Add((tweak, success, null));
			}
			catch (Exception ex)
			{
				results.Add((tweak, false, ex.Message));
			}
		}

		// Every entry is reported as Applied, and each active state is read again after all the
		// applies have run.
		return new OptimizeResult(results.Select(item => new TweakOperationResult(
				item.Tweak,
				TweakOperation.Applied,
				item.Success,
				item.Error,
				_executor.IsActive(item.Tweak)))
			.ToArray());
	}
}
