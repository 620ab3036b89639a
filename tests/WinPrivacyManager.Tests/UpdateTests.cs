using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Security;
using WinPrivacyManager.Application.Updates;
using WinPrivacyManager.Infrastructure.Diagnostics;
using WinPrivacyManager.Infrastructure.Licensing;
using WinPrivacyManager.Infrastructure.Updates;

namespace WinPrivacyManager.Tests;

public sealed class UpdateTests : IDisposable
{
    private readonly TempPaths _temp = new();
    private readonly FeedServer _feed = new();
    private readonly Ed25519PrivateKeyParameters _key = new(new SecureRandom());
    private readonly byte[] _installer = RandomBytes(300_000);
    private readonly List<string> _launched = [];

    public void Dispose()
    {
        _feed.Dispose();
        _temp.Dispose();
    }

    private string Log => File.Exists(Path.Combine(_temp.Paths.SettingsDirectory, "autoupdate.log"))
        ? File.ReadAllText(Path.Combine(_temp.Paths.SettingsDirectory, "autoupdate.log"))
        : string.Empty;

    private AutoUpdateService Service(bool enabled = true)
    {
        var reporter = new RemoteErrorLogService(new ErrorLogQueue(_temp.Paths), new("2.0.0.0", "test", []), new LicenseHubOptions(), TimeProvider.System);
        var engine = new SparkleUpdateEngine(_feed.Url + "appcast.xml", Convert.ToBase64String(_key.GeneratePublicKey().GetEncoded()));
        return new AutoUpdateService(engine, new Launcher(_launched), new InstalledVersion(), new FileUpdateLog(_temp.Paths, reporter), new UpdateOptions(enabled));
    }

    private void Publish(string version, byte[]? signedInstaller = null, int lengthOffset = 0, bool signAppcast = true)
    {
        _feed.Files["/setup.exe"] = _installer;
        var appcast = Encoding.UTF8.GetBytes($"""
            <?xml version="1.0" encoding="utf-8"?>
            <rss version="2.0" xmlns:sparkle="http://www.andymatuschak.org/xml-namespaces/sparkle">
              <channel>
                <item><sparkle:version>1.0.0</sparkle:version><enclosure url="{_feed.Url}old.exe" length="1" sparkle:edSignature="AA==" /></item>
                <item>
                  <sparkle:version>{version}</sparkle:version>
                  <enclosure url="{_feed.Url}setup.exe" length="{_installer.Length + lengthOffset}" sparkle:edSignature="{Sign(signedInstaller ?? _installer)}" />
                </item>
              </channel>
            </rss>
            """);
        _feed.Files["/appcast.xml"] = appcast;
        _feed.Files["/appcast.xml.signature"] = Encoding.ASCII.GetBytes(Sign(signAppcast ? appcast : [1, 2, 3]));
    }

    [Fact]
    public async Task A_newer_version_within_the_major_is_downloaded_verified_and_launched()
    {
        Publish("2.1.0");
        using var service = Service();
        var progress = new List<int>();
        string? ready = null;
        service.DownloadProgressChanged += (_, p) => progress.Add(p);
        service.UpdateReadyToInstall += (_, v) => ready = v;

        await service.RunCheckSafelyAsync();

        Assert.Equal("2.1.0", ready);
        Assert.Equal(_installer, File.ReadAllBytes(Assert.Single(_launched)));
        Assert.True(progress.Count > 1);
        Assert.Equal(100, progress[^1]);
        Assert.Contains("Neue Version 2.1.0 erkannt", Log);
        Assert.Contains("Update 2.1.0 heruntergeladen, Installation wird gestartet.", Log);
        Assert.Contains("Update-Check beendet.", Log);
    }

    [Theory]
    [InlineData("3.0.0", "neue Hauptversion")]
    [InlineData("2.0.0", "nicht neuer")]
    public async Task A_new_major_or_no_newer_version_is_not_downloaded(string version, string logged)
    {
        Publish(version);
        using var service = Service();

        await service.RunCheckSafelyAsync();

        Assert.Contains(logged, Log);
        Assert.DoesNotContain("/setup.exe", _feed.Requests);
        Assert.Empty(_launched);
    }

