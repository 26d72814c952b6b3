/*
 * Shows a dialog about the wired and wireless network interfaces: a list of connection types on
 * top, and a table of captions and values below it. The constructor fills the list from the
 * ShowWiredInfo and ShowWirelessInfo flags of the shared DataInfo. The Load handler sets every
 * caption from GUIStrings and then calls RefreshData, which adds any missing entries and forces
 * the selection handler to run. The selection handler copies the wired or wireless value strings
 * into the value labels, and the owner-draw handler paints each entry with its icon. The Close
 * button and the Escape key both close the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using PrivacyIconClientGui;
using PrivacyIconClientGui.BL;
using PrivacyIconClientGui.Common;
using PrivacyIconClientGui.Properties;

namespace PrivacyIconClientGui.Forms
{
	/// <summary>
	/// Form that displays information about Me network interfaces
	/// </summary>
	public class AMTNetworkInformation : AMT_Form
	{
		#region Data members

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private AMT_ListBox lstBoxConnectionTypes;
		private AMT_Label lblConnectionTypeHeader;
		private AMT_Label lblConfiguredForWirelessCaption;
		private AMT_Label lblNetworkInfoTitle;
		private AMT_Label lblIPv4ModeCaption;
		private AMT_Label lblMacAddressCaption;
		private AMT_Label lblLinkStatusCaption;
		private AMT_Label lblIPv4AddressCaption;
		private AMT_Label lblConfiguredForWirelessValue;
		private AMT_Label lblIPv4ModeValue;
		private AMT_Label lblMacAddressValue;
		private AMT_TableLayoutPanel tblConnectionData;
		private AMT_Button btnClose;
		private AMT_TableLayoutPanel tblButtons;
		private AMT_Label lblIpv6AddressValue;
		private AMT_Label lblIPv6AddressCaption;
		private AMT_Label lblIPInfoHeader;
		private AMT_TableLayoutPanel tblForm;
		private AMT_TableLayoutPanel tblNetworkInfo;
		private AMT_Label lblIpv4AddressValue;
		private AMT_Label lblLinkStatusValue;

		/// <summary>
		/// Source of the ShowWiredInfo and ShowWirelessInfo flags that decide which list entries
		/// exist. The caller's object is stored here, so later changes to it are seen by
		/// RefreshData.
		/// </summary>
		private readonly DataInfo dataInfo;
		/// <summary>
		/// Source of every displayed string; the per-connection values come from
		/// networkInfoWin.wiredInfo and networkInfoWin.wirelessInfo.
		/// </summary>
		private readonly GUIStrings guiStrings;
		#endregion

		#endregion

		#region Public functions
		/// <summary>
		/// Constructor
		/// </summary>
		public AMTNetworkInformation(ref DataInfo _dataInfo, ref GUIStrings _guiStrings)
			: base()
		{
			// Must come first: it creates the list box and subscribes its SelectedIndexChanged and
			// DrawItem handlers, which the lines below rely on.
			this.InitializeComponent();
			this.Icon = new System.Drawing.Icon(Resources.Notification_icon_enabled, new Size(256, 256));

			// Both references are stored before the list is filled, because setting SelectedIndex
			// to 0 below raises SelectedIndexChanged, which reads guiStrings.
			this.dataInfo = _dataInfo;
			this.guiStrings = _guiStrings;

			//populate connection types list
			if (this.dataInfo.networkInformation.ShowWiredInfo)
			{
				lstBoxConnectionTypes.Items.Add(Resources.COMMON_SERVICES_WIRED_CONNECTION);
			}
			if (this.dataInfo.networkInformation.ShowWirelessInfo)
			{
				lstBoxConnectionTypes.Items.Add(Resources.COMMON_SERVICES_WIRELESS_CNNECTION);
			}
			lstBoxConnectionTypes.AutoSize = true;
			// With both flags false the list stays empty and nothing is selected.
			if (lstBoxConnectionTypes.Items.Count > 0)
			{
				lstBoxConnectionTypes.SelectedIndex = 0;
			}
			lstBoxConnectionTypes.ItemHeight = 30;

			DataInfoBusLogic.SetLayout(this);
		}

		/// <summary>
		/// Event handler for the click event of the close button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Event handler for the selected item changed event of the listbox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lstBoxConnectionTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// RefreshData's Contains checks never add a duplicate of an entry added in the
				// constructor. Any item that is not the wireless entry shows the
				// wired data.
				if (lstBoxConnectionTypes.SelectedItem.ToString() == Resources.COMMON_SERVICES_WIRELESS_CNNECTION)
				{ 
					lblLinkStatusValue.Text = guiStrings.networkInfoWin.wirelessInfo.lblLinkStatusValue;
					lblMacAddressValue.Text = guiStrings.networkInfoWin.wirelessInfo.lblMacAddressValue;
					lblIpv4AddressValue.Text = guiStrings.networkInfoWin.wirelessInfo.lblIpv4AddressValue;
					lblIPv4ModeValue.Text = guiStrings.networkInfoWin.wirelessInfo.lblIPv4ModeValue;
					lblIpv6AddressValue.Text = guiStrings.networkInfoWin.wirelessInfo.lblIpv6Value;
					lblConfiguredForWirelessCaption.Text = guiStrings.networkInfoWin.lblConfiguredForWirelessCaption;
					lblConfiguredForWirelessValue.Text = guiStrings.networkInfoWin.wirelessInfo.lblConfiguredforWirelessValue; ;
				}
				else
				{
					lblLinkStatusValue.Text = guiStrings.networkInfoWin.wiredInfo.lblLinkStatusValue;
					lblMacAddressValue.Text = guiStrings.networkInfoWin.wiredInfo.lblMacAddressValue;
					lblIpv4AddressValue.Text = guiStrings.networkInfoWin.wiredInfo.lblIpv4AddressValue;
					lblIPv4ModeValue.Text = guiStrings.networkInfoWin.wiredInfo.lblIPv4ModeValue;
					lblIpv6AddressValue.Text = guiStrings.networkInfoWin.wiredInfo.lblIpv6Value;
					// Pins the caption's minimum width to its current width before its text is
					// emptied, so the empty row does not shrink.
					lblConfiguredForWirelessCaption.MinimumSize = new Size(lblConfiguredForWirelessCaption.Width, lblConfiguredForWirelessCaption.MinimumSize.Height);
					lblConfiguredForWirelessCaption.Text = "";
					lblConfiguredForWirelessValue.Text = "";

				}
			}
			catch (Exception ex)
			{
				Log.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Form load event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AMTNetworkInformation_Load(object sender, System.EventArgs e)
		{
			// Captions are set here rather than in the constructor. The wireless caption set at
			// the end is cleared again by RefreshData's handler call when the wired entry is
			// selected.
			this.Text = guiStrings.networkInfoWin.WindowTitle;
			this.lblNetworkInfoTitle.Text = guiStrings.networkInfoWin.WindowTitle;
			this.lblConnectionTypeHeader.Text = guiStrings.networkInfoWin.lblConnectionTypeHeader;
			this.lblLinkStatusCaption.Text = guiStrings.networkInfoWin.lblLinkStatusCaption;
			this.lblMacAddressCaption.Text = guiStrings.networkInfoWin.lblMacAddressCaption;
			this.lblIPInfoHeader.Text = guiStrings.networkInfoWin.lblIPInfoHeader;
			this.lblIPv4AddressCaption.Text = guiStrings.networkInfoWin.lblIPv4AddressCaption;
			this.lblIPv4ModeCaption.Text = guiStrings.networkInfoWin.lblIPv4ModeCaption;
			this.lblIPv6AddressCaption.Text = guiStrings.networkInfoWin.lblIPv6AddressCaption;
			this.lblConfiguredForWirelessCaption.Text = guiStrings.networkInfoWin.lblConfiguredForWirelessCaption;
			this.btnClose.Text = guiStrings.networkInfoWin.btnClose;
			this.RefreshData();
		}

		private void lstBoxConnectionTypes_DrawItem(object sender, DrawItemEventArgs e)
		{
			Log.Verbose("m_lstBoxInterfaceType_DrawItem e.Index=" + e.Index.ToString() + " e.State=" + e.State.ToString());
			// The field is replaced by the sender. A sender that is not an AMT_ListBox leaves the
			// field null and skips drawing.
			this.lstBoxConnectionTypes = sender as AMT_ListBox;
			if (this.lstBoxConnectionTypes == null)
			{
				Log.Verbose("m_lstBoxInterfaceType_DrawItem received an illegal parameter. The first parameter should be of type ListBox.");
				return;
			}

			string itemText = this.lstBoxConnectionTypes.Items[e.Index].ToString();
			Color backgroundColor = e.BackColor;
			Color foreColor = e.ForeColor;
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{

				backgroundColor = this.lstBoxConnectionTypes.SelectionBackColor;
				foreColor = this.lstBoxConnectionTypes.SelectionForeColor;
			}
			Bitmap itemIcon;
			// Any item other than the wired entry gets the wireless icon.
			if (itemText == Resources.COMMON_SERVICES_WIRED_CONNECTION)
			{
				itemIcon = Resources.icon_wired;
			}
			else
			{
				itemIcon = Resources.icon_wireless;
			}

			Rectangle imageBounds = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;

			sf.LineAlignment = StringAlignment.Center;


			using (sf)
			{
				// Each value is the distance from the previous stop, so the stops fall at 10, 30,
				// 130 and 220. The two leading tabs in the message therefore start the text at
				// offset 30, to the right of the icon drawn at offset 5.
				float[] tabStops = { 10f, 20f, 100f, 90f };
				sf.SetTabStops(0, tabStops);
				if (this.RightToLeft == RightToLeft.Yes)
				{
					sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				}

				string message = "\t\t" + itemText;
				// The background is filled over the full item bounds before the right-to-left case
				// trims 10 from the text rectangle's width.
				e.Graphics.FillRectangle(new SolidBrush(backgroundColor), imageBounds);
				if (this.RightToLeft == RightToLeft.Yes)
				{
					imageBounds.Width -= 10;
				}
				using (Font font = new Font(e.Font.ToString(), 9))
				{
					using (SolidBrush foreBrush = new SolidBrush(foreColor))
					{
						e.Graphics.DrawString(message,
							font,
							foreBrush,
							(RectangleF)imageBounds,
							sf);
					}
				}
				int imageLocation;
				if (this.RightToLeft == RightToLeft.Yes)
				{
					// Right-to-left puts the icon at the right edge. For example, a width of 300
					// and a height of 30 give 300 - 30 - 5 = 265.
					imageLocation = e.Bounds.Width - e.Bounds.Height - 5;
				}
				else
				{
					imageLocation = e.Bounds.X + 5;
				}

				e.Graphics.DrawImage(itemIcon, imageLocation, e.Bounds.Y + 5);

				e.DrawFocusRectangle();
			}
		}

		/// <summary>
		/// Refresh Information
		/// </summary>
		public void RefreshData()
		{
			Log.Verbose("AMTNetworkInformation: RefreshData");
			// Entries are only added here, never removed, so an entry whose flag later turns false
			// stays in the list.
			if (this.dataInfo.networkInformation.ShowWiredInfo
				&& !this.lstBoxConnectionTypes.Items.Contains(Resources.COMMON_SERVICES_WIRED_CONNECTION))
			{
				lstBoxConnectionTypes.Items.Add(Resources.COMMON_SERVICES_WIRED_CONNECTION);
			}
			if (this.dataInfo.networkInformation.ShowWirelessInfo
				&& !this.lstBoxConnectionTypes.Items.Contains(Resources.COMMON_SERVICES_WIRELESS_CNNECTION))
			{
				this.lstBoxConnectionTypes.Items.Add(Resources.COMMON_SERVICES_WIRELESS_CNNECTION);
			}
			// Selects the first entry only when nothing is selected, so a selection the user made
			// survives a refresh.
			if (this.lstBoxConnectionTypes.SelectedIndex < 0 && this.lstBoxConnectionTypes.Items.Count > 0)
			{
				this.lstBoxConnectionTypes.SelectedIndex = 0;
			}
			// Called directly because the labels must be refilled even when the selection did not
			// change. Setting SelectedIndex to the same value does not raise the event.
			this.lstBoxConnectionTypes_SelectedIndexChanged(this, new System.EventArgs());
		}

		/// <summary>
		/// Let ESC key close the form
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
		{
			try
			{
				// On a match the form is closed, and control then falls through to the base call
				// at the end. Any exception makes the method report the key as unhandled by
				// returning false.
				if (msg.WParam.ToInt32() == Convert.ToInt32(System.Windows.Forms.Keys.Escape))
				{
					this.Close();
				}
				else
				{
					return base.ProcessCmdKey(ref msg, keyData);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only a managed dispose releases the designer container. The base call always runs.
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the layout. tblForm holds tblNetworkInfo above tblButtons, and tblNetworkInfo
		/// stacks the title, the list header, the owner-drawn list and tblConnectionData. In
		/// tblConnectionData, captions sit in column 0 and values in column 1, while the IP header
		/// spans both columns. The texts set here are placeholders that the Load handler and the
		/// selection handler overwrite.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AMTNetworkInformation));
			this.tblForm = new AMT_SW_GUI.AMT_TableLayoutPanel();
			this.tblNetworkInfo = new AMT_SW_GUI.AMT_TableLayoutPanel();
			this.lblNetworkInfoTitle = new AMT_SW_GUI.AMT_Label();
			this.lblConnectionTypeHeader = new AMT_SW_GUI.AMT_Label();
			this.lstBoxConnectionTypes = new AMT_SW_GUI.AMT_ListBox();
			this.tblConnectionData = new AMT_SW_GUI.AMT_TableLayoutPanel();
			this.lblLinkStatusCaption = new AMT_SW_GUI.AMT_Label();
			this.lblLinkStatusValue = new AMT_SW_GUI.AMT_Label();
			this.lblMacAddressCaption = new AMT_SW_GUI.AMT_Label();
			this.lblMacAddressValue = new AMT_SW_GUI.AMT_Label();
			this.lblIPInfoHeader = new AMT_SW_GUI.AMT_Label();
			this.lblIPv4AddressCaption = new AMT_SW_GUI.AMT_Label();
			this.lblIpv4AddressValue = new AMT_SW_GUI.AMT_Label();
			this.lblIPv4ModeCaption = new AMT_SW_GUI.AMT_Label();
			this.lblIPv4ModeValue = new AMT_SW_GUI.AMT_Label();
			this.lblIPv6AddressCaption = new AMT_SW_GUI.AMT_Label();
			this.lblIpv6AddressValue = new AMT_SW_GUI.AMT_Label();
			this.lblConfiguredForWirelessCaption = new AMT_SW_GUI.AMT_Label();
			this.lblConfiguredForWirelessValue = new AMT_SW_GUI.AMT_Label();
			this.tblButtons = new AMT_SW_GUI.AMT_TableLayoutPanel();
			this.btnClose = new AMT_SW_GUI.AMT_Button(Resources.ControlsFont);
			this.tblForm.SuspendLayout();
			this.tblNetworkInfo.SuspendLayout();
			this.tblConnectionData.SuspendLayout();
			this.tblButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tblForm
			// 
			this.tblForm.AutoSize = true;
			this.tblForm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblForm.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblForm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblForm.Controls.Add(this.tblNetworkInfo, 0, 0);
			this.tblForm.Controls.Add(this.tblButtons, 0, 1);
			this.tblForm.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblForm.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblForm.Name = "tblForm";
			// 
			// tblNetworkInfo
			// 
			this.tblNetworkInfo.AutoSize = true;
			this.tblNetworkInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblNetworkInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblNetworkInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblNetworkInfo.Controls.Add(this.lblNetworkInfoTitle, 0, 0);
			this.tblNetworkInfo.Controls.Add(this.lblConnectionTypeHeader, 0, 1);
			this.tblNetworkInfo.Controls.Add(this.lstBoxConnectionTypes, 0, 2);
			this.tblNetworkInfo.Controls.Add(this.tblConnectionData, 0, 3);
			this.tblNetworkInfo.Margin = new System.Windows.Forms.Padding(10);
			this.tblNetworkInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblNetworkInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblNetworkInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblNetworkInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblNetworkInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblNetworkInfo.Name = "tblNetworkInfo";
			// 
			// lblNetworkInfoTitle
			// 
			this.lblNetworkInfoTitle.Font = new System.Drawing.Font(new FontFamily("Arial"), 20F, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel);
			this.lblNetworkInfoTitle.Name = "lblNetworkInfoTitle";
			this.lblNetworkInfoTitle.Text = "lblNetworkInformationTitle";
			// 
			// lblConnectionTypeHeader
			// 
			this.lblConnectionTypeHeader.Margin = new Padding(0, 10, 0, 0);
			this.lblConnectionTypeHeader.Text = "Connection Type:";
			this.lblConnectionTypeHeader.Name = "lblConnectionTypeHeader";
			// 
			// lstBoxConnectionTypes
			// 
			this.lstBoxConnectionTypes.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lstBoxConnectionTypes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.lstBoxConnectionTypes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstBoxConnectionTypes.Font = new System.Drawing.Font("Arial", 14F, GraphicsUnit.Pixel);
			this.lstBoxConnectionTypes.Margin = new Padding(0, 5, 0, 0);
			this.lstBoxConnectionTypes.MinimumSize = new System.Drawing.Size(0, 60);
			this.lstBoxConnectionTypes.Name = "lstBoxConnectionTypes";
			this.lstBoxConnectionTypes.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstBoxConnectionTypes_DrawItem);
			this.lstBoxConnectionTypes.SelectedIndexChanged += new System.EventHandler(this.lstBoxConnectionTypes_SelectedIndexChanged);
			// 
			// tblConnectionData
			// 
			this.tblConnectionData.AutoSize = true;
			this.tblConnectionData.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblConnectionData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblConnectionData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblConnectionData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblConnectionData.Controls.Add(this.lblLinkStatusCaption, 0, 0);
			this.tblConnectionData.Controls.Add(this.lblLinkStatusValue, 1, 0);
			this.tblConnectionData.Controls.Add(this.lblMacAddressCaption, 0, 1);
			this.tblConnectionData.Controls.Add(this.lblMacAddressValue, 1, 1);
			this.tblConnectionData.Controls.Add(this.lblIPInfoHeader, 0, 2);
			this.tblConnectionData.Controls.Add(this.lblIPv4AddressCaption, 0, 3);
			this.tblConnectionData.Controls.Add(this.lblIpv4AddressValue, 1, 3);
			this.tblConnectionData.Controls.Add(this.lblIPv4ModeCaption, 0, 4);
			this.tblConnectionData.Controls.Add(this.lblIPv4ModeValue, 1, 4);
			this.tblConnectionData.Controls.Add(this.lblIPv6AddressCaption, 0, 5);
			this.tblConnectionData.Controls.Add(this.lblIpv6AddressValue, 1, 5);
			this.tblConnectionData.Controls.Add(this.lblConfiguredForWirelessCaption, 0, 6);
			this.tblConnectionData.Controls.Add(this.lblConfiguredForWirelessValue, 1, 6);
			this.tblConnectionData.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.tblConnectionData.MinimumSize = new System.Drawing.Size(0, 220);
			this.tblConnectionData.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblConnectionData.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblConnectionData.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblConnectionData.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblConnectionData.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblConnectionData.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblConnectionData.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblConnectionData.Name = "tblConnectionData";
			// 
			// lblLinkStatusCaption
			// 
			this.lblLinkStatusCaption.Margin = new Padding(0, 5, 0, 0);
			this.lblLinkStatusCaption.MaximumSize = new System.Drawing.Size(200, 0);
			this.lblLinkStatusCaption.Name = "lblLinkStatusCaption";
			this.lblLinkStatusCaption.Text = "Link";
			// 
			// lblLinkStatusValue
			// 
			this.lblLinkStatusValue.Margin = new Padding(5, 5, 0, 0);
			this.lblLinkStatusValue.MaximumSize = new System.Drawing.Size(250, 0);
			this.lblLinkStatusValue.Name = "lblLinkStatusValue";
			this.lblLinkStatusValue.Text = "Link state value";
			// 
			// lblMacAddressCaption
			// 
			this.lblMacAddressCaption.Margin = new Padding(0, 5, 0, 0);
			this.lblMacAddressCaption.MaximumSize = new System.Drawing.Size(200, 0);
			this.lblMacAddressCaption.Name = "lblMacAddressCaption";
			this.lblMacAddressCaption.Text = "MAC address";
			// 
			// lblMacAddressValue
			// 
			this.lblMacAddressValue.Margin = new Padding(5, 5, 0, 0);
			this.lblMacAddressValue.MaximumSize = new System.Drawing.Size(250, 0);
			this.lblMacAddressValue.Name = "lblMacAddressValue";
			this.lblMacAddressValue.Text = "MAC address value";
			// 
			// lblIPInfoHeader
			// 
			this.tblConnectionData.SetColumnSpan(this.lblIPInfoHeader, 2);
			this.lblIPInfoHeader.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel);
			this.lblIPInfoHeader.Margin = new Padding(0, 5, 0, 0);
			this.lblIPInfoHeader.Name = "lblIPInfoHeader";
			this.lblIPInfoHeader.Text = "IP Info";
			// 
			// lblIPv4AddressCaption
			// 
			this.lblIPv4AddressCaption.Margin = new Padding(0, 5, 0, 0);
			this.lblIPv4AddressCaption.MaximumSize = new System.Drawing.Size(200, 0);
			this.lblIPv4AddressCaption.Name = "lblIPv4AddressCaption";
			this.lblIPv4AddressCaption.Text = "IPv4 address caption";
			// 
			// lblIpv4AddressValue
			// 
			this.lblIpv4AddressValue.Margin = new Padding(5, 5, 0, 0);
			this.lblIpv4AddressValue.MaximumSize = new System.Drawing.Size(250, 0);
			this.lblIpv4AddressValue.Name = "lblIpv4AddressValue";
			this.lblIpv4AddressValue.Text = "IPv4 address value";
			// 
			// lblIPv4ModeCaption
			// 
			this.lblIPv4ModeCaption.Margin = new Padding(0, 5, 0, 0);
			this.lblIPv4ModeCaption.MaximumSize = new System.Drawing.Size(200, 0);
			this.lblIPv4ModeCaption.Name = "lblIPv4ModeCaption";
			this.lblIPv4ModeCaption.Text = "IPv4 mode";
			// 
			// lblIPv4ModeValue
			// 
			this.lblIPv4ModeValue.Margin = new Padding(5, 5, 0, 0);
			this.lblIPv4ModeValue.MaximumSize = new System.Drawing.Size(250, 0);
			this.lblIPv4ModeValue.Name = "lblIPv4ModeValue";
			this.lblIPv4ModeValue.Text = "IPv4 mode value";
			// 
			// lblIPv6AddressCaption
			// 
			this.lblIPv6AddressCaption.Margin = new Padding(0, 5, 0, 0);
			this.lblIPv6AddressCaption.MaximumSize = new System.Drawing.Size(200, 0);
			this.lblIPv6AddressCaption.Name = "lblIPv6AddressCaption";
			this.lblIPv6AddressCaption.Text = "IPv6 address caption";
			// 
			// lblIpv6AddressValue
			// 
			this.lblIpv6AddressValue.Margin = new Padding(5, 5, 0, 0);
			this.lblIpv6AddressValue.MaximumSize = new System.Drawing.Size(250, 0);
			this.lblIpv6AddressValue.MinimumSize = new System.Drawing.Size(250, 0);
			this.lblIpv6AddressValue.Name = "lblIpv6AddressValue";
			this.lblIpv6AddressValue.Text = "IPv6 address value";
			// 
			// lblConfiguredForWirelessCaption
			// 
			this.lblConfiguredForWirelessCaption.Margin = new Padding(0, 5, 0, 0);
			this.lblConfiguredForWirelessCaption.MaximumSize = new System.Drawing.Size(200, 0);
			this.lblConfiguredForWirelessCaption.Name = "lblConfiguredForWirelessCaption";
			this.lblConfiguredForWirelessCaption.Text = "configured for wireless";
			// 
			// lblConfiguredForWirelessValue
			// 
			this.lblConfiguredForWirelessValue.Margin = new Padding(5, 5, 0, 0);
			this.lblConfiguredForWirelessValue.MaximumSize = new System.Drawing.Size(250, 0);
			this.lblConfiguredForWirelessValue.Name = "lblConfiguredForWirelessValue";
			this.lblConfiguredForWirelessValue.Text = "configured status";
			// 
			// tblButtons
			// 
			this.tblButtons.AutoSize = true;
			this.tblButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblButtons.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblButtons.Controls.Add(this.btnClose, 1, 0);
			this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblButtons.Name = "tblButtons";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnClose.Margin = new Padding(20);
			this.btnClose.Name = "btnClose";
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// AMTNetworkInformation  
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.tblForm);
			this.Font = new System.Drawing.Font("Arial", 14F, GraphicsUnit.Pixel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AMTNetworkInformation";
			this.ShowInTaskbar = false;
			this.Size = new System.Drawing.Size(450, 500);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Intel® Management Engine Netwotk Information";
			this.Load += new System.EventHandler(this.AMTNetworkInformation_Load);
			this.tblForm.ResumeLayout(false);
			this.tblForm.PerformLayout();
			this.tblNetworkInfo.ResumeLayout(false);
			this.tblNetworkInfo.PerformLayout();
			this.tblConnectionData.ResumeLayout(false);
			this.tblConnectionData.PerformLayout();
			this.tblButtons.ResumeLayout(false);
			this.tblButtons.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	}
}
