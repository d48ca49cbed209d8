using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Plugin.MauiMTAdmob;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;
using AppInfo = LANBELIO.MAUI.Platform.Core.Shared.AppInfo;

namespace LANBELIO.MAUI.Platform.Core.ViewModels;

public class SettingsViewModel : BaseViewModel
{
	private readonly IDialogService _dialogService;
	private IDispatcherTimer _timer;
	private string currentTimeZone;
	private string currentAlertTime;
	private string currentSizeMode;
	private string currentRemoveBefore;
	
	private string adsTimeLeftSeconds;
	private bool adsOn;
	private bool removeLiveChecked;
	private bool gameRowStyleChecked;

	public string CurrentTimeZone
	{
		get => currentTimeZone;
		set
		{
			if (string.Equals(currentTimeZone, value, System.StringComparison.Ordinal)) {
				return;
			}
			currentTimeZone = value;
			RaisePropertyChanged(nameof(CurrentTimeZone));
		}
	}

	public string CurrentAlertTime
	{
		get => currentAlertTime;
		set
		{
			if (string.Equals(currentAlertTime, value, System.StringComparison.Ordinal)) {
				return;
			}
			currentAlertTime = value;
			RaisePropertyChanged(nameof(CurrentAlertTime));
		}
	}
	public string CurrentSizeMode
	{
		get => currentSizeMode;
		set
		{
			if (string.Equals(currentSizeMode, value, System.StringComparison.Ordinal)) {
				return;
			}
			currentSizeMode = value;
			RaisePropertyChanged(nameof(CurrentSizeMode));
		}
	}
	public string CurrentRemoveBefore
	{
		get => currentRemoveBefore;
		set
		{
			if (string.Equals(currentRemoveBefore, value, System.StringComparison.Ordinal)) {
				return;
			}
			currentRemoveBefore = value;
			RaisePropertyChanged(nameof(CurrentRemoveBefore));
		}
	}

	public string AdTimeLeftSeconds
	{
		get => adsTimeLeftSeconds;
		set
		{
			if (string.Equals(adsTimeLeftSeconds, value, System.StringComparison.Ordinal)) {
				return;
			}
			adsTimeLeftSeconds = value;
			RaisePropertyChanged(nameof(AdTimeLeftSeconds));
		}
	}

	public bool AdsOn
	{
		get => adsOn;
		set
		{
			if (adsOn == value) {
				return;
			}
			adsOn = value;
			RaisePropertyChanged(nameof(AdsOn));
		}
	}

	public bool RemoveLiveChecked
	{
		get => removeLiveChecked;
		set
		{
			if (removeLiveChecked == value)
			{
				return;
			}

			removeLiveChecked = value;
			OnRemoveLiveCheckedChanged();
			RaisePropertyChanged(nameof(RemoveLiveChecked));
		}
	}
	public bool GameRowStyleChecked
	{
		get => gameRowStyleChecked;
		set
		{
			if (gameRowStyleChecked == value)
			{
				return;
			}

			gameRowStyleChecked = value;
			OnGameRowStyleCheckedChanged();
			RaisePropertyChanged(nameof(GameRowStyleChecked));
		}
	}

	private void OnTimerOnTick(object sender, System.EventArgs args)
	{
		var timeLeft = TimeSpan.FromSeconds(_adsService.AdTimeLeftSeconds);
		AdTimeLeftSeconds = $"{timeLeft:mm\\:ss}";
	}

	private readonly SettingManager _settingManager;
	private readonly AdsService _adsService;
	private readonly SubscriptionService _subscriptionService;
	private readonly Dictionary<string, int> _timeZoneDict;
	private readonly Dictionary<string, int> _alertDict;
	private readonly Dictionary<string, int> _sizeModeDict;
	private readonly Dictionary<string, int> _removeDict;