    [Theory]
    [InlineData(true, 0, true, "Signaturpruefung")]
    [InlineData(false, 1, true, "beschaedigt")]
    [InlineData(false, 0, false, "Update-Check fehlgeschlagen")]
    public async Task A_download_or_appcast_that_fails_verification_is_not_launched(bool otherSignature, int lengthOffset, bool signAppcast, string logged)
    {
        Publish("2.1.0", otherSignature ? [1, 2, 3] : null, lengthOffset, signAppcast);
        using var service = Service();

        await service.RunCheckSafelyAsync();

        Assert.Empty(_launched);
        Assert.Contains(logged, Log);
        Assert.Contains("[ERROR]", Log);
    }

    [Fact]
    public async Task Start_checks_once_and_not_at_all_when_switched_off()
    {
        Publish("2.0.0");
        Service(enabled: false).Start();
        Assert.Empty(_feed.Requests);
        Assert.Contains("Update-Check uebersprungen", Log);

        using var service = Service();
        service.Start();
        service.Start();
        var deadline = DateTime.UtcNow.AddSeconds(20);
        while (!Log.Contains("Update-Check beendet.") && DateTime.UtcNow < deadline)
        {
            await Task.Delay(20);
        }

        Assert.Equal(1, _feed.Requests.Count(r => r == "/appcast.xml"));
    }

    [Theory]
    [InlineData("2.1.0", "2.0.0", UpdateDecision.Install)]
    [InlineData("2.0.0", "2.0.0", UpdateDecision.AlreadyCurrent)]
    [InlineData("1.9.0", "2.0.0", UpdateDecision.AlreadyCurrent)]
    [InlineData("3.0.0", "2.0.0", UpdateDecision.MajorVersionBlocked)]
    [InlineData("zwei", "2.0.0", UpdateDecision.Unknown)]
    [InlineData("2.1.0", null, UpdateDecision.Unknown)]
    public void UpdatePolicy_installs_only_higher_versions_of_the_same_major(string offered, string? installed, UpdateDecision expected) =>
        Assert.Equal(expected, UpdatePolicy.Evaluate(offered, installed is null ? null : Version.Parse(installed)));

    private string Sign(byte[] data)
    {
        var signer = new Ed25519Signer();
        signer.Init(true, _key);
        signer.BlockUpdate(data, 0, data.Length);
        return Convert.ToBase64String(signer.GenerateSignature());
    }

    private static byte[] RandomBytes(int length) => System.Security.Cryptography.RandomNumberGenerator.GetBytes(length);

    private sealed class InstalledVersion : IAppVersionProvider
    {
        public Version Current { get; } = new(2, 0, 0, 0);
    }

    /// <summary>Records the launch instead of starting the installer and ending the process.</summary>
    private sealed class Launcher(List<string> launched) : IUpdateInstallerLauncher
    {
        public void LaunchAndExit(string installerPath) => launched.Add(installerPath);
    }

    /// <summary>Serves the update feed's files on 127.0.0.1.</summary>
    private sealed class FeedServer : IDisposable
    {
        private readonly HttpListener _listener = new();

        public FeedServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _ = Task.Run(ServeAsync);
        }

        public string Url { get; }

        public ConcurrentDictionary<string, byte[]> Files { get; } = new();

        public ConcurrentQueue<string> Requests { get; } = new();

        public void Dispose() => _listener.Close();

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException or ObjectDisposedException)
                {
                    return;
                }

                var path = context.Request.Url!.AbsolutePath;
                Requests.Enqueue(path);
                if (Files.TryGetValue(path, out var body))
                {
                    context.Response.ContentLength64 = body.Length;
                    await context.Response.OutputStream.WriteAsync(body);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }

                context.Response.Close();
            }
        }
    }
}
