/*
 * Shows the progress of a firmware update driven by a FirmwareUpdater passed to the constructor.
 * While resumed, the dialog subscribes to the updater's progress, failure, finished, sync and
 * no-DFU-device events, and it unsubscribes on pause. It turns these events into progress bar
 * animations and alert dialogs on the UI thread. A failure offers Cancel or Retry. A finished
 * update either asks the updater to reconnect or, for one device type, unpairs and forgets the
 * band before the success alert. Teardown resets the static popup flag and the keep-screen-on
 * flag, then dismisses.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Animation;

using FitnessBandCore;

using bellalio;
using Vernacular;

namespace FitnessBandAndroid
{
	public class FirmwareUpdateDialog : DialogFragment
	{
		TextView doNotExitView;
		TextView textView;
		TextView warningView;
		ProgressBar progressBar;

		/// <summary>
		/// Null when built through the parameterless constructor; OnResume then dismisses at once.
		/// </summary>
		readonly FirmwareUpdater firmwareUpdater;

		public FirmwareUpdateDialog()
		{
		}

		public FirmwareUpdateDialog(FirmwareUpdater firmwareUpdater)
		{
			this.firmwareUpdater = firmwareUpdater;
			// Retained so the same instance, with its updater reference and handlers, survives
			// configuration changes such as rotation; the updater is not saved to any bundle.
			RetainInstance = true;
		}

		public override void OnDestroyView()
		{
			// Clearing the dismiss message stops a retained dialog fragment from being dismissed
			// when its view is destroyed during a configuration change.
			if (Dialog != null && RetainInstance)
				Dialog.SetDismissMessage(null);
			base.OnDestroyView();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.dialog_update_device, null);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			Dialog.SetTitle(Catalog.GetString("Updating Device"));

			doNotExitView = view.FindViewById<TextView>(Resource.Id.textView1);
			doNotExitView.Text = Catalog.GetString("Do not exit the app while updating.");
			textView = view.FindViewById<TextView>(Resource.Id.textView);
			progressBar = view.FindViewById<ProgressBar>(Resource.Id.pbr_onboarding);
			warningView = view.FindViewById<TextView>(Resource.Id.text_warning);
			warningView.Text = Catalog.GetString("Please keep your device close to your phone while updating.");
			progressBar.Indeterminate = false;
			progressBar.Max = 100;

		}

		public override void OnResume()
		{
			base.OnResume();

			if (firmwareUpdater == null)
			{
				Dismiss();
				return;
			}

			// Handlers are attached only between OnResume and OnPause, and each += here is matched
			// by a -= in OnPause, so events raised while paused update nothing.
			firmwareUpdater.OnUpdateProgressText += HandleUpdateProgressText;
			firmwareUpdater.OnUpdateProgressPercent += HandleUpdateProgressPercent;
			firmwareUpdater.OnFailedUpdate += HandleFailedUpdateEvent;
			firmwareUpdater.OnFinishedUpdate += HandleFinishedUpdateEvent;
			firmwareUpdater.OnSyncFinished += HandleSyncFinishedEvent;
			firmwareUpdater.OnNoDeviceInDFUModeFound += HandleNoDeviceInDFU;

			UpdateProgress(Catalog.GetString("Downloading"), 0);
		}

		public override void OnPause()
		{
			base.OnPause();
			Activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
			if (firmwareUpdater == null)
				return;

			firmwareUpdater.OnUpdateProgressText -= HandleUpdateProgressText;
			firmwareUpdater.OnUpdateProgressPercent -= HandleUpdateProgressPercent;
			firmwareUpdater.OnFailedUpdate -= HandleFailedUpdateEvent;
			firmwareUpdater.OnFinishedUpdate -= HandleFinishedUpdateEvent;
			firmwareUpdater.OnSyncFinished -= HandleSyncFinishedEvent;
			firmwareUpdater.OnNoDeviceInDFUModeFound -= HandleNoDeviceInDFU;

			MessageManager.RemoveListener(firmwareUpdater, "SYNC_STATE_CHANGED");
		}

		void Teardown()
		{
			FirmwareUpdater.UpdatePopupShowing = false;

			var activity = Activity;
			if (activity != null)
			{
				activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
			}

			Dismiss();
		}

		public void StartUpdate()
		{
			firmwareUpdater.DownloadLatest();
		}

		void HandleFailedUpdateEvent(FirmwareUpdater.FinishedState state)
		{
			var title = firmwareUpdater.GetTitle(state);
			var message = firmwareUpdater.GetMessage(state);

			// The alert is built inside RunOnUiThread, so the event may be raised from any thread;
			// the title and message are read beforehand.
			Activity.RunOnUiThread(() =>
			{
				var builder = new AlertDialog.Builder(Activity);
				builder.SetTitle(title);
				builder.SetMessage(message);
				builder.SetNegativeButton(Catalog.GetString("Cancel"), (a, b) =>
				{
					FirmwareUpdater.InProgress = false;
					Teardown();
				});
				// Retry leaves this dialog open and InProgress set, so later progress events keep
				// updating it.
				builder.SetPositiveButton(Catalog.GetString("Retry"), (a, b) =>
				{
					firmwareUpdater.Retry(state);
				});
				builder.Create().Show();
			});
		}

		void HandleNoDeviceInDFU()
		{
			var title = firmwareUpdater.GetTitle(FirmwareUpdater.FinishedState.NoDevicesFound);
			var message = firmwareUpdater.GetMessage(FirmwareUpdater.FinishedState.NoDevicesFound);

			Activity.RunOnUiThread(() =>
			{
				var builder = new AlertDialog.Builder(Activity);
				builder.SetTitle(title);
				builder.SetMessage(message);
				builder.SetPositiveButton(Catalog.GetString("Okay"), (a, b) =>
				{
					FirmwareUpdater.InProgress = false;
					Teardown();
				});
				builder.Create().Show();
			});
		}

		/// <summary>
		/// After ConfigureAwait(false), the rest runs off the UI thread, which is why the later UI
		/// work goes through RunOnUiThread in UpdateProgress and HandleSyncFinishedEvent.
		/// Cancelable lets the user dismiss the dialog from this point.
		/// </summary>
		async void HandleFinishedUpdateEvent()
		{
			Cancelable = true;
			await Task.Delay(2000).ConfigureAwait(false);
			// The device type decides the ending. For vue or link, the updater reconnects, and
			// this method neither resets InProgress nor shows the alert. For axis, the band is
			// unpaired and forgotten and given 10 s to restart. Any other type goes straight to
			// the success alert.
			if (ShouldStartSyncAfterUpdate())
			{
				firmwareUpdater.StartReconnect();
				return;
			}
			else if (ShouldForgetDeviceAfterUpdate())
			{
				SyncingLayer.Instance.FitnessBandConnection.UnpairCurrentDevice();
				SyncingLayer.Instance.FitnessBandConnection.ForgetCurrentDevice();
				HandleUpdateProgressText(Catalog.GetString("Restarting band..."));
				await Task.Delay(10000);
			}
			FirmwareUpdater.InProgress = false;
			HandleSyncFinishedEvent();
		}

		bool ShouldForgetDeviceAfterUpdate()
		{
			var updatingDevice = firmwareUpdater.GetUpdatingDeviceType();
			return updatingDevice.Equals("axis");
		}

		bool ShouldStartSyncAfterUpdate()
		{
			var updatingDevice = firmwareUpdater.GetUpdatingDeviceType();
			return updatingDevice.Equals("vue") || updatingDevice.Equals("link");
		}

		void HandleUpdateProgressText(string text)
		{
			// Only the exact text "Transfer complete" moves the bar to 100; any other text keeps
			// the current progress and changes only the label.
			var percent = text == "Transfer complete" ? 100 : progressBar.Progress;
			UpdateProgress(text, percent);
		}

		void HandleUpdateProgressPercent(float percent, string state)
		{
			// The value is treated as a fraction: 0.456 becomes 45 after truncation and is shown
			// as "state - 45%".
			var percentInt = (int)(percent * 100);
			var text = Catalog.Format("{0} - {1}%", state, percentInt);
			UpdateProgress(text, percentInt);
		}

		void UpdateProgress(string text, int percent)
		{
			Activity?.RunOnUiThread(() =>
			{
				textView.Text = text;
				// Animates from the current value to the target over 300 ms at a constant rate
				// instead of jumping.
				var animation = ObjectAnimator.OfInt(progressBar, "Progress", percent);
				animation.SetDuration(300);
				animation.SetInterpolator(new LinearInterpolator());
				animation.Start();
			});
		}

		public void HandleSyncFinishedEvent()
		{
			var title = firmwareUpdater.GetTitle(FirmwareUpdater.FinishedState.Successful);
			var note = firmwareUpdater.GetMessage(FirmwareUpdater.FinishedState.Successful);
			Activity?.RunOnUiThread(() =>
			{
				var builder = new AlertDialog.Builder(Activity);
				builder.SetTitle(title);
				builder.SetMessage(note);
				builder.SetNegativeButton(Catalog.GetString("OK"), (a, b) =>
				{
					Teardown();
				});
				builder.Create().Show();
			});
		}
	}
}
