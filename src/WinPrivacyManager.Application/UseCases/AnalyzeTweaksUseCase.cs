/*
 * Builds a snapshot of every tweak in the catalog tree for a Windows version by asking the
 * executor whether each one is currently active. It then totals the states and lists the
 * recommended tweaks that are not active. The parameterless overload uses the version reported by
 * the provider.
 */
using WinPrivacyManager.Application.Tweaks;
using WinPrivacyManager.Domain.Windows;

namespace WinPrivacyManager.Application.UseCases;

public sealed class AnalyzeTweaksUseCase
{
	private readonly WindowsVersionProvider _versionProvider;
	private readonly TweakExecutor _executor;

	public AnalyzeTweaksUseCase(WindowsVersionProvider versionProvider, TweakExecutor executor)
	{
		_versionProvider = versionProvider ?? throw new ArgumentNullException(nameof(versionProvider));
		_executor = executor ?? throw new ArgumentNullException(nameof(executor));
	}

	public AnalysisResult Execute()
	{
		return Execute(_versionProvider.GetVersion());
	}

	public AnalysisResult Execute(WindowsVersionInfo version)
	{
		ArgumentNullException.ThrowIfNull(version);

		IReadOnlyList<TweakGroup> groups = TweakCatalog.GetTree(version);
		List<TweakState> allStates = [];
		foreach (TweakGroup group in groups)
		{
			foreach (var tweak in group.Tweaks)
			{
				allStates.Add(new TweakState(tweak, _executor.IsActive(tweak)));
			}
		}

		// With 10 tweaks of which 7 are active, the counts become total 10, applied 7 and not
		// applied 3.
		var appliedCount = allStates.Count(state => state.IsActive);
		// This list of recommended but inactive tweaks is what OptimizeTweaksUseCase applies.
		var missing = allStates
			.Where(state => state.Tweak.IsRecommended && !state.IsActive)
			.Select(state => state.Tweak)
			.ToArray();

		return new AnalysisResult(
			version,
			TweakCatalog.GetRootTitle(version),
			groups,
			allStates,
			new TweakCounts(allStates.Count, appliedCount, allStates.Count - appliedCount),
			missing);
	}
}
