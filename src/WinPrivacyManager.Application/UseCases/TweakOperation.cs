/*
 * Three tweak operations; None is the first member and so the default value.
 */
namespace WinPrivacyManager.Application.UseCases;

public enum TweakOperation
{
    None,

    Applied,

    Reverted
}