	public SettingsViewModel(IDialogService dialogService, SettingManager settingManager, AdsService adsService, SubscriptionService subscriptionService)
    {
	    Title = "Settings";
	    _dialogService = dialogService;
	    
	    _settingManager = settingManager;
	    _adsService = adsService;
	    _subscriptionService = subscriptionService;
	   
		_timeZoneDict = new Dictionary<string, int>();
		for (var i = -12; i <= 14; i++)
			_timeZoneDict.Add($"GMT {(i < 0 ? "" : "+")}{i}", i);

		_timeZoneDict.Add("System TimeZone", -99);

		_alertDict = new Dictionary<string, int>
		{
			{"5 minutes", 1005},
			{"10 minutes", 1010},
			{"15 minutes", 1015},
			{"30 minutes", 1030},
			{"1 hour", 1},
			{"2 hours", 2},
			{"3 hours", 3},
			{"6 hours", 6},
			{"12 hours", 12},
			{"24 hours", 24},
			{"48 hours", 48}
		};

		_removeDict = new Dictionary<string, int>
		{
			{"Do not remove", -1},
			{"> 1 hour ago", 1},
			{"> 2 hours ago", 2},
			{"> 3 hours ago", 3},
			{"> 4 hours ago", 4},
			{"> 5 hours ago", 5},
			{"> 6 hour ago", 6},
			{"> 7 hours ago", 7},
			{"> 8 hours ago", 8},
			{"> 9 hours ago", 9},
			{"> 10 hours ago", 10},
			{"> 11 hours ago", 11},
			{"> 12 hours ago", 12},
		};

		_sizeModeDict = new Dictionary<string, int>
		{
			{"Compact", 0},
			{"Medium", 1},
			{"Larger", 2},
		};

		AdsOn = adsService.AdsSystemOn;
	}

	/// <inheritdoc />
	public override async void Init(object initData)
	{
		base.Init(initData);
		var setting = await _settingManager.GetSetting();
		RefreshValues(setting);
	}

	public async void OnRemoveLiveCheckedChanged()
	{
		var setting = await _settingManager.GetSetting();
		setting.RemoveNonTvGames = RemoveLiveChecked;
		await _settingManager.SaveItemAsync(setting);
	}
	
	public async void OnGameRowStyleCheckedChanged()
	{
		var setting = await _settingManager.GetSetting();
		setting.GameCoreDisplayType = GameRowStyleChecked ? 1 : 0;
		AppInfo.Current.CurrentGameCoreRowStyle = setting.GameCoreDisplayType;
		await _settingManager.SaveItemAsync(setting);
	}
	
	private void RefreshValues(Setting setting)
	{
		CurrentAlertTime = _alertDict.First(x => x.Value == setting.AlertTimeBefore).Key;
		CurrentRemoveBefore = _removeDict.First(x => x.Value == setting.RemoveBefore).Key;
		CurrentSizeMode = _sizeModeDict.First(x => x.Value == setting.CoreSizeMode).Key;
		CurrentTimeZone = _timeZoneDict.First(x => x.Value == setting.Timezone).Key;
		RemoveLiveChecked = setting.RemoveNonTvGames;
		GameRowStyleChecked = setting.GameCoreDisplayType == 1;
	}

	public ICommand TimeZoneCommand => new Command(async () =>
	{
		var action = await _dialogService.DisplayActionSheet($"GMT Offset", "Cancel", null, _timeZoneDict.Keys.ToArray());
		DD.DL("***************************Action: " + action);

		if (action != null && action != "Cancel")
		{
			var setting = await _settingManager.GetSetting();
			setting.Timezone = _timeZoneDict[action];
			await _settingManager.SaveItemAsync(setting);

			RefreshValues(setting);
		}
	});

	public ICommand AlertTimeCommand => new Command(async () =>
	{
		var action = await _dialogService.DisplayActionSheet("Alert Time", "Cancel", null, _alertDict.Keys.ToArray());
		DD.DL("***************************Action: " + action);
		
		if (action != null && action != "Cancel")
		{
			var setting = await _settingManager.GetSetting();
			setting.AlertTimeBefore = _alertDict[action];
			DD.T($"AlertTimeBefore: {setting.AlertTimeBefore}");
			await _settingManager.SaveItemAsync(setting);

			RefreshValues(setting);
		}
	});

	public ICommand ManagePurchasesCommand => new Command(async () =>
	{
		await CoreMethods.PushPageModel<SubscribeViewModel>(true);
	});

