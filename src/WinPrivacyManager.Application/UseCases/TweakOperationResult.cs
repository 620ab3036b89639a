using WinPrivacyManager.Domain.Tweaks;

namespace WinPrivacyManager.Application.UseCases;

/// <summary>One executor run plus its read back state, for a single tweak.</summary>
public sealed record TweakOperationResult(
	PrivacyTweak Tweak,
	TweakOperation Operation,
	bool ExecutorSucceeded,
	string? Error,
	bool IsActiveAfter)
{
	/// <summary>True only when the executor succeeded and no exception was recorded.</summary>
	public bool Succeeded => Error is null && ExecutorSucceeded;
}

/// <summary>Outcome of <see cref="ApplyTweaksUseCase"/>: one entry per requested tweak, in input order.</summary>
public sealed record ApplyResult(IReadOnlyList<TweakOperationResult> Items)
{
	/// <summary>Entries that did not succeed.</summary>
	public IEnumerable<TweakOperationResult> Failed => Items.Where(i => !i.Succeeded);
}

/// <summary>Outcome of <see cref="OptimizeTweaksUseCase"/>: one entry per safe toggle that ran.</summary>
public sealed record OptimizeResult(IReadOnlyList<TweakOperationResult> Items)
{
	/// <summary>True when no safe toggle was needed at all.</summary>
	public bool IsEmpty => Items.Count == 0;
}
