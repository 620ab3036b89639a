namespace WinPrivacyManager.Application.Licensing;

/// <summary>The device id used by the license hub.</summary>
public interface IMachineIdProvider
{
    string GetMachineId();
}
