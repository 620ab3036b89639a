using System;
using System.Collections.Generic;
using Microsoft.Win32;
using WinPrivacyManager.Domain.Tweaks;

namespace WinPrivacyManager.Domain.Tweaks
{
    /// <summary>
    /// The fixed catalog the use cases and the executor work from.
    /// </summary>
    public static class TweakDefinitions
    {
        /// <summary>
        /// Display order of the group headers. Every Group string in All must equal one of these
        /// character for character, including the umlaut in Privatsphäre, so renaming a header here
        /// means renaming it in every entry too.
        /// </summary>
        public static IReadOnlyList<string> GroupOrder { get; } = new[] {
            "Apps & Programme",
            "Cortana",
            "Windows Defender",
            "Microsoft Edge",
            "Gaming",
            "Privatsphäre",
            "Sicherheit",
            "Windows 11 - Interface Anpassungen"
        };

        public static IReadOnlyList<PrivacyTweak> All { get; } = new[] {
            new PrivacyTweak("AccountInfo",
                "Apps & Programme",
                "App-Zugriff auf Kontoinformationen deaktivieren",
                "Diese Einstellung wird den Zugriff für Apps auf Konto-Spezifische Daten deaktivieren.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\userAccountInformation",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("AppNotifications",
                "Apps & Programme",
                "App-Benachrichtigungen deaktivieren",
                "Das Benachrichtigungs-Center in Windows 10 sammelt und zeigt Mitteilungen und Warnungen von herkömmlichen Windows-Anwendungen und Systembenachrichtigungen, sowie modernen Apps.\nBenachrichtigungen werden nach App und Zeit im Benachrichtigungs-Center gruppiert.\nDiese Einstellung wird alle Benachrichtigungen von Apps und anderen Absendern in den Einstellungen deaktivieren.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\PushNotifications",
                        "ToastEnabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("BackgroundApps",
                "Apps & Programme",
                "Apps die im Hintergrund laufen deaktivieren",
                "Windows 10-Apps haben keine Berechtigung mehr im Hintergrund zu laufen, so dass sie ihre Live-Kacheln nicht aktualisieren, neue Daten abrufen und Benachrichtigungen erhalten können.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\BackgroundAccessApplications",
                        "GlobalUserDisabled", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Calendar",
                "Apps & Programme",
                "App-Zugriff auf Kalender deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\appointments",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Call",
                "Apps & Programme",
                "App-Zugriff für Anruf deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\phoneCall",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("CallHistory",
                "Apps & Programme",
                "App-Zugriff auf Anrufverlauf deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\phoneCallHistory",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Camera",
                "Apps & Programme",
                "App-Zugriff auf Kamera deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\webcam",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("CellularData",
                "Apps & Programme",
                "App-Zugriff auf mobile Daten deaktivieren",
                "Einige Windows 10-Geräte verfügen über eine SIM-Karte und/oder eSIM, mit der Sie sich mit einem Mobilfunknetz verbinden können (aka: LTE oder Breitband), so können Sie an unterschiedlichen Orten durch ein Mobilfunksignal Online sein.\nWenn Sie nicht möchten, dass Apps Mobilfunkdaten verwenden dürfen, können Sie dies mit dieser Einstellung deaktivieren.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\cellularData",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Contacts",
                "Apps & Programme",
                "App-Zugriff auf Kontakte deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\contacts",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DiagnosticInformation",
                "Apps & Programme",
                "App-Zugriff auf Diagnose deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\appDiagnostics",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Documents",
                "Apps & Programme",
                "App-Zugriff auf Dokumente deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\documentsLibrary",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Email",
                "Apps & Programme",
                "App-Zugriff auf E-Mails deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\email",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("EyeGaze",
                "Apps & Programme",
                "App-Zugriff auf Augenverfolgung deaktivieren",
                "App-Zugriff auf Augenblick-basierte Interaktion deaktivieren",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\gazeInput",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("FileSystem",
                "Apps & Programme",
                "App-Zugriff auf Dateisystem deaktivieren",
                "Diese Einstellung wird den Zugriff von Apps auf das Dateisystem deaktivieren. Einige Apps können in ihrer Funktion eingeschränkt werden oder funktionieren möglicherweise nicht mehr.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\broadFileSystemAccess",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Messaging",
                "Apps & Programme",
                "App-Zugriff auf Nachrichten deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\chat",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Microphone",
                "Apps & Programme",
                "App-Zugriff auf Mikrofon deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\microphone",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Motion",
                "Apps & Programme",
                "App-Zugriff auf Bewegung deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\activity",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Notifications",
                "Apps & Programme",
                "App-Zugriff auf Benachrichtigungen deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\userNotificationListener",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("OtherDevices",
                "Apps & Programme",
                "App-Zugriff auf andere Geräte deaktivieren",
                "",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\bluetooth",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\bluetoothSync",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Pictures",
                "Apps & Programme",
                "App-Zugriff auf Bilder deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\picturesLibrary",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Radios",
                "Apps & Programme",
                "App-Zugriff auf Radios deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\radios",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Tasks",
                "Apps & Programme",
                "App-Zugriff auf Aufgaben deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\userDataTasks",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("TrackingApps",
                "Apps & Programme",
                "Nachverfolgung von App-Starts deaktivieren",
                "Dies ermöglicht Ihnen schnellen Zugriff auf Ihre Liste der am häufigsten verwendeten Apps sowohl im Startmenü als auch bei der Suche auf Ihrem Gerät.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
                        "Start_TrackProgs", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Videos",
                "Apps & Programme",
                "App-Zugriff auf Videos deaktivieren",
                "",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\videosLibrary",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableCortana",
                "Cortana",
                "Cortana deaktivieren",
                "Cortana ist Microsoft's virtueller Assistent, der in Windows 10 integriert ist.\nDiese Einstellung wird Cortana dauerhaft deaktivieren und verhindern, dass Ihre Suchgewohnheiten und -verlauf aufgezeichnet und gespeichert wird.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\Windows Search",
                        "AllowCortana", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
                        "ShowCortanaButton", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableBing",
                "Cortana",
                "Bing in Windows-Suche deaktivieren",
                "Windows 10 sendet standardmäßig alles wonach Sie im Startmenü suchen an Microsoft, um Ihnen Ergebnisse aus der Bing-Suche zu liefern.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\Windows Search",
                        "BingSearchEnabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                new TweakAvailability(null, null, 2004)),
            new PrivacyTweak("DisableBing2004",
                "Cortana",
                "Bing in Windows-Suche deaktivieren",
                "Windows 10 sendet standardmäßig alles wonach Sie im Startmenü suchen an Microsoft, um Ihnen Ergebnisse aus der Bing-Suche zu liefern.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Policies\Microsoft\Windows\Explorer",
                        "DisableSearchBoxSuggestions", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault)
                },
                new TweakAvailability(null, 2004, null)),
            new PrivacyTweak("DisableSmartScreenStore",
                "Windows Defender",
                "SmartScreen für Store-Apps deaktivieren",
                "Windows Defender SmartScreen Filter schützt Ihr Gerät, indem sie Webinhalte (URLs) überprüfen, die von Microsoft Store Apps verwendet werden.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\AppHost",
                        "EnableWebContentEvaluation", RegistryValueKind.DWord, 0, null, RevertMode.DeleteValueIgnoreMissing)
                },
                TweakAvailability.Always),
            new PrivacyTweak("BlockEdgeRollout",
                "Microsoft Edge",
                "Installation des neuen Microsoft Edge blockieren",
                "Dies blockiert die Installation des neuen Chromium-basierten Microsoft Edge Web-Browsers unter Windows 10, sofern er nicht bereits auf dem Gerät installiert ist.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\EdgeUpdate",
                        "settingsEdgeBlockEdgeRolloutInfo", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableAutoFillCredits",
                "Microsoft Edge",
                "Auto-Ausfüllen für Kreditkarten deaktivieren",
                "Mit der AutoFill-Funktion von Microsoft Edge können Benutzer automatisch Kreditkarteninformationen in Web-Formularen mit zuvor gespeicherten Informationen vervollständigen.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Edge",
                        "AutofillCreditCardEnabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableSync",
                "Microsoft Edge",
                "Synchronisierung von Daten deaktivieren",
                "Diese Einstellung deaktiviert die Synchronisierung von Daten mit Microsoft Sync-Diensten.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Edge",
                        "SyncDisabled", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("EdgeBackground",
                "Microsoft Edge",
                "Ausführung von Edge im Hintergrund unterbinden",
                "Mit der neuen Chromium-Version von Microsoft Edge können Erweiterungen und andere Dienste den Browser auch nach dem Schließen im Hintergrund ausgeführt lassen.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Edge",
                        "BackgroundModeEnabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableGameBar",
                "Gaming",
                "Spielleisten-Funktionen deaktivieren",
                "Diese Einstellung wird die Windows Game Recording und Broadcasting deaktivieren.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\GameDVR",
                        "AllowGameDVR", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("Diagnostics",
                "Privatsphäre",
                "Diagnose Daten",
                "Verhindere das teilen von Diagnose Daten.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Privacy",
                        "TailoredExperiencesWithDiagnosticDataEnabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableAds",
                "Privatsphäre",
                "Werbungs-ID Deaktivieren",
                "Deaktiviert personalisierte Werbung.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\AdvertisingInfo",
                        "Enabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableBiometrics",
                "Privatsphäre",
                "Windows-Hello Biometrie deaktivieren",
                "Mit den Biometrie-Funktionen von Windows Hello können Sie sich bei Ihren Geräten, Apps, Online-Diensten und Netzwerken mit Ihrem Gesicht, Iris oder Fingerabdruck anmelden.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Biometrics",
                        "Enabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableCEIP",
                "Privatsphäre",
                "Kundenerlebnis-Programm deaktivieren",
                "Das Customer Experience Improvement Program (CEIP) ist eine Funktion, die standardmäßig unter Windows 10 aktiviert ist und es sammelt heimlich Hard- und Software-Nutzungsdaten und übermittelt diese an Microsoft.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\SQMClient\Windows",
                        "CEIPEnable", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableCompTelemetry",
                "Privatsphäre",
                "Kompatibilität-Telemetrie deaktivieren",
                "Dieser Prozess sammelt regelmäßig eine Vielzahl technischer Daten über Ihren Computer und dessen Leistung und sendet diese an Microsoft für das Windows Customer Experience Improvement Program.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion\Image File Execution Options\CompatTelRunner.exe",
                        "Debugger", RegistryValueKind.String, @"%windir%\System32\taskkill.exe", null, RevertMode.DeleteValue)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableFeedback",
                "Privatsphäre",
                "Keine Feedback-Benachrichtigungen anzeigen",
                "Windows 10 kann auch von Zeit zu Zeit eine Benachrichtung anzeigen und nach Feedback fragen.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Siuf\Rules",
                        "PeriodInNanoSeconds", RegistryValueKind.DWord, 0, null, RevertMode.DeleteValue),
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Siuf\Rules",
                        "NumberOfSIUFInPeriod", RegistryValueKind.DWord, 0, null, RevertMode.DeleteValue)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableHEIP",
                "Privatsphäre",
                "Hilfe-Erfahrungsprogramm deaktivieren",
                "Das Hilfe-Erfahrungsprogramm (HEIP) erfasst und sendet Informationen über Ihre Verwendung der Windows Hilfe. Dies könnte aufzeigen, welche Probleme Sie mit Ihrem Computer haben.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Assistance\Client\1.0\Settings",
                        "ImplicitFeedback", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableLocation",
                "Privatsphäre",
                "Standortverfolgung deaktivieren",
                "Wo auch immer Sie hingehen, Windows 10 weiß, dass Sie da sind. Wenn die Standortverfolgung aktiviert ist, dürfen Windows und seine Apps den aktuellen Standort Ihres Computers oder Geräts erkennen.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\location",
                        "Value", RegistryValueKind.String, "Deny", "Allow", RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableMSExperiments",
                "Privatsphäre",
                "Experimentelle Einstellungen deaktivieren",
                "In bestimmten Versionen von Windows 10 könnten Benutzer Microsoft mit dem System experimentieren lassen, um Benutzereinstellungen oder das Verhalten von Geräten zu studieren.\nDadurch kann Microsoft mit den Einstellungen auf Ihrem PC „Experimente durchführen“ und sollte daher mit dieser Einstellung deaktiviert werden.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\PolicyManager\current\device\System",
                        "AllowExperimentation", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableTelemetry",
                "Privatsphäre",
                "Telemetrie deaktivieren",
                "Dies wird verhindern, dass Windows Nutzungsdaten sammelt und Diagnosedaten auf Basic setzt, das niedrigste verfügbare Level für alle Konsumentenversionnen von Windows 10.\nDie Dienste diagtrack & dmwappushservice werden ebenfalls deaktiviert.\nHINWEIS: Diagnostische Daten müssen auf Voll gesetzt werden, um Vorschau-Builds aus dem Windows-Insider-Programm zu erhalten!",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\DataCollection",
                        "AllowTelemetry", RegistryValueKind.DWord, 0, 3, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\SYSTEM\ControlSet001\Services\DiagTrack",
                        "Start", RegistryValueKind.DWord, 4, 2, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\SYSTEM\ControlSet001\Services\dmwappushservice",
                        "Start", RegistryValueKind.DWord, 4, 2, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableTimeline",
                "Privatsphäre",
                "Aktivitätsverlauf (Timeline) deaktivieren",
                "Deaktiviert den Aktivitätsverlauf (Windows Timeline): Der Aktivitätsfeed wird abgeschaltet und Benutzeraktivitäten werden nicht mehr veröffentlicht.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\System",
                        "EnableActivityFeed", RegistryValueKind.DWord, 0, null, RevertMode.DeleteValue),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\System",
                        "PublishUserActivities", RegistryValueKind.DWord, 0, null, RevertMode.DeleteValue)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableTips",
                "Privatsphäre",
                "Windows-Tipps deaktivieren",
                "Windows Tipps werden nicht mehr angezeigt, z.B. Spotlight und Consumer Features, Feedback Benachrichtigungen etc.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\CloudContent",
                        "DisableSoftLanding", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\CloudContent",
                        "DisableWindowsSpotlightFeatures", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\CloudContent",
                        "DisableWindowsConsumerFeatures", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\DataCollection",
                        "DoNotShowFeedbackNotifications", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableTipsLockScreen",
                "Privatsphäre",
                "Werbung und Links auf Sperrbildschirm deaktivieren",
                "Mit dieser Einstellung werden die Hintergrundoptionen des Sperrbildschirms auf ein Bild gesetzt und Tipps, lustige Fakten und Tricks von Microsoft ausgeschaltet.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\ContentDeliveryManager",
                        "RotatingLockScreenEnabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\ContentDeliveryManager",
                        "RotatingLockScreenOverlayEnabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\ContentDeliveryManager",
                        "SubscribedContent-338389Enabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisableWiFi",
                "Privatsphäre",
                "Wi-Fi Sense deaktivieren",
                "Sie sollten zumindest Ihren PC daran hindern, Ihr Wi-Fi-Passwort zu senden.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Microsoft\WcmSvc\wifinetworkmanager\config",
                        "AutoConnectAllowedOEM", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("GetMoreOutOfWindows",
                "Privatsphäre",
                "Holen Sie mehr aus Windows heraus deaktivieren",
                "Unter dem Titel „Get even more out of Windows“ informiert die Pop-up-Meldung über neue oder verbesserte Funktionen des Betriebssystems wie Windows Hello, Microsoft 365, OneDrive oder die Synchronisation von Windows-PCs und Smartphones.\nFalls Sie das als störend empfinden, können Sie es mit dieser Einstellung deaktivieren.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\UserProfileEngagement",
                        "ScoobeSystemSettingEnabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("HandwritingData",
                "Privatsphäre",
                "Verwenden von Handschriftdaten unterbinden",
                "Wenn Sie nicht möchten, dass Windows alle einzigartigen Wörter die Sie verwenden kennt und aufzeichnet, wie Namen und Fachjargon, aktivieren Sie diese Einstellung.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\InputPersonalization",
                        "AllowInputPersonalization", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\InputPersonalization",
                        "RestrictImplicitInkCollection", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\InputPersonalization",
                        "RestrictImplicitTextCollection", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\HandwritingErrorReports",
                        "PreventHandwritingErrorReports", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\TabletPC",
                        "PreventHandwritingDataSharing", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("InstalledApps",
                "Privatsphäre",
                "Automatische Installation von Apps blockieren",
                "Wenn Sie sich bei einem neuen Windows 10-Profil oder zum ersten Mal an einem Gerät anmelden besteht die Gefahr, dass Sie mehrere Anwendungen und Spiele von Drittanbietern im Startmenü aufgelistet haben.\nDiese Einstellung blockiert die automatische Installation der vorgeschlagenen Windows 10 Apps.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\ContentDeliveryManager",
                        "SilentInstalledAppsEnabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("InventoryCollector",
                "Privatsphäre",
                "Inventarsammler deaktivieren",
                "Der Inventory Collector macht eine Bestandasaufnahme von Applikationen, Geräte und Treiber auf dem System und sendet die Informationen an Microsoft.\nDiese Informationen dienen dazu, Kompatibilitätsprobleme zu diagnostizieren.\nHinweis: Diese Einstellung hat keine Auswirkung, wenn das Programm zur Verbesserung der Kundenerfahrung ausgeschaltet ist. Der Inventarsammler wird ausgeschaltet.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\AppCompat",
                        "DisableInventory", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\AppCompat",
                        "AITEnable", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("SuggestedApps",
                "Privatsphäre",
                "Empfohlene Inhalte in der Einstellungs-App blockieren",
                "Um neuen Windows 10-Benutzern dabei zu helfen, neue Funktionen von Windows 10 zu lernen, hat Microsoft damit begonnen, vorgeschlagene Inhalte über ein riesiges Banner in Windows 10 Setting Apps anzuzeigen.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\ContentDeliveryManager",
                        "SubscribedContent-338393Enabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\ContentDeliveryManager",
                        "SubscribedContent-353694Enabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault),
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\ContentDeliveryManager",
                        "SubscribedContent-353696Enabled", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("DisablePassword",
                "Sicherheit",
                "Zeige Passwort-Schaltfläche deaktivieren",
                "Die Schaltfläche \"Kennwortanzeigen\" kann verwendet werden, um ein eingegebenes Passwort anzuzeigen und sollte mit dieser Einstellung deaktiviert werden.",
                true,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\Windows\CredUI",
                        "DisablePasswordReveal", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("WindowsDRM",
                "Sicherheit",
                "DRM im Windows Media Player deaktivieren",
                "Falls das Windows Media Digital Rights Management keinen Zugang zum Internet (oder Intranet) für Lizenzerwerbungs- und Sicherheitsaktualisierungen erhalten sollte, könne Sie das mit dieser Einstellung verhindern.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft\WMDRM",
                        "DisableOnline", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault)
                },
                TweakAvailability.Always),
            new PrivacyTweak("ClassicStartMenu",
                "Windows 11 - Interface Anpassungen",
                "Klassisches Windows-Startmenu aktivieren",
                "Stellt das klassisches Startmenu wieder her, welches Sie von Windows 10 bereits gewohnt sind.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
                        "Start_ShowClassicMode", RegistryValueKind.DWord, 1, 0, RevertMode.SetDefault)
                },
                new TweakAvailability(22000, null, null)),
            new PrivacyTweak("SnapAssistFlyout",
                "Windows 11 - Interface Anpassungen",
                "Snap-Assist-Flyout deaktivieren",
                "Windows 11 führt eine neu gestaltete Snap-Assist-Funktion ein, bei der Sie mit dem Mauszeiger über die Maximierungsschaltfläche fahren können, um ein Flyout mit vier vordefinierten Windows Snap-Layouts anzuzeigen.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
                        "EnableSnapAssistFlyout", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                new TweakAvailability(22000, null, null)),
            new PrivacyTweak("StartMenuAlignment",
                "Windows 11 - Interface Anpassungen",
                "Position des Windows-Startmenus anpassen",
                "Setzt fest ob das Startmenu sowie der dazugehörige Button Zentriert oder klassisch links angeordnet ist.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
                        "TaskbarAl", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                new TweakAvailability(22000, null, null)),
            new PrivacyTweak("TaskbarWidgetsIcon",
                "Windows 11 - Interface Anpassungen",
                "Widgetsymbols in der Taskleiste ausblenden",
                "Sichtbarkeit des Widgetsymbols in der Taskleiste steuern.",
                false,
                new[] {
                    new RegistryTarget(
                        @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
                        "TaskbarDa", RegistryValueKind.DWord, 0, 1, RevertMode.SetDefault)
                },
                new TweakAvailability(22000, null, null))
        };
    }
}
