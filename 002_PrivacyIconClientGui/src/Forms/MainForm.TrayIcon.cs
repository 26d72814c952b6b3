/*
 * Drives the tray side of the main window: the notification icon image, click handling and context
 * menu, balloon or toast notifications and their retries, and the FCFH remote-access status shown
 * on the AMT tab. New data comes in through RefreshData, which fills dataInfo and guiStrings,
 * rebuilds the form on the UI thread and may schedule a firmware-data reload. Handlers that can be
 * raised off the UI thread call themselves again through Invoke before touching any control.
 * Failed toasts are kept in failedToasts and marked in toastsAwaitingResend by
 * notifyIcon_BalloonTipFailed, then re-shown or dropped by timer_ResendToast_tick.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.DAL;
using static PrivacyIconClientGui.Common.Definitions;

namespace PrivacyIconClientGui.Forms
{
	public sealed partial class MainForm : Form
	{
		// Event types whose toast failed since the last resend tick.
		private readonly HashSet<EEventType> toastsAwaitingResend = new HashSet<EEventType>();

		/// <summary>
		/// Sets the FCFH status label, description, button text and the _isBtnFCFHEnabled and
		/// _picFCFHConnectionValue flags from dataInfo._AMTInfo. A CILA connection is always drawn
		/// as connected; any other type is decided by RemoteAccessConnectionStatus. Exceptions are
		/// logged and not rethrown.
		/// </summary>
		private void UpdateFCFH_UI_ByState()
		{
			Log.Verbose($"UpdateFCFH_UI_ByState {dataInfo._AMTInfo.AMTConnectionType} {dataInfo._AMTInfo.RemoteAccessConnectionStatus} {dataInfo._AMTInfo.RemoteAccessTrigger} {_isFCFHEnabled}");
			try
			{
				if (dataInfo._AMTInfo.AMTConnectionType == EAMTConnectionType.CILA)
				{
					// On CILA, connecting and disconnecting both show the disconnecting text and
					// disable the button, and setCILAButton sets up the button in both cases.
					if (dataInfo._AMTInfo.RemoteAccessConnectionStatus == ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING
					    || dataInfo._AMTInfo.RemoteAccessConnectionStatus == ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING)
					{
						lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHDisconnecting;
						_isBtnFCFHEnabled = false;
					}
					else
					{
						lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHConnected;
					}
					setCILAButton();
					lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCILAConnectedExplain;
					_picFCFHConnectionValue = EConnectionStatus.CONNECTED;
				}
				else
				{
					switch (dataInfo._AMTInfo.RemoteAccessConnectionStatus)
					{
						case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTED:
							lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHConnected;
							lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCIRAConnectedExplain;
							_picFCFHConnectionValue = EConnectionStatus.CONNECTED;
							// When FCFH is enabled, the button offers Disconnect only for a
							// user-initiated connection, so a connection opened by another trigger
							// cannot be ended from here.
							if (_isFCFHEnabled)
							{
								if (dataInfo._AMTInfo.RemoteAccessTrigger == EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED)
								{
									btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHDisconnect;
								}
								else
								{
									btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
								}
							}
							else
							{
								btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
								// With FCFH disabled, both flags are cleared, so the button stays
								// off even though the link is up.
								_isFCFHEnabled = false;
								_isBtnFCFHEnabled = false;
							}
							break;

						case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CONNECTING:
							lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHConnecting;
							btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHCancel;
							lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCIRADisconnectedExplain;
							_picFCFHConnectionValue = EConnectionStatus.NOT_CONNECTED;
							// Cancel is offered only for a user-initiated attempt; any other
							// trigger keeps the Request Support text.
							if (dataInfo._AMTInfo.RemoteAccessTrigger != EAMTConnectionTrigger.REMOTE_ACCESS_CONNECTION_TRIGGER_USER_INITIATED)
							{
								btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
							}
							break;

						case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTED:
							lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHDisconnected;
							btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHRequestSupport;
							lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCIRADisconnectedExplain;
							_picFCFHConnectionValue = EConnectionStatus.NOT_CONNECTED;
							break;

						case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_DISCONNECTING:
							lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHDisconnecting;
							btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHDisconnect;
							lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCIRAConnectedExplain;
							_isBtnFCFHEnabled = false;
							_picFCFHConnectionValue = EConnectionStatus.CONNECTED;
							break;

						case ERemoteAccessConnectionStatus.REMOTE_ACCESS_CONNECTION_STATUS_CANCELING:
							lblFCFHConnectionStatusValue.Text = guiStrings._AMTTab.lblFCFHCanceling;
							btnFCFHRequest.Text = guiStrings._AMTTab.btnFCFHCancel;
							lblFCFHConnectionStatusDescription.Text = guiStrings._AMTTab.lblCIRADisconnectedExplain;
							_isBtnFCFHEnabled = false;
							_picFCFHConnectionValue = EConnectionStatus.NOT_CONNECTED;
							break;

						case ERemoteAccessConnectionStatus.INFORMATION_UNAVAILABLE:
							{
								UpdateFCFH_UI_NA();
							}
							break;

						// Unknown status values get the same not-available display as
						// INFORMATION_UNAVAILABLE, plus a warning with the raw value.
						default:
							{
								UpdateFCFH_UI_NA();
								Log.Warning("UpdateFCFH_UI_ByState: dataInfo._AMTInfo.RemoteAccessConnectionStatus has invalid value=" + dataInfo._AMTInfo.RemoteAccessConnectionStatus.ToString());
							}
							break;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Exception("UpdateFCFH_UI_ByState", ex);
			}
		}

		/// <summary>
		/// Fires when no double click arrived after a left click, and opens the tray context menu
		/// through NotifyIcon's non-public ShowContextMenu. The tooltip text is saved in
		/// notifyIconToolTip and cleared first.
		/// </summary>
		private void tmrNotifyIconSingleClick_Tick(object sender, EventArgs e)
		{
			Log.Verbose("timer1_Tick_1");
			tmrNotifyIconSingleClick.Stop();
			Log.Verbose("tmrNotifyIconSingleClick.Stop");
			notifyIconToolTip = notifyIcon.Text;
			notifyIcon.Text = "";
			// Reflection is used because NotifyIcon has no public way to open its menu. If the
			// method is not found, the click is only logged.
			MethodInfo method = typeof(NotifyIcon).GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic);
			if (method == null)
			{
				Log.Error("Failed invoking ShowContextMenu");
				return;
			}
			Point location = Cursor.Position;
			// The cursor is moved to the recorded click point for the call and then put back, so
			// the menu opens where the user clicked and not where the mouse is now.
			Cursor.Position = new Point(notifyIconClickLocation.X, notifyIconClickLocation.Y);
			method.Invoke(notifyIcon, null);
			Cursor.Position = location;
		}

		private void m_chkShowApplication_CheckedChanged(object sender, EventArgs e)
		{
			btnApply.Enabled = true;
		}

		/// <summary>
		/// Ctrl+C is swallowed in the history grid, so its rows cannot be copied with the keyboard.
		/// </summary>
		private void m_historyEventDataGrid_KeyDown(KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.C)
			{
				e.SuppressKeyPress = true;
			}
		}

		private void RefreshData()
		{
			// The UI culture is set from guiStrings before loading, so any text resolved during
			// LoadData and RefreshForm uses the selected language.
			Thread.CurrentThread.CurrentUICulture = guiStrings.CultureInfo;
			Log.Verbose("MainForm:RefreshData");
			dataInfoBL.LoadData(ref dataInfo, ref guiStrings);
			RefreshForm();
			checkRetryLoadFWData();
		}

		/// <summary>
		/// Starts timer_LoadFWData when the last load asked for a retry and no retry is pending.
		/// The request flag is cleared either way. With _loadFWDataRetries at 4, a request raises
		/// it to 5 and starts the timer; the next request finds 5, resets the counter to 0 and
		/// starts nothing.
		/// </summary>
		private void checkRetryLoadFWData()
		{
			if (dataInfo.RetryLoadData && !timer_LoadFWData.Enabled)
			{
				dataInfo.RetryLoadData = false;
				if (_loadFWDataRetries < 5)
				{
					_loadFWDataRetries++;
					timer_LoadFWData.Start();
					Log.Verbose("Start timer_LoadFWData_ timer, try number " + _loadFWDataRetries);
				}
				else
				{
					_loadFWDataRetries = 0;
					Log.Verbose("LoadFWData has reached max retries");
				}
			}
		}

		/// <summary>
		/// Captures the user's not-yet-applied choices so RefreshForm can put them back after
		/// LoadForm rebuilds the controls.
		/// </summary>
		private void SaveUserInput(out bool showUserNotification, out bool showApplication, out int lang, out int size, out int tabSelectedIndex)
		{
			showUserNotification = CBShowUserNotification.Checked;
			showApplication = CBShowApplication.Checked;
			lang = cbUCLanguages.SelectedIndex;
			size = cbMEMessageSize.SelectedIndex;
			tabSelectedIndex = tabMainContainer.SelectedIndex;
		}

		private void LoadUserInput(bool showUserNotification, bool showApplication, int lang, int size, int tabSelectedIndex)
		{
			CBShowUserNotification.Checked = showUserNotification;
			CBShowApplication.Checked = showApplication;

			// A combo box index is restored only when its Tag holds 1.
			if ((int)cbUCLanguages.Tag == 1)
			{
				cbUCLanguages.SelectedIndex = lang;
			}
			if ((int)cbMEMessageSize.Tag == 1)
			{
				cbMEMessageSize.SelectedIndex = size;
			}
			// The tab index is restored only if that tab still exists after the reload.
			if (tabMainContainer.TabCount > tabSelectedIndex)
			{
				tabMainContainer.SelectedIndex = tabSelectedIndex;
			}
		}

		/// <summary>
		/// Rebuilds the form from dataInfo while keeping the user's pending edits: save, LoadForm,
		/// then restore. Off the UI thread it calls itself through Invoke, which blocks until the
		/// UI-thread run finishes. Errors are logged, not thrown.
		/// </summary>
		private void RefreshForm()
		{
			try
			{
				Log.Verbose("MainForm:RefreshForm");
				if (InvokeRequired)
				{
					Log.Verbose("Invoke Required");
					RefreshFormCallback method = RefreshForm;
					Log.Verbose("callback: " + method);
					Invoke(method);
					Log.Verbose("After Invoke");
					return;
				}
				Log.Verbose("Invoke not Required");
				bool showUserNotification;
				bool showApplication;
				int lang;
				int size;
				int tabSelectedIndex;
				SaveUserInput(out showUserNotification, out showApplication, out lang, out size, out tabSelectedIndex);
				LoadForm();
				LoadUserInput(showUserNotification, showApplication, lang, size, tabSelectedIndex);
				// An open network-information window is refreshed too, so it matches the new data.
				if (_AMTNetworkInformation != null && _AMTNetworkInformation.Visible)
				{
					_AMTNetworkInformation.RefreshData();
				}
				SetServiceStatus();
			}
			catch (Exception ex)
			{
				Log.Exception("RefreshForm", ex);
			}
		}

		private void SetCursorDefault()
		{
			Log.Verbose("MainForm:SetCursorDefault");
			if (InvokeRequired)
			{
				SetCursorDefaultCallback method = SetCursorDefault;
				Invoke(method);
				return;
			}
			Cursor = Cursors.Default;
		}

		private void UpdateContextMenu()
		{
			try
			{
				toolStripMenuItem_Open.Text = guiStrings.notifyIconStrings.tsmiOpen;
				toolStripMenuItem_Exit.Text = guiStrings.notifyIconStrings.tsmiExit;
			}
			catch (Exception ex)
			{
				Log.Exception("UpdateNotificationIcon", ex);
			}
		}

		/// <summary>
		/// Re-posts itself to the UI thread, then sets the icon image, shows the icon and resets
		/// its tooltip to the main title.
		/// </summary>
		private void UpdateNotificationIcon()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateNotificationIcon));
				return;
			}
			try
			{
				SetNotifyIconImage();
				notifyIcon.Visible = true;
				notifyIcon.Text = Properties.Resources.EVENTS_MAIN_TITLE;
			}
			catch (Exception ex)
			{
				Log.Exception("UpdateNotificationIcon", ex);
			}
		}

		/// <summary>
		/// The enabled icon is used only when prevLMS_pid is non-zero and the application is
		/// enabled; otherwise the disabled icon is used. Both are loaded at 32x32.
		/// </summary>
		private void SetNotifyIconImage()
		{
			Log.Verbose("SetNotifyIconImage");
			try
			{
				if (prevLMS_pid != 0 && dataInfoBL.dataInfoDAL.IsApplicationEnable())
				{
					notifyIcon.Icon = new Icon(Properties.Resources.Notification_icon_enabled, new Size(32, 32));

					//Add user consent Granted and Requested condition
					if (dataInfo._AMTInfo.SOLActivatation == EActive.ACTIVE ||
						dataInfo._AMTInfo.IDERActivatation == EActive.ACTIVE
						|| dataInfo._KVM.KVMsession == EConnectionStatus.CONNECTED
						|| (dataInfo.userConsent.UserConsentState == EUserConsentState.GRANTED && dataInfo._KVM.KVMsession != EConnectionStatus.CONNECTED &&
							dataInfo._AMTInfo.IDERActivatation == EActive.NOT_ACTIVE && dataInfo._AMTInfo.SOLActivatation == EActive.NOT_ACTIVE)
						|| (dataInfo.userConsent.UserConsentState == EUserConsentState.REQUESTED))
					{
						// The stop-sessions menu item is added once and later only renamed, so
						// repeated refreshes do not add duplicates. Nothing here removes it when
						// sessions end.
						if (StopKVMToolStripItem == null)
						{
							StopKVMToolStripItem = contextMenuStrip.Items.Add(guiStrings._AMTTab.btnStopSessions, null, btnKVMStopSession_Click);
						}
						else
						{
							StopKVMToolStripItem.Text = guiStrings._AMTTab.btnStopSessions;
						}
						if (btnStopSessions != null)
						{
							btnStopSessions.Enabled = true;
						}

						// Starts the connected-icon timer only if it is not already running.
						if (timer_KVMConnectedIcon != null && !timer_KVMConnectedIcon.Enabled)
						{
							timer_KVMConnectedIcon.Start();
						}
					}
					Log.Verbose("SetNotifyIconImage enabled");
				}
				else
				{
					notifyIcon.Icon = new Icon(Properties.Resources.Notification_icon_disabled, new Size(32, 32));
					Log.Verbose("SetNotifyIconImage disabled");
				}
			}
			catch (Exception ex)
			{
				Log.Exception("SetNotificationIcon", ex);
			}
		}

		/// <summary>
		/// Asks whether to exit. Dialogs from this form are hidden and their visibility remembered,
		/// and the tray menu is detached, so it cannot be opened while the question is shown.
		/// </summary>
		private void contextMenuStrip_Exit_Click(object sender, EventArgs e)
		{
			bool helpVisible = false;
			if (helpForm != null)
			{
				helpVisible = helpForm.Visible;
				helpForm.Visible = false;
			}
			bool amtvisible = false;
			if (_AMTNetworkInformation != null)
			{
				amtvisible = _AMTNetworkInformation.Visible;
				_AMTNetworkInformation.Visible = false;
			}
			bool hotkeyvisible = false;
			if (_KVMHotkeyModification != null)
			{
				hotkeyvisible = _KVMHotkeyModification.Visible;
				_KVMHotkeyModification.Visible = false;
			}
			Visible = true;
			notifyIcon.ContextMenuStrip.Visible = false;
			ContextMenuStrip contextMenu = notifyIcon.ContextMenuStrip;
			notifyIcon.ContextMenuStrip = null;
			DialogResult result = MessageManager.ShowWarningMessage(this, Properties.Resources.EXIT_MESSAGE, null);
			// Cancel restores the menu and the dialogs' earlier visibility, and refreshes the
			// network window if it comes back visible.
			if (result == DialogResult.Cancel)
			{
				notifyIcon.ContextMenuStrip = contextMenu;
				notifyIcon.ContextMenuStrip.Visible = false;
				if (helpForm != null)
				{
					helpForm.Visible = helpVisible;
				}
				if (_AMTNetworkInformation != null)
				{
					_AMTNetworkInformation.Visible = amtvisible;
					if (_AMTNetworkInformation.Visible)
					{
						_AMTNetworkInformation.RefreshData();
					}
				}
				if (_KVMHotkeyModification != null)
				{
					_KVMHotkeyModification.Visible = hotkeyvisible;
				}
				notifyIcon.ContextMenuStrip.Visible = false;
			}
			else
			{
				if (File.Exists(dataInfo.commonServicesInfo.SystemInfoFilePath))
				{
					File.Delete(dataInfo.commonServicesInfo.SystemInfoFilePath);
				}
				// Any other answer exits. Yes stores "1" for UserAppAutoStart and every other
				// result stores "0".
				RegistryManger.SetRegistryValue("UserAppAutoStart", result == DialogResult.Yes ? "1" : "0"
					, RegistryType.CurrentUser, "Software\\Intel\\PIcon\\Setting");
				// Events are marked reviewed on exit only when the first tab was the last one
				// selected.
				if (MainContainerLastSelectedIndex == 0)
				{
					SetAllEventsReviewed();
				}
				if (timer_KVMConnectedIcon != null && timer_KVMConnectedIcon.Enabled)
				{
					timer_KVMConnectedIcon.Stop();
				}
				// The icon is disposed before the form so it leaves the tray when the application
				// ends.
				notifyIcon.Dispose();
				Dispose(true);
				System.Windows.Forms.Application.Exit();
			}
		}

		private void contextMenuStrip_Open_Click(object sender, EventArgs e)
		{
			OpenGUI(true);
		}
		/// <summary>
		/// Records where the click happened for the delayed menu. A left click, or one without
		/// mouse data, starts the timer so a double click can still cancel it; a right click only
		/// clears the tooltip.
		/// </summary>
		private void notifyIcon_Click(object sender, EventArgs e)
		{
			notifyIconClickLocation = Cursor.Position;
			Log.Verbose("notifyIcon_Click");
			if (!(e is MouseEventArgs) || ((MouseEventArgs)e).Button == System.Windows.Forms.MouseButtons.Left)
			{
				tmrNotifyIconSingleClick.Start();
				Log.Verbose("tmrNotifyIconSingleClick.Start");
			}
			else if (e is MouseEventArgs && ((MouseEventArgs)e).Button == System.Windows.Forms.MouseButtons.Right)
			{
				notifyIconToolTip = notifyIcon.Text;
				notifyIcon.Text = "";
			}
		}

		/// <summary>
		/// Stops the pending single-click timer, so a double click opens the window without also
		/// showing the menu.
		/// </summary>
		private void notifyIcon_DoubleClick(object sender, EventArgs e)
		{
			Log.Verbose("notifyIcon_DoubleClick");
			tmrNotifyIconSingleClick.Stop();
			Log.Verbose("tmrNotifyIconSingleClick.Stop");
			OpenGUI(true);
		}

		/// <summary>
		/// sender carries the failed toast's event type; -1 means no event and is ignored. A first
		/// failure queues a resend entry with its localized text. Each later failure uses up one of
		/// the entry's retries, and when none are left the entry is dropped and not marked again.
		/// </summary>
		private void notifyIcon_BalloonTipFailed(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new ToastNotificationManager.ToastCallback(notifyIcon_BalloonTipFailed), new object[] { sender, e });
				return;
			}
			Log.Verbose("notifyIcon_BalloonTipFailed");
			EEventType balloonEventType = (EEventType)sender;

			if (balloonEventType == (EEventType)(-1))
			{
				Log.Verbose("balloonEventType is -1");
				return;
			}
			// At most one entry is kept for each event type.
			int idx = failedToasts.FindIndex(t => (t._eventData.EventType == balloonEventType));
			if (idx == -1)
			{
				EventData evData = new EventData(balloonEventType, default(DateTime));
				EventDataLocalized evDataLocalized = new EventDataLocalized(evData);
				DataInfoDataAccessLayer.SetEventDataLocalizedStr(ref evDataLocalized, ref dataInfo, ref guiStrings);
				ToastResendData evResendData = new ToastResendData(evData, evDataLocalized.BalloonTipText);
				failedToasts.Add(evResendData);
			}
			else
			{
				ToastResendData resendData = failedToasts[idx];
				resendData._retriesLeft--;
				if (resendData._retriesLeft == 0)
				{
					failedToasts.Remove(resendData);
					return;
				}
			}
			// Marking the type keeps its entry alive through the next resend tick.
			toastsAwaitingResend.Add(balloonEventType);
			if (!timer_ResendToast.Enabled)
			{
				timer_ResendToast.Start();
			}
		}

		private void timer_ResendToast_tick(object sender, EventArgs e)
		{
			Log.Verbose("timer_ResendToast_tick");
			// Entries that did not fail again since the previous resend are dropped, and each
			// tick shows the toasts still queued once more.
			failedToasts.RemoveAll(t => !toastsAwaitingResend.Contains(t._eventData.EventType));
			// After clearing, a toast must fail again and be marked before the next tick, or that
			// tick removes it.
			toastsAwaitingResend.Clear();
			foreach (ToastResendData evToastResendData in failedToasts)
			{
				notificationBalloon.ShowNotification(evToastResendData._eventData, evToastResendData._balloonTipText);
			}
		}

		private void notifyIcon_BalloonTipClosed(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new ToastNotificationManager.ToastCallback(notifyIcon_BalloonTipClosed), new object[] { sender, e });
				return;
			}
			Log.Verbose("notifyIcon_BalloonTipClosed");
			BalloonTipClosed();
		}

		/// <summary>
		/// An int sender marks a toast click carrying the event type. Any other sender means the
		/// classic balloon was clicked, and its type comes from
		/// NotificationBalloon.ShowingEventData. The handler picks the tab for that event, then
		/// shows or opens the window on it.
		/// </summary>
		private void notifyIcon_BalloonTipClicked(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new ToastNotificationManager.ToastCallback(notifyIcon_BalloonTipClicked), new object[] { sender, e });
				return;
			}
			Log.Verbose("notifyIcon_BalloonTipClicked");
			bool isClickEvent = false;
			if (sender.GetType() == typeof(int))
			{
				isClickEvent = true;
			}

			EEventType balloonEventType = isClickEvent ? (EEventType)sender : NotificationBalloon.ShowingEventData.EventType;
			if (balloonEventType == (EEventType)(-1))
			{
				Log.Verbose("balloonEventType is -1");
			}
			// Where toasts are unsupported, a toast click is shown again as a classic balloon with
			// a 10000 ms timeout and becomes the current event.
			if (isClickEvent && !ToastNotificationManager.IsToastSupported())
			{
				EventData balloonEventData = new EventData(balloonEventType, DateTime.Now);
				dataInfo.lastEvent = balloonEventData;
				EventDataLocalized evDataLocalized = new EventDataLocalized(balloonEventData);
				DataInfoDataAccessLayer.SetEventDataLocalizedStr(ref evDataLocalized, ref dataInfo, ref guiStrings);
				notifyIcon.BalloonTipText = evDataLocalized.BalloonTipText;
				notifyIcon.BalloonTipTitle = Properties.Resources.EVENTS_MAIN_TITLE;
				notifyIcon.ShowBalloonTip(10000);
				NotificationBalloon.ShowingEventData = balloonEventData;
			}
			// The combined several-events balloon always leads to the General tab, whatever its
			// event type.
			if(notifyIcon.BalloonTipText == Properties.Resources.IMSS_SEVERAL_EVENTS_BALLOON)
			{
				TabToSelect = tabGeneral;
			}
			else
			{
				switch (balloonEventType)
				{
					case EEventType.WLAN_PREFERENCE_ME:
						{
							TabToSelect = tabCommonSrv;
							break;
						}
					case EEventType.SOL_STARTED:
					case EEventType.SOL_FINISHED:
					case EEventType.IDER_STARTED:
					case EEventType.IDER_FINISHED:
					case EEventType.KVM_SESSION_STARTED:
					case EEventType.KVM_SESSION_FINISHED:
					case EEventType.KVM_SESSION_INITIATE_REQ:
					case EEventType.USER_CONSENT_GRANTED:
					case EEventType.USER_CONSENT_REQUESTED:
						{
							TabToSelect = tabAMT;
							break;
						}
					default:
						{
							TabToSelect = tabGeneral;
							break;
						}
				}
			}
			BalloonTipClosed();

			// While hidden with the first tab last selected, the target tab's index is stored, so
			// the window opens on it.
			if (!Visible && MainContainerLastSelectedIndex == 0 && tabMainContainer.TabPages.IndexOf(TabToSelect) != 0)
			{
				MainContainerLastSelectedIndex = tabMainContainer.TabPages.IndexOf(TabToSelect);

			}
			// If the target tab is missing, the data is reloaded so the tab can appear; if it
			// still does not, General is used.
			if (!tabMainContainer.TabPages.Contains(TabToSelect))
			{
				RefreshData();
				if (!tabMainContainer.TabPages.Contains(TabToSelect))
				{
					TabToSelect = tabGeneral;
				}
			}
			tabMainContainer.SelectedTab = TabToSelect;
			if (Visible)
			{
				Activate();
			}
			else
			{
				OpenGUI(false);
			}
		}

		private void notifyIcon_BalloonTipShown(object sender, EventArgs e)
		{
			try
			{
				NotificationBalloon.BalloonTipShown();
			}
			catch (Exception ex)
			{
				Log.Exception("notifyIcon_BalloonTipShown", ex);
			}
		}

		/// <summary>
		/// WM_HOTKEY is handed to ImssHotKey, and every message, hotkeys included, still goes on to
		/// base.WndProc.
		/// </summary>
		[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case 0x0312: // WM_HOTKEY
					Log.Verbose("WM_HOTKEY received lParam=0x" + m.LParam.ToString("X") + ", wParam=0x" + m.WParam.ToString("X"));
					ImssHotKey.HandleMessage(m.WParam, m.LParam);
					break;
			}
			base.WndProc(ref m);
		}
		public void BalloonTipClosed()
		{
			NotificationBalloon.BalloonTipClosed();
		}
	}
}