	public ICommand ResetGDPRCommand => new Command(async () =>
	{
		CrossMauiMTAdmob.Current.Reset();
		var setting = await _settingManager.GetSetting();
		setting.ShownAdsConsent = false;
		await _settingManager.Update(setting);

		await _dialogService.DisplayToast("Ads Consent Reset", ToastDuration.Long, 12);
		DD.DL("Consent Reset");
	});

	public ICommand SubscribeCommand => new Command(async () =>
	{
		var subs = await _subscriptionService.GetAvailableSubscriptions();
		DD.DL($"Found {subs.Count()} Subscriptions");

		foreach (var sub in subs)
		{
			DD.DL($"Sub: {sub.Name} - {sub.ProductId} - {sub.LocalizedPrice} - {sub.MicrosPrice}");
		}
	});

	public ICommand SizeModeCommand => new Command(async () =>
	{
		var action = await _dialogService.DisplayActionSheet("Size Mode", "Cancel", null, _sizeModeDict.Keys.ToArray());
		DD.DL("***************************Action: " + action);
		
		if (action != null && action != "Cancel")
		{
			var setting = await _settingManager.GetSetting();
			setting.CoreSizeMode = _sizeModeDict[action];
			await _settingManager.SaveItemAsync(setting);
			AppInfo.Current.CoreSizeMode = setting.CoreSizeMode;
			RefreshValues(setting);
		}
	});

	public ICommand SendDiagnosticsCommand => new Command(async () =>
	{
		if (Microsoft.Maui.ApplicationModel.Communication.Email.Default.IsComposeSupported)
		{
			var settings = await _settingManager.GetSetting();
			StringBuilder body = new StringBuilder();
			body.Append("");
			body.Append("---------------------------------\n");
			body.Append("Please follow up this email with:\n");
			body.Append("---------------------------------\n");
			body.Append("\n");
			body.Append("- Full written details of your issue, and the steps you have taken to repeat it.\n");
			body.Append("- Screenshot(s) of your issue.\n");
			body.Append("- Describe if there was any clear connection issues at the time.\n");
			body.Append("- Failure to send above means we sadly cannot follow up\n");
			body.Append("---------------------------------\n");
			body.Append("\n");

			body.Append("Please fill in your name and send this non-sensitive information to LANBELIO support by pressing send.\n");
			body.Append("\n");
			body.Append("First Name: \n");
			body.Append("Last Name: \n");
			body.Append("\n");

			body.Append("--------------------------------------\n");
			body.Append("Diagnostics: \n");
			body.Append("--------------------------------------\n");
			
			body.Append("Model: " + DeviceInfo.Current.Model + "\n\n");
			body.Append("Manufacturer: " + DeviceInfo.Current.Manufacturer + "\n\n");
			body.Append("Name: " + DeviceInfo.Name + "\n\n");
			body.Append("OS Version: " + DeviceInfo.VersionString + "\n\n");
			body.Append($"Device Type: {DeviceInfo.Current.DeviceType}\n\n");
			body.Append($"Idiom: {DeviceInfo.Current.Idiom}\n\n");
			body.Append($"Platform: {DeviceInfo.Current.Platform}\n\n");

			body.Append($"Last Sync: {(settings.LastSync)}\n\n");
			body.Append("Receipt: " + settings.SReceipt64 + "\n\n");
			body.Append($"SBS: {(settings.Sbs)}\n\n");
			body.Append("LastSyncError: " + settings.SyncConnectError + "\n\n");
			body.Append("SubscribeSyncError: " + settings.SubscribeSyncError + "\n\n");
			body.Append("SubscribeError: " + settings.SubscribeError + "\n\n");
			body.Append("LastReceiptResult: " + settings.LastReceiptResult + "\n\n");
			body.Append("LastExpireIntent: " + settings.LastExpireIntent + "\n\n");
			body.Append("LastExpireDate: " + settings.LastExpireDate + "\n\n");
			body.Append("LastAutoRenewStatus: " + settings.LastAutoRenewStatus + "\n\n");
			
			string subject = "FixtureGuide Diagnostics";
			string[] recipients = new[] {"team@fixtureguide.example"};

			var message = new Microsoft.Maui.ApplicationModel.Communication.EmailMessage
			{
				Subject = subject,
				Body = body.ToString(),
				BodyFormat = Microsoft.Maui.ApplicationModel.Communication.EmailBodyFormat.PlainText,
				To = new List<string>(recipients)
			};
			await Microsoft.Maui.ApplicationModel.Communication.Email.Default.ComposeAsync(message);
		}
	});

