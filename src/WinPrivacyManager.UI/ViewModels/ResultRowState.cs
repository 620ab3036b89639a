namespace WinPrivacyManager.UI.ViewModels;

/// <summary>Display state of a single row in the result view.</summary>
public enum ResultRowState
{
    /// <summary>No outcome known yet.</summary>
    Pending,

    /// <summary>The tweak was applied successfully.</summary>
    Ok,

    /// <summary>The tweak could not be applied.</summary>
    Failed,
}
