// Replaces NetSparkleUpdater, which no registry here serves: the enums, interfaces, event
// arguments and delegates that SparkleUpdateEngine uses, written from its calls.
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Events;

namespace NetSparkleUpdater.Enums
{
    /// <summary>How strictly signatures are checked.</summary>
    public enum SecurityMode
    {
        /// <summary>The appcast and every download must carry a valid signature.</summary>
        Strict,
    }

    /// <summary>What the updater does on its own once an update is found.</summary>
    public enum UserInteractionMode
    {
        /// <summary>Download only when asked; never install.</summary>
        DownloadNoInstall,
    }

    /// <summary>What happens after an update was detected.</summary>
    public enum NextUpdateAction
    {
        /// <summary>The updater does nothing further on its own.</summary>
        ProhibitUpdate,
    }
}

namespace NetSparkleUpdater.Interfaces
{
    /// <summary>Checks a detached signature of some data.</summary>
    public interface ISignatureVerifier
    {
        /// <summary>Whether <paramref name="signature"/> (base64) signs <paramref name="data"/>.</summary>
        bool VerifySignature(string? signature, byte[] data);
    }

    /// <summary>User interface of the updater; null runs it without one.</summary>
    public interface IUIFactory
    {
    }
}

namespace NetSparkleUpdater.Events
{
    /// <summary>Arguments of <see cref="SparkleUpdater.UpdateDetectedAsync"/>.</summary>
    public sealed class UpdateDetectedEventArgs(AppCastItem latestVersion) : EventArgs
    {
        /// <summary>The newest item of the appcast.</summary>
        public AppCastItem LatestVersion { get; } = latestVersion;

        /// <summary>What the updater does next.</summary>
        public NextUpdateAction NextAction { get; set; } = NextUpdateAction.ProhibitUpdate;
    }

    /// <summary>Progress of a download.</summary>
    public sealed class ItemDownloadProgressEventArgs(int progressPercentage) : EventArgs
    {
        /// <summary>Percent downloaded, 0 to 100.</summary>
        public int ProgressPercentage { get; } = progressPercentage;
    }

    public delegate Task UpdateDetectedAsyncHandler(object sender, UpdateDetectedEventArgs e);

    public delegate void DownloadEvent(AppCastItem item, string path);

    public delegate void DownloadProgressEvent(object sender, AppCastItem item, ItemDownloadProgressEventArgs e);

    public delegate void DownloadErrorEvent(AppCastItem item, string? path, Exception exception);
}

namespace NetSparkleUpdater
{
    /// <summary>One release of the appcast.</summary>
    public sealed class AppCastItem
    {
        /// <summary>Version of the release.</summary>
        public string? Version { get; init; }

        /// <summary>Address of the installer.</summary>
        public string? DownloadLink { get; init; }

        /// <summary>Length of the installer in bytes.</summary>
        public long DownloadSize { get; init; }

        /// <summary>Ed25519 signature of the installer, base64.</summary>
        public string? DownloadSignature { get; init; }
    }
}