	public ICommand ReviewCommand => new Command(() =>
	{
		DD.DL("***************************Show Review");
		#if ANDROID
				DD.DL("***************************Show Review ElseAndroid");

				var intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
				var uri = Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.fixtureguide.android.app");
				intent.SetData(uri);
				Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.StartActivityForResult(intent, 1);

		#else
				DD.DL("***************************Show Review Apple");

		#endif
		DD.DL("***************************Show Review End");

	});

	public ICommand RemoveCommand => new Command(async () =>
	{
		var action = await _dialogService.DisplayActionSheet("Remove schedules before", "Cancel", null, _removeDict.Keys.ToArray());
		DD.DL("***************************Action: " + action);

		if (action != null && action != "Cancel")
		{
			var setting = await _settingManager.GetSetting();
			setting.RemoveBefore = _removeDict[action];
			await _settingManager.SaveItemAsync(setting);

			RefreshValues(setting);
		}
	});

	public ICommand LoadAndShowRewardedCommand => new Command(async () =>
	{
		try {
			await _adsService.InitAdMobWithConsentHandling();
			if (await _adsService.LoadAndShowReward(AppInfo.Current.AdSettings.AdUnitRewarded)) {
				var userAction = await _adsService.WaitForRewardUserAction();

				if (userAction > 0) {
					DD.DL("***************************User Rewarded: " + userAction);
				}
				else
				{
					DD.DL("***************************User Not Rewarded: " + userAction);
				}
			} else {
				DD.DL("***************************Reward Load and Show Failed");
			}
		} catch (Exception e) {
			Console.WriteLine("LoadAndShowRewardedCommand Error:" + e);
		}
	});

	public ICommand LoadRewardedCommand => new Command(async () =>
	{
		try {
			if (_adsService.RewardLoaded()) {
				DD.DL("***************************Reward Already Loaded, Skipping.");
				return;
			}
			DD.DL("***************************Load Rewarded: " + AppInfo.Current.AdSettings.AdUnitRewarded);
			if (await _adsService.LoadReward(AppInfo.Current.AdSettings.AdUnitRewarded)) {
				DD.DL("***************************Reward Loaded");
				AppInfo.Current.AdSettings.AdsSystemOn = true;
			}
			else {
				DD.DL("***************************Reward Failed");
				AppInfo.Current.AdSettings.AdsSystemOn = false;
			}
		} catch (Exception e) {
			Console.WriteLine("LoadRewardedCommand Error:" + e);
		}
	});

	public ICommand ShowRewardedCommand => new Command(async () =>
	{
		try {
			DD.DL("***************************Show Rewarded");

			if (!_adsService.RewardLoaded()) {
				DD.DL("***************************Reward Not Loaded, Abort.");
				return;
			}
			
			if (!AppInfo.Current.AdSettings.AdsSystemOn) {
				DD.DL("***************************Reward Ads System Off, Abort.");
				return;
			}

			if (await _adsService.ShowReward()) {
				DD.DL("***************************Reward Loaded");
				var userAction = await _adsService.WaitForRewardUserAction();

				if (userAction > 0) {
					DD.DL("***************************User Rewarded: " + userAction);
				}
				else
				{
					DD.DL("***************************User Not Rewarded: " + userAction);
				}
			}
			else {
				DD.DL("***************************Reward Failed");
			}
		} catch (Exception e) {
			Console.WriteLine("ShowRewardedCommand Error:" + e);
		}
	});

	public void UnsubscribeEvents()
	{
		_timer.Stop();
		_timer.Tick -= OnTimerOnTick;
	}

	public void SubscribeEvents()
	{
		_timer = Application.Current.Dispatcher.CreateTimer();
		_timer.Interval = TimeSpan.FromSeconds(1);
		_timer.Tick += OnTimerOnTick;
		_timer.Start();
	}
}
