/*
 * Supplies the application version as a get-only System.Version property.
 */
using System;

namespace WinPrivacyManager.Application.Updates;

public interface IAppVersionProvider
{
    Version Current { get; }
}
