using Android.Media;
using FreshMvvm;
using Microsoft.Maui.Controls;
using Plugin.MauiMtAdmob.Controls;
using LANBELIO.MAUI.Platform.Core.Enumerations;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Services.Interfaces;
using LANBELIO.MAUI.Shared.Core.Services.Interfaces;
using LANBELIO.MAUI.Shared.Services.Interfaces;
using LANBELIO2023.Shared.Core.BusinessModels;

namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class MainPage : ContentPage
{
	public MainPage()
	{
		// Loads MainPage.xaml, so the GameItemTemplateLocked resource exists only after this call
		// returns.
		InitializeComponent();
	}
}
