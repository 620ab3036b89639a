/*
 * Binds the page to its view model, keeps the content grid at least as tall as the page, and
 * starts loading whenever the page appears.
 */
using System;
using Microsoft.Maui.Controls;
using WinPrivacyManager.UI.ViewModels;

namespace WinPrivacyManager.UI.Pages;

public partial class UebersichtPage : ContentPage
{
    private readonly UebersichtViewModel _viewModel;

    public UebersichtPage(UebersichtViewModel viewModel)
    {
        ArgumentNullException.ThrowIfNull(viewModel);
        InitializeComponent();

        _viewModel = viewModel;
        BindingContext = viewModel;
        // Math.Max clamps Height, which is -1 before the first layout, so the grid never gets a
        // negative minimum.
        SizeChanged += (_, _) => ContentGrid.MinimumHeightRequest = Math.Max(0d, Height);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Runs on every appearance, so returning to the page reloads its data.
        _viewModel.LoadCommand.Execute(null);
    }
}
