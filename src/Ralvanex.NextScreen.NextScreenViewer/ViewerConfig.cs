/*
 * NsViewerConfig.cs
 * NsViewer用の設定ツール
 */

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace Ralvanex.NextScreen.NextScreenViewer
{
	public class ViewerConfig : System.Windows.Forms.Form
	{
		/// <summary>
		/// File name of the viewer executable, looked up in this tool's own startup folder during
		/// Load so that its file version can be shown on the basic tab.
		/// </summary>
		private const string ViewerExeName = "NsViewer.exe";

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Panel docked to the bottom of the form that holds the OK and Cancel buttons, leaving the
		/// rest of the client area to the tab control.
		/// </summary>
		private System.Windows.Forms.Panel panel_Button;
		private System.Windows.Forms.Button button_OK;
		private System.Windows.Forms.Button button_Cancel;

		/// <summary>
		/// Builds every control first, then sets the caption from the application's product name;
		/// that same caption is used as the title of every message box this form shows.
		/// </summary>
		public ViewerConfig()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			caption = Application.ProductName + "の設定";
			this.Text = caption;
		}

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Runs this form as the main window, so closing it, whether by OK, Cancel or a failed
			// license check, ends the message loop and the program.
			Application.Run(new ViewerConfig());
		}

		/// <summary>
		/// クリーンアップ処理を行います。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer-owned components such as the tooltips are released only on an explicit
			// dispose, not when the finalizer runs.
			if (disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewerConfig));
			this.panel_Button = new System.Windows.Forms.Panel();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.button_OK = new System.Windows.Forms.Button();
			this.tabControl_Config = new System.Windows.Forms.TabControl();
			this.tabPage_Basic = new System.Windows.Forms.TabPage();
			this.checkBox_TopMost = new System.Windows.Forms.CheckBox();
			this.checkBox_CorrectWindowPosition = new System.Windows.Forms.CheckBox();
			this.checkBox_NotActivate = new System.Windows.Forms.CheckBox();
			this.checkBox_NotUseCoverScreen = new System.Windows.Forms.CheckBox();
			this.checkBox_AlwaysUpdateWhenStatup = new System.Windows.Forms.CheckBox();
			this.checkBox_UseOldDrawOnTelop = new System.Windows.Forms.CheckBox();
			this.label_ViewerVersion = new System.Windows.Forms.Label();
			this.label_VerLabel = new System.Windows.Forms.Label();
			this.linkLabel_LisenceKey = new System.Windows.Forms.LinkLabel();
			this.label_UploadComment = new System.Windows.Forms.Label();
			this.groupBox_DeleteConfig = new System.Windows.Forms.GroupBox();
			this.button_DeleteConfig = new System.Windows.Forms.Button();
			this.checkBox_DeleteChannel = new System.Windows.Forms.CheckBox();
			this.checkBox_DeleteConfig = new System.Windows.Forms.CheckBox();
			this.pictureBox_SelectUploadFolder = new System.Windows.Forms.PictureBox();
			this.textBox_UploadFolder = new System.Windows.Forms.TextBox();
			this.label_UploadFolder = new System.Windows.Forms.Label();
			this.pictureBox_SelectFolder = new System.Windows.Forms.PictureBox();
			this.label_DataFolder = new System.Windows.Forms.Label();
			this.textBox_DataFolder = new System.Windows.Forms.TextBox();
			this.tabPage_Upload = new System.Windows.Forms.TabPage();
			this.groupBox_Upload = new System.Windows.Forms.GroupBox();
			this.button_ConnectTest = new System.Windows.Forms.Button();
			this.textBox_UploadUserName = new System.Windows.Forms.TextBox();
			this.textBox_UploadPassword = new System.Windows.Forms.TextBox();
			this.textBox_UploadShareName = new System.Windows.Forms.TextBox();
			this.label_UploadPassword = new System.Windows.Forms.Label();
			this.label_UploadUser = new System.Windows.Forms.Label();
			this.label_UploadShareName = new System.Windows.Forms.Label();
			this.textBox_UploadAddress = new System.Windows.Forms.TextBox();
			this.label_UploadAddress = new System.Windows.Forms.Label();
			this.label_UploadSelectChannel = new System.Windows.Forms.Label();
			this.comboBox_UploadSelect = new System.Windows.Forms.ComboBox();
			this.checkBox_AllInOne = new System.Windows.Forms.CheckBox();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.toolTip_SelectFolder = new System.Windows.Forms.ToolTip(this.components);
			this.toolTip_SelectUploadFolder = new System.Windows.Forms.ToolTip(this.components);
			this.checkBox_UseNewMultiScreen = new System.Windows.Forms.CheckBox();
			this.checkBox_OpenGLEnabledOnMulti = new System.Windows.Forms.CheckBox();
			this.checkBox_OpenGLEnabledOnTelop = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel_Button.SuspendLayout();
			this.tabControl_Config.SuspendLayout();
			this.tabPage_Basic.SuspendLayout();
			this.groupBox_DeleteConfig.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_SelectUploadFolder)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_SelectFolder)).BeginInit();
			this.tabPage_Upload.SuspendLayout();
			this.groupBox_Upload.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel_Button
			// 
			this.panel_Button.Controls.Add(this.button_Cancel);
			this.panel_Button.Controls.Add(this.button_OK);
			this.panel_Button.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel_Button.Location = new System.Drawing.Point(0, 331);
			this.panel_Button.Name = "panel_Button";
			this.panel_Button.Size = new System.Drawing.Size(472, 48);
			this.panel_Button.TabIndex = 1;
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Cancel.Location = new System.Drawing.Point(384, 16);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(75, 23);
			this.button_Cancel.TabIndex = 12;
			this.button_Cancel.Text = "キャンセル";
			this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
			// 
			// button_OK
			// 
			this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_OK.Location = new System.Drawing.Point(296, 16);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(75, 23);
			this.button_OK.TabIndex = 11;
			this.button_OK.Text = "OK";
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			// 
			// tabControl_Config
			// 
			this.tabControl_Config.Controls.Add(this.tabPage_Basic);
			this.tabControl_Config.Controls.Add(this.tabPage_Upload);
			this.tabControl_Config.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl_Config.Location = new System.Drawing.Point(0, 0);
			this.tabControl_Config.Name = "tabControl_Config";
			this.tabControl_Config.SelectedIndex = 0;
			this.tabControl_Config.Size = new System.Drawing.Size(472, 331);
			this.tabControl_Config.TabIndex = 0;
			// 
			// tabPage_Basic
			// 
			this.tabPage_Basic.Controls.Add(this.label1);
			this.tabPage_Basic.Controls.Add(this.checkBox_OpenGLEnabledOnTelop);
			this.tabPage_Basic.Controls.Add(this.checkBox_OpenGLEnabledOnMulti);
			this.tabPage_Basic.Controls.Add(this.checkBox_UseNewMultiScreen);
			this.tabPage_Basic.Controls.Add(this.checkBox_TopMost);
			this.tabPage_Basic.Controls.Add(this.checkBox_CorrectWindowPosition);
			this.tabPage_Basic.Controls.Add(this.checkBox_NotActivate);
			this.tabPage_Basic.Controls.Add(this.checkBox_NotUseCoverScreen);
			this.tabPage_Basic.Controls.Add(this.checkBox_AlwaysUpdateWhenStatup);
			this.tabPage_Basic.Controls.Add(this.checkBox_UseOldDrawOnTelop);
			this.tabPage_Basic.Controls.Add(this.label_ViewerVersion);
			this.tabPage_Basic.Controls.Add(this.label_VerLabel);
			this.tabPage_Basic.Controls.Add(this.linkLabel_LisenceKey);
			this.tabPage_Basic.Controls.Add(this.label_UploadComment);
			this.tabPage_Basic.Controls.Add(this.groupBox_DeleteConfig);
			this.tabPage_Basic.Controls.Add(this.pictureBox_SelectUploadFolder);
			this.tabPage_Basic.Controls.Add(this.textBox_UploadFolder);
			this.tabPage_Basic.Controls.Add(this.label_UploadFolder);
			this.tabPage_Basic.Controls.Add(this.pictureBox_SelectFolder);
			this.tabPage_Basic.Controls.Add(this.label_DataFolder);
			this.tabPage_Basic.Controls.Add(this.textBox_DataFolder);
			this.tabPage_Basic.Location = new System.Drawing.Point(4, 22);
			this.tabPage_Basic.Name = "tabPage_Basic";
			this.tabPage_Basic.Size = new System.Drawing.Size(464, 305);
			this.tabPage_Basic.TabIndex = 0;
			this.tabPage_Basic.Text = "基本設定";
			// 
			// checkBox_TopMost
			// 
			this.checkBox_TopMost.AutoSize = true;
			this.checkBox_TopMost.Location = new System.Drawing.Point(15, 125);
			this.checkBox_TopMost.Name = "checkBox_TopMost";
			this.checkBox_TopMost.Size = new System.Drawing.Size(112, 16);
			this.checkBox_TopMost.TabIndex = 4;
			this.checkBox_TopMost.Text = "最前面表示にする";
			this.checkBox_TopMost.UseVisualStyleBackColor = true;
			// 
			// checkBox_CorrectWindowPosition
			// 
			this.checkBox_CorrectWindowPosition.AutoSize = true;
			this.checkBox_CorrectWindowPosition.Location = new System.Drawing.Point(227, 116);
			this.checkBox_CorrectWindowPosition.Name = "checkBox_CorrectWindowPosition";
			this.checkBox_CorrectWindowPosition.Size = new System.Drawing.Size(229, 16);
			this.checkBox_CorrectWindowPosition.TabIndex = 7;
			this.checkBox_CorrectWindowPosition.Text = "スクリーンが移動した場合に元の位置に戻す";
			this.checkBox_CorrectWindowPosition.UseVisualStyleBackColor = true;
			this.checkBox_CorrectWindowPosition.Visible = false;
			// 
			// checkBox_NotActivate
			// 
			this.checkBox_NotActivate.AutoSize = true;
			this.checkBox_NotActivate.Location = new System.Drawing.Point(15, 169);
			this.checkBox_NotActivate.Name = "checkBox_NotActivate";
			this.checkBox_NotActivate.Size = new System.Drawing.Size(202, 16);
			this.checkBox_NotActivate.TabIndex = 6;
			this.checkBox_NotActivate.Text = "自動的にアクティブにならないようにする";
			this.checkBox_NotActivate.UseVisualStyleBackColor = true;
			// 
			// checkBox_NotUseCoverScreen
			// 
			this.checkBox_NotUseCoverScreen.AutoSize = true;
			this.checkBox_NotUseCoverScreen.Location = new System.Drawing.Point(15, 147);
			this.checkBox_NotUseCoverScreen.Name = "checkBox_NotUseCoverScreen";
			this.checkBox_NotUseCoverScreen.Size = new System.Drawing.Size(147, 16);
			this.checkBox_NotUseCoverScreen.TabIndex = 5;
			this.checkBox_NotUseCoverScreen.Text = "カバースクリーンを使わない";
			this.checkBox_NotUseCoverScreen.UseVisualStyleBackColor = true;
			// 
			// checkBox_AlwaysUpdateWhenStatup
			// 
			this.checkBox_AlwaysUpdateWhenStatup.AutoSize = true;
			this.checkBox_AlwaysUpdateWhenStatup.Location = new System.Drawing.Point(104, 94);
			this.checkBox_AlwaysUpdateWhenStatup.Name = "checkBox_AlwaysUpdateWhenStatup";
			this.checkBox_AlwaysUpdateWhenStatup.Size = new System.Drawing.Size(166, 16);
			this.checkBox_AlwaysUpdateWhenStatup.TabIndex = 3;
			this.checkBox_AlwaysUpdateWhenStatup.Text = "起動時に常に更新処理を行う";
			this.checkBox_AlwaysUpdateWhenStatup.UseVisualStyleBackColor = true;
			// 
			// checkBox_UseOldDrawOnTelop
			// 
			this.checkBox_UseOldDrawOnTelop.AutoSize = true;
			this.checkBox_UseOldDrawOnTelop.Location = new System.Drawing.Point(227, 135);
			this.checkBox_UseOldDrawOnTelop.Name = "checkBox_UseOldDrawOnTelop";
			this.checkBox_UseOldDrawOnTelop.Size = new System.Drawing.Size(186, 16);
			this.checkBox_UseOldDrawOnTelop.TabIndex = 8;
			this.checkBox_UseOldDrawOnTelop.Text = "テロップの描画を古い方式で行なう";
			this.checkBox_UseOldDrawOnTelop.UseVisualStyleBackColor = true;
			this.checkBox_UseOldDrawOnTelop.Visible = false;
			// 
			// label_ViewerVersion
			// 
			this.label_ViewerVersion.AutoSize = true;
			this.label_ViewerVersion.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label_ViewerVersion.Location = new System.Drawing.Point(211, 283);
			this.label_ViewerVersion.Name = "label_ViewerVersion";
			this.label_ViewerVersion.Size = new System.Drawing.Size(25, 12);
			this.label_ViewerVersion.TabIndex = 14;
			this.label_ViewerVersion.Text = "Ver.";
			// 
			// label_VerLabel
			// 
			this.label_VerLabel.AutoSize = true;
			this.label_VerLabel.Location = new System.Drawing.Point(8, 283);
			this.label_VerLabel.Name = "label_VerLabel";
			this.label_VerLabel.Size = new System.Drawing.Size(197, 12);
			this.label_VerLabel.TabIndex = 13;
			this.label_VerLabel.Text = "インストールされているViewerのバージョン";
			// 
			// linkLabel_LisenceKey
			// 
			this.linkLabel_LisenceKey.AutoSize = true;
			this.linkLabel_LisenceKey.Location = new System.Drawing.Point(343, 283);
			this.linkLabel_LisenceKey.Name = "linkLabel_LisenceKey";
			this.linkLabel_LisenceKey.Size = new System.Drawing.Size(112, 12);
			this.linkLabel_LisenceKey.TabIndex = 10;
			this.linkLabel_LisenceKey.TabStop = true;
			this.linkLabel_LisenceKey.Text = "ライセンスキーの入力....";
			this.linkLabel_LisenceKey.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LisenceKey_LinkClicked);
			// 
			// label_UploadComment
			// 
			this.label_UploadComment.Location = new System.Drawing.Point(104, 75);
			this.label_UploadComment.Name = "label_UploadComment";
			this.label_UploadComment.Size = new System.Drawing.Size(336, 16);
			this.label_UploadComment.TabIndex = 11;
			this.label_UploadComment.Text = "※ピア・トゥ・ピア環境で使用する場合は、共有設定を行ってください。";
			// 
			// groupBox_DeleteConfig
			// 
			this.groupBox_DeleteConfig.Controls.Add(this.button_DeleteConfig);
			this.groupBox_DeleteConfig.Controls.Add(this.checkBox_DeleteChannel);
			this.groupBox_DeleteConfig.Controls.Add(this.checkBox_DeleteConfig);
			this.groupBox_DeleteConfig.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox_DeleteConfig.Location = new System.Drawing.Point(329, 160);
			this.groupBox_DeleteConfig.Name = "groupBox_DeleteConfig";
			this.groupBox_DeleteConfig.Size = new System.Drawing.Size(127, 104);
			this.groupBox_DeleteConfig.TabIndex = 9;
			this.groupBox_DeleteConfig.TabStop = false;
			this.groupBox_DeleteConfig.Text = "メンテナンス";
			// 
			// button_DeleteConfig
			// 
			this.button_DeleteConfig.Enabled = false;
			this.button_DeleteConfig.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_DeleteConfig.Location = new System.Drawing.Point(16, 72);
			this.button_DeleteConfig.Name = "button_DeleteConfig";
			this.button_DeleteConfig.Size = new System.Drawing.Size(75, 23);
			this.button_DeleteConfig.TabIndex = 2;
			this.button_DeleteConfig.Text = "クリア";
			this.button_DeleteConfig.Click += new System.EventHandler(this.button_DeleteConfig_Click);
			// 
			// checkBox_DeleteChannel
			// 
			this.checkBox_DeleteChannel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_DeleteChannel.Location = new System.Drawing.Point(16, 42);
			this.checkBox_DeleteChannel.Name = "checkBox_DeleteChannel";
			this.checkBox_DeleteChannel.Size = new System.Drawing.Size(104, 24);
			this.checkBox_DeleteChannel.TabIndex = 1;
			this.checkBox_DeleteChannel.Text = "スケジュール情報";
			this.checkBox_DeleteChannel.CheckedChanged += new System.EventHandler(this.checkBox_DeleteChannel_CheckedChanged);
			// 
			// checkBox_DeleteConfig
			// 
			this.checkBox_DeleteConfig.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_DeleteConfig.Location = new System.Drawing.Point(16, 16);
			this.checkBox_DeleteConfig.Name = "checkBox_DeleteConfig";
			this.checkBox_DeleteConfig.Size = new System.Drawing.Size(104, 24);
			this.checkBox_DeleteConfig.TabIndex = 0;
			this.checkBox_DeleteConfig.Text = "Viewer情報";
			this.checkBox_DeleteConfig.CheckedChanged += new System.EventHandler(this.checkBox_DeleteConfig_CheckedChanged);
			// 
			// pictureBox_SelectUploadFolder
			// 
			this.pictureBox_SelectUploadFolder.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox_SelectUploadFolder.Image = Properties.Resources.folder;
			this.pictureBox_SelectUploadFolder.Location = new System.Drawing.Point(424, 51);
			this.pictureBox_SelectUploadFolder.Name = "pictureBox_SelectUploadFolder";
			this.pictureBox_SelectUploadFolder.Size = new System.Drawing.Size(16, 16);
			this.pictureBox_SelectUploadFolder.TabIndex = 9;
			this.pictureBox_SelectUploadFolder.TabStop = false;
			this.pictureBox_SelectUploadFolder.Click += new System.EventHandler(this.pictureBox_SelectUploadFolder_Click);
			// 
			// textBox_UploadFolder
			// 
			this.textBox_UploadFolder.Location = new System.Drawing.Point(104, 51);
			this.textBox_UploadFolder.Name = "textBox_UploadFolder";
			this.textBox_UploadFolder.Size = new System.Drawing.Size(312, 19);
			this.textBox_UploadFolder.TabIndex = 2;
			// 
			// label_UploadFolder
			// 
			this.label_UploadFolder.Location = new System.Drawing.Point(8, 51);
			this.label_UploadFolder.Name = "label_UploadFolder";
			this.label_UploadFolder.Size = new System.Drawing.Size(96, 16);
			this.label_UploadFolder.TabIndex = 7;
			this.label_UploadFolder.Text = "アップロードフォルダ";
			this.label_UploadFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBox_SelectFolder
			// 
			this.pictureBox_SelectFolder.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox_SelectFolder.Image = Properties.Resources.folder;
			this.pictureBox_SelectFolder.Location = new System.Drawing.Point(424, 11);
			this.pictureBox_SelectFolder.Name = "pictureBox_SelectFolder";
			this.pictureBox_SelectFolder.Size = new System.Drawing.Size(16, 16);
			this.pictureBox_SelectFolder.TabIndex = 6;
			this.pictureBox_SelectFolder.TabStop = false;
			this.pictureBox_SelectFolder.Click += new System.EventHandler(this.pictureBox_SelectFolder_Click);
			// 
			// label_DataFolder
			// 
			this.label_DataFolder.Location = new System.Drawing.Point(8, 11);
			this.label_DataFolder.Name = "label_DataFolder";
			this.label_DataFolder.Size = new System.Drawing.Size(72, 16);
			this.label_DataFolder.TabIndex = 1;
			this.label_DataFolder.Text = "データフォルダ";
			this.label_DataFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBox_DataFolder
			// 
			this.textBox_DataFolder.Location = new System.Drawing.Point(104, 11);
			this.textBox_DataFolder.Name = "textBox_DataFolder";
			this.textBox_DataFolder.Size = new System.Drawing.Size(312, 19);
			this.textBox_DataFolder.TabIndex = 1;
			// 
			// tabPage_Upload
			// 
			this.tabPage_Upload.Controls.Add(this.groupBox_Upload);
			this.tabPage_Upload.Controls.Add(this.checkBox_AllInOne);
			this.tabPage_Upload.Location = new System.Drawing.Point(4, 22);
			this.tabPage_Upload.Name = "tabPage_Upload";
			this.tabPage_Upload.Size = new System.Drawing.Size(464, 305);
			this.tabPage_Upload.TabIndex = 1;
			this.tabPage_Upload.Text = "接続先設定";
			// 
			// groupBox_Upload
			// 
			this.groupBox_Upload.Controls.Add(this.button_ConnectTest);
			this.groupBox_Upload.Controls.Add(this.textBox_UploadUserName);
			this.groupBox_Upload.Controls.Add(this.textBox_UploadPassword);
			this.groupBox_Upload.Controls.Add(this.textBox_UploadShareName);
			this.groupBox_Upload.Controls.Add(this.label_UploadPassword);
			this.groupBox_Upload.Controls.Add(this.label_UploadUser);
			this.groupBox_Upload.Controls.Add(this.label_UploadShareName);
			this.groupBox_Upload.Controls.Add(this.textBox_UploadAddress);
			this.groupBox_Upload.Controls.Add(this.label_UploadAddress);
			this.groupBox_Upload.Controls.Add(this.label_UploadSelectChannel);
			this.groupBox_Upload.Controls.Add(this.comboBox_UploadSelect);
			this.groupBox_Upload.Enabled = false;
			this.groupBox_Upload.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox_Upload.Location = new System.Drawing.Point(16, 48);
			this.groupBox_Upload.Name = "groupBox_Upload";
			this.groupBox_Upload.Size = new System.Drawing.Size(432, 224);
			this.groupBox_Upload.TabIndex = 2;
			this.groupBox_Upload.TabStop = false;
			this.groupBox_Upload.Text = "接続先";
			// 
			// button_ConnectTest
			// 
			this.button_ConnectTest.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_ConnectTest.Location = new System.Drawing.Point(344, 192);
			this.button_ConnectTest.Name = "button_ConnectTest";
			this.button_ConnectTest.Size = new System.Drawing.Size(75, 23);
			this.button_ConnectTest.TabIndex = 10;
			this.button_ConnectTest.Text = "接続テスト";
			// 
			// textBox_UploadUserName
			// 
			this.textBox_UploadUserName.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBox_UploadUserName.Location = new System.Drawing.Point(160, 117);
			this.textBox_UploadUserName.Name = "textBox_UploadUserName";
			this.textBox_UploadUserName.Size = new System.Drawing.Size(192, 19);
			this.textBox_UploadUserName.TabIndex = 8;
			// 
			// textBox_UploadPassword
			// 
			this.textBox_UploadPassword.Location = new System.Drawing.Point(160, 149);
			this.textBox_UploadPassword.Name = "textBox_UploadPassword";
			this.textBox_UploadPassword.PasswordChar = '*';
			this.textBox_UploadPassword.Size = new System.Drawing.Size(192, 19);
			this.textBox_UploadPassword.TabIndex = 9;
			// 
			// textBox_UploadShareName
			// 
			this.textBox_UploadShareName.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.textBox_UploadShareName.Location = new System.Drawing.Point(160, 85);
			this.textBox_UploadShareName.Name = "textBox_UploadShareName";
			this.textBox_UploadShareName.Size = new System.Drawing.Size(192, 19);
			this.textBox_UploadShareName.TabIndex = 7;
			// 
			// label_UploadPassword
			// 
			this.label_UploadPassword.Location = new System.Drawing.Point(32, 152);
			this.label_UploadPassword.Name = "label_UploadPassword";
			this.label_UploadPassword.Size = new System.Drawing.Size(64, 16);
			this.label_UploadPassword.TabIndex = 6;
			this.label_UploadPassword.Text = "パスワード";
			// 
			// label_UploadUser
			// 
			this.label_UploadUser.Location = new System.Drawing.Point(32, 120);
			this.label_UploadUser.Name = "label_UploadUser";
			this.label_UploadUser.Size = new System.Drawing.Size(72, 16);
			this.label_UploadUser.TabIndex = 5;
			this.label_UploadUser.Text = "ユーザー名";
			// 
			// label_UploadShareName
			// 
			this.label_UploadShareName.Location = new System.Drawing.Point(32, 88);
			this.label_UploadShareName.Name = "label_UploadShareName";
			this.label_UploadShareName.Size = new System.Drawing.Size(56, 16);
			this.label_UploadShareName.TabIndex = 4;
			this.label_UploadShareName.Text = "共有名";
			// 
			// textBox_UploadAddress
			// 
			this.textBox_UploadAddress.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.textBox_UploadAddress.Location = new System.Drawing.Point(160, 53);
			this.textBox_UploadAddress.Name = "textBox_UploadAddress";
			this.textBox_UploadAddress.Size = new System.Drawing.Size(192, 19);
			this.textBox_UploadAddress.TabIndex = 6;
			// 
			// label_UploadAddress
			// 
			this.label_UploadAddress.Location = new System.Drawing.Point(32, 56);
			this.label_UploadAddress.Name = "label_UploadAddress";
			this.label_UploadAddress.Size = new System.Drawing.Size(128, 16);
			this.label_UploadAddress.TabIndex = 2;
			this.label_UploadAddress.Text = "アドレス（コンピュータ名）";
			// 
			// label_UploadSelectChannel
			// 
			this.label_UploadSelectChannel.Location = new System.Drawing.Point(16, 24);
			this.label_UploadSelectChannel.Name = "label_UploadSelectChannel";
			this.label_UploadSelectChannel.Size = new System.Drawing.Size(112, 16);
			this.label_UploadSelectChannel.TabIndex = 1;
			this.label_UploadSelectChannel.Text = "接続先の選択";
			// 
			// comboBox_UploadSelect
			// 
			this.comboBox_UploadSelect.Location = new System.Drawing.Point(128, 19);
			this.comboBox_UploadSelect.Name = "comboBox_UploadSelect";
			this.comboBox_UploadSelect.Size = new System.Drawing.Size(184, 20);
			this.comboBox_UploadSelect.TabIndex = 5;
			// 
			// checkBox_AllInOne
			// 
			this.checkBox_AllInOne.Checked = true;
			this.checkBox_AllInOne.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_AllInOne.Enabled = false;
			this.checkBox_AllInOne.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_AllInOne.Location = new System.Drawing.Point(8, 16);
			this.checkBox_AllInOne.Name = "checkBox_AllInOne";
			this.checkBox_AllInOne.Size = new System.Drawing.Size(104, 24);
			this.checkBox_AllInOne.TabIndex = 1;
			this.checkBox_AllInOne.Text = "オールインワン";
			this.checkBox_AllInOne.CheckedChanged += new System.EventHandler(this.checkBox_AllInOne_CheckedChanged);
			// 
			// folderBrowserDialog1
			// 
			this.folderBrowserDialog1.Description = "データフォルダを選択してください。";
			// 
			// checkBox_UseNewMultiScreen
			// 
			this.checkBox_UseNewMultiScreen.AutoSize = true;
			this.checkBox_UseNewMultiScreen.Location = new System.Drawing.Point(15, 191);
			this.checkBox_UseNewMultiScreen.Name = "checkBox_UseNewMultiScreen";
			this.checkBox_UseNewMultiScreen.Size = new System.Drawing.Size(246, 16);
			this.checkBox_UseNewMultiScreen.TabIndex = 15;
			this.checkBox_UseNewMultiScreen.Text = "新しい方式のマルチメディアスクリーンを使用する";
			this.checkBox_UseNewMultiScreen.UseVisualStyleBackColor = true;
			this.checkBox_UseNewMultiScreen.CheckedChanged += new System.EventHandler(this.checkBox_UseNewMultiScreen_CheckedChanged);
			// 
			// checkBox_OpenGLEnabledOnMulti
			// 
			this.checkBox_OpenGLEnabledOnMulti.AutoSize = true;
			this.checkBox_OpenGLEnabledOnMulti.Location = new System.Drawing.Point(29, 213);
			this.checkBox_OpenGLEnabledOnMulti.Name = "checkBox_OpenGLEnabledOnMulti";
			this.checkBox_OpenGLEnabledOnMulti.Size = new System.Drawing.Size(240, 16);
			this.checkBox_OpenGLEnabledOnMulti.TabIndex = 16;
			this.checkBox_OpenGLEnabledOnMulti.Text = "マルチメディアスクリーンでOpenGLを有効にする";
			this.checkBox_OpenGLEnabledOnMulti.UseVisualStyleBackColor = true;
			// 
			// checkBox_OpenGLEnabledOnTelop
			// 
			this.checkBox_OpenGLEnabledOnTelop.AutoSize = true;
			this.checkBox_OpenGLEnabledOnTelop.Location = new System.Drawing.Point(15, 236);
			this.checkBox_OpenGLEnabledOnTelop.Name = "checkBox_OpenGLEnabledOnTelop";
			this.checkBox_OpenGLEnabledOnTelop.Size = new System.Drawing.Size(212, 16);
			this.checkBox_OpenGLEnabledOnTelop.TabIndex = 17;
			this.checkBox_OpenGLEnabledOnTelop.Text = "テロップスクリーンでOpenGLを有効にする";
			this.checkBox_OpenGLEnabledOnTelop.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(29, 251);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(155, 12);
			this.label1.TabIndex = 18;
			this.label1.Text = "※背景の透過が無効になります";
			// 
			// ViewerConfig
			// 
			this.AcceptButton = this.button_OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.button_Cancel;
			this.ClientSize = new System.Drawing.Size(472, 379);
			this.Controls.Add(this.tabControl_Config);
			this.Controls.Add(this.panel_Button);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewerConfig";
			this.Text = "設定";
			this.Load += new System.EventHandler(this.ConfigWindow_Load);
			this.panel_Button.ResumeLayout(false);
			this.tabControl_Config.ResumeLayout(false);
			this.tabPage_Basic.ResumeLayout(false);
			this.tabPage_Basic.PerformLayout();
			this.groupBox_DeleteConfig.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_SelectUploadFolder)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_SelectFolder)).EndInit();
			this.tabPage_Upload.ResumeLayout(false);
			this.groupBox_Upload.ResumeLayout(false);
			this.groupBox_Upload.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private Type sourceType;
		public Type SourceType
		{
			get
			{
				return sourceType;
			}
			set
			{
				sourceType = value;
			}
		}

		private System.Windows.Forms.Label label_DataFolder;
		private System.Windows.Forms.PictureBox pictureBox_SelectFolder;
		private System.Windows.Forms.TextBox textBox_DataFolder;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.TabControl tabControl_Config;
		private System.Windows.Forms.TabPage tabPage_Basic;
		private System.Windows.Forms.TabPage tabPage_Upload;
		private System.Windows.Forms.CheckBox checkBox_AllInOne;
		private System.Windows.Forms.GroupBox groupBox_Upload;
		private System.Windows.Forms.ComboBox comboBox_UploadSelect;
		private System.Windows.Forms.Label label_UploadAddress;
		private System.Windows.Forms.TextBox textBox_UploadAddress;
		private System.Windows.Forms.Label label_UploadShareName;
		private System.Windows.Forms.Label label_UploadUser;
		private System.Windows.Forms.Label label_UploadPassword;
		private System.Windows.Forms.TextBox textBox_UploadShareName;
		private System.Windows.Forms.TextBox textBox_UploadPassword;
		private System.Windows.Forms.TextBox textBox_UploadUserName;
		private System.Windows.Forms.Button button_ConnectTest;
		private System.Windows.Forms.ToolTip toolTip_SelectFolder;
		private System.Windows.Forms.Label label_UploadSelectChannel;
		private System.Windows.Forms.Label label_UploadFolder;
		private System.Windows.Forms.TextBox textBox_UploadFolder;
		private System.Windows.Forms.PictureBox pictureBox_SelectUploadFolder;
		private System.Windows.Forms.ToolTip toolTip_SelectUploadFolder;

		/// <summary>
		/// Empty until the constructor fills it in.
		/// </summary>
		private string caption = "";
		/// <summary>
		/// Created in ReadConfigFile during Load; the OK, clear and control-sync methods all
		/// dereference it, so they only work once Load has run.
		/// </summary>
		private Config config;
		private System.Windows.Forms.GroupBox groupBox_DeleteConfig;
		private System.Windows.Forms.CheckBox checkBox_DeleteConfig;
		private System.Windows.Forms.CheckBox checkBox_DeleteChannel;
		private System.Windows.Forms.Button button_DeleteConfig;
		private System.Windows.Forms.Label label_UploadComment;
		private System.Windows.Forms.LinkLabel linkLabel_LisenceKey;
		private System.Windows.Forms.Label label_ViewerVersion;
		private System.Windows.Forms.Label label_VerLabel;
		private System.Windows.Forms.CheckBox checkBox_UseOldDrawOnTelop;
		private System.Windows.Forms.CheckBox checkBox_AlwaysUpdateWhenStatup;
		private System.Windows.Forms.CheckBox checkBox_TopMost;
		private System.Windows.Forms.CheckBox checkBox_CorrectWindowPosition;
		private System.Windows.Forms.CheckBox checkBox_NotActivate;
		private System.Windows.Forms.CheckBox checkBox_NotUseCoverScreen;
		private System.Windows.Forms.CheckBox checkBox_OpenGLEnabledOnTelop;
		private System.Windows.Forms.CheckBox checkBox_OpenGLEnabledOnMulti;
		private System.Windows.Forms.CheckBox checkBox_UseNewMultiScreen;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Closes without copying anything into the config object, so edits are discarded; because
		/// this button is the form's CancelButton, pressing Esc does the same.
		/// </summary>
		private void button_Cancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Copies the controls into the config object, writes it to the file, then checks and
		/// creates the data-folder layout. Each step reports its own failure together with
		/// config.ErrorMessage, and the form closes even when a step fails.
		/// </summary>
		private void button_OK_Click(object sender, System.EventArgs e)
		{
			//コントロールの値を構造体に転記
			SetControlValueToConfigObject();
			//構造体の値をファイルに書き込む
			bool fResult = config.SaveConfigFile();
			if (fResult == false)
			{
				//失敗した
				string message = "設定の保存に失敗しました。\r\n" + config.ErrorMessage;
				MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			//ディレクトリ構成を確認する
			fResult = config.CheckDataDir(true);
			if (fResult == false)
			{
				//失敗した
				string message = "データフォルダの構成に失敗しました。\r\n" + config.ErrorMessage;
				MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			Close();
		}

		/// <summary>
		/// Centers the window, checks the license, sets tooltips, loads the config into the
		/// controls, drops the second tab and shows the viewer version. The upload tab is removed
		/// only after ReadConfigFile has run, so its hidden controls still hold the loaded values
		/// that OK writes back.
		/// </summary>
		private void ConfigWindow_Load(object sender, System.EventArgs e)
		{
			int myTop = 0;
			int myLeft = 0;
			// Without an owner, the form is centered on the primary monitor; with one, it is
			// centered over the owner. Example: an owner at Left 100 with Width 800 and a form
			// Width of 480 gives Left = 100 + 400 - 240 = 260.
			int parentWidth = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width;
			int parentHeight = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height;

			if (this.Owner != null)
			{
				myTop = this.Owner.Top;
				myLeft = this.Owner.Left;
				parentWidth = this.Owner.Width;
				parentHeight = this.Owner.Height;
			}
			//起動位置を調整
			this.Left = myLeft + parentWidth / 2 - this.Width / 2;
			this.Top = myTop + parentHeight / 2 - this.Height / 2;

			//ライセンスキーをチェック
			Ralvanex.NextScreen.CheckLicenseKey checker = new Ralvanex.NextScreen.CheckLicenseKey(this, Ralvanex.NextScreen.LicenseKey.NextScreenApp.NsViewer);
			// Application.Exit is called when the key is not authenticated.
			if (checker.Auth == false)
			{
				Application.Exit();
			}

			//setup tooltip on the control
			toolTip_SelectFolder.SetToolTip(pictureBox_SelectFolder, "データフォルダ選択のダイアログボックスを表示します。");
			toolTip_SelectUploadFolder.SetToolTip(pictureBox_SelectUploadFolder, "アップロードフォルダ選択のダイアログボックスを表示します。");
			// Only a single upload destination, Upload[0], is ever loaded, so the selector stays
			// disabled.
			comboBox_UploadSelect.Enabled = false;

			//config.ini を読み込む
			ReadConfigFile();
			//以下は次回から対応
			tabControl_Config.TabPages.RemoveAt(1);

			//Viewerのバージョン情報を設定
			string viewerPath = Path.Combine(Application.StartupPath, ViewerExeName);
			// The version string is appended to the designer text "Ver." rather than replacing it.
			FileInfo fi = new FileInfo(viewerPath);
			if (fi.Exists)
			{
				FileVersionInfo ver = FileVersionInfo.GetVersionInfo(fi.FullName);
				label_ViewerVersion.Text += ver.FileVersion;
			}
			else
			{
				// Replaces the whole label, including the "Ver." prefix.
				label_ViewerVersion.Text = "Viewerがインストールされていません。";
			}
		}

		/// <summary>
		/// Opens the shared folder dialog for the data folder, starting at the path already typed
		/// if the dialog accepts it. Any error from that assignment is swallowed, so the dialog
		/// simply opens at its default. Only an OK result changes the text box.
		/// </summary>
		private void pictureBox_SelectFolder_Click(object sender, System.EventArgs e)
		{
			// The description is set again on every open because the same dialog instance is also
			// used for the upload folder.
			folderBrowserDialog1.Description = "データフォルダを選択してください。";
			//テキストボックスに文字列が表示されている場合は、該当するパスを選択状態にする
			if (textBox_DataFolder.Text != string.Empty)
			{
				try
				{
					folderBrowserDialog1.SelectedPath = textBox_DataFolder.Text;
				}
				catch
				{
				}
			}
			DialogResult answer= folderBrowserDialog1.ShowDialog(this);
			if (answer == DialogResult.OK)
			{
				textBox_DataFolder.Text = folderBrowserDialog1.SelectedPath;
			}
		}

		/// <summary>
		/// When all-in-one is checked, the upload destination group is disabled; when it is
		/// unchecked, the group is enabled. The checkbox itself is disabled in the designer, so
		/// this handler fires only when SetConfigValueToEachControl sets Checked from the config.
		/// </summary>
		private void checkBox_AllInOne_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBox target = (CheckBox)sender;
			if (target.Checked == true)
			{
				groupBox_Upload.Enabled = false;
			}
			else
			{
				groupBox_Upload.Enabled = true;
			}
		}

		/// <summary>
		/// Loads all settings, or falls back to defaults through Create(true) when loading fails,
		/// and copies them into the controls. It then checks the folder layout under both the data
		/// folder and the upload folder.
		/// </summary>
		private void ReadConfigFile()
		{
			config = new Config(this);
			config.ShowDialog = true;
			if (config.GetConfigAll() == true)
			{
				//config.ini の内容をコントローにセットする
				SetConfigValueToEachControl();
			}
			else 
			{
				//ファイルが無いのでデフォルト値を読み込む
				if (config.Create(true))
				{
					//正常に読み込めた
					SetConfigValueToEachControl();
				}
				else
				{
					//デフォルトも読み込めなかった
					Application.Exit();
				}
			}
			//ディレクトリ構成を確認する
			config.CheckDataDir(true);

			// A separate Config instance is pointed at the upload folder through DataDir, so the
			// same CheckDataDir routine can build that folder's layout without altering the main
			// config.
			Config uploadDirCheckConfig = new Config();
			uploadDirCheckConfig.DataDir = config.UploadDir;
			uploadDirCheckConfig.CheckDataDir(true);
		}

		/// <summary>
		/// Reads from Upload[0] several times, so the config must hold at least one upload entry.
		/// </summary>
		private void SetConfigValueToEachControl()
		{
			textBox_DataFolder.Text = config.DataDir;
			textBox_UploadFolder.Text = config.UploadDir;
			checkBox_UseOldDrawOnTelop.Checked = config.BasicSpec.UseOldDrawOnTelop;
			checkBox_AlwaysUpdateWhenStatup.Checked = config.BasicSpec.AllwaysUpdateWhenStartUp;
			checkBox_TopMost.Checked = config.BasicSpec.TopMost;
			checkBox_NotUseCoverScreen.Checked = config.BasicSpec.NotUseCoverScreen;
			checkBox_NotActivate.Checked = config.BasicSpec.NotActivate;
			checkBox_CorrectWindowPosition.Checked = config.BasicSpec.CorrectScreenPosition;
			checkBox_AllInOne.Checked = config.AllInOne;
			//入力項目の初期化
			comboBox_UploadSelect.Items.Add(((Config.UploadInfo)config.Upload[0]).DestinationName);
			comboBox_UploadSelect.SelectedIndex = 0;
			textBox_UploadAddress.Text = ((Config.UploadInfo)config.Upload[0]).Address;
			textBox_UploadShareName.Text = ((Config.UploadInfo)config.Upload[0]).Dir;
			textBox_UploadUserName.Text = ((Config.UploadInfo)config.Upload[0]).User;
			textBox_UploadPassword.Text = ((Config.UploadInfo)config.Upload[0]).Password;
			checkBox_UseNewMultiScreen.Checked = config.BasicSpec.UseNewMultiScreen;
			checkBox_OpenGLEnabledOnMulti.Checked = config.BasicSpec.OpenGLEnabledOnMultiScreen;
			checkBox_OpenGLEnabledOnTelop.Checked = config.BasicSpec.OpenGLEnabledOnTelopScreen;
			// Applies the same rule as checkBox_UseNewMultiScreen_CheckedChanged: the multi-screen
			// OpenGL option can only be changed while the new multi-screen mode is checked.
			checkBox_OpenGLEnabledOnMulti.Enabled = checkBox_UseNewMultiScreen.Checked;
		}

		/// <summary>
		/// Builds a fresh BasicSpecInfo so that every basic flag comes from a checkbox, including
		/// the hidden ones, and replaces Upload[0] with a new entry.
		/// </summary>
		private void SetControlValueToConfigObject()
		{
			config.DataDir = textBox_DataFolder.Text;
			config.UploadDir = textBox_UploadFolder.Text;
			Config.BasicSpecInfo basicSpec = new Config.BasicSpecInfo();
			basicSpec.UseOldDrawOnTelop = checkBox_UseOldDrawOnTelop.Checked;
			basicSpec.AllwaysUpdateWhenStartUp = checkBox_AlwaysUpdateWhenStatup.Checked;
			basicSpec.TopMost = checkBox_TopMost.Checked;
			basicSpec.NotUseCoverScreen = checkBox_NotUseCoverScreen.Checked;
			basicSpec.NotActivate = checkBox_NotActivate.Checked;
			basicSpec.CorrectScreenPosition = checkBox_CorrectWindowPosition.Checked;
			basicSpec.UseNewMultiScreen = checkBox_UseNewMultiScreen.Checked;
			basicSpec.OpenGLEnabledOnMultiScreen = checkBox_OpenGLEnabledOnMulti.Checked;
			basicSpec.OpenGLEnabledOnTelopScreen = checkBox_OpenGLEnabledOnTelop.Checked;
			config.BasicSpec = basicSpec;
			config.AllInOne = checkBox_AllInOne.Checked;
			Config.UploadInfo upload = new Config.UploadInfo();
			// No control edits the destination id or name, so both are carried over from the
			// current entry; the address, share, user and password come from the text boxes.
			upload.DestinationId = ((Config.UploadInfo)config.Upload[0]).DestinationId;
			upload.DestinationName = ((Config.UploadInfo)config.Upload[0]).DestinationName;
			upload.Address = textBox_UploadAddress.Text;
			upload.Dir = textBox_UploadShareName.Text;
			upload.User = textBox_UploadUserName.Text;
			upload.Password = textBox_UploadPassword.Text;
			config.Upload[0] = upload;
		}

		/// <summary>
		/// Same flow as the data-folder picker, but it fills the upload folder text box instead.
		/// </summary>
		private void pictureBox_SelectUploadFolder_Click(object sender, System.EventArgs e)
		{
			folderBrowserDialog1.Description = "アップロードフォルダを選択してください。";
			//テキストボックスに文字列が表示されている場合は、該当するパスを選択状態にする
			if (textBox_UploadFolder.Text != string.Empty)
			{
				try
				{
					folderBrowserDialog1.SelectedPath = textBox_UploadFolder.Text;
				}
				catch
				{
				}
			}
			DialogResult answer = folderBrowserDialog1.ShowDialog(this);
			if (answer == DialogResult.OK)
			{
				textBox_UploadFolder.Text = folderBrowserDialog1.SelectedPath;
			}		
		}

		/// <summary>
		/// The two clear checkboxes share CheckBoxEventDelete, so the button state depends on both
		/// of them together.
		/// </summary>
		private void checkBox_DeleteConfig_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBoxEventDelete();
		}

		private void checkBox_DeleteChannel_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBoxEventDelete();
		}

		/// <summary>
		/// The clear button is enabled while at least one of the two checkboxes is checked and
		/// disabled when neither is.
		/// </summary>
		private void CheckBoxEventDelete()
		{
			if (checkBox_DeleteConfig.Checked || checkBox_DeleteChannel.Checked)
			{	//ボタンは押せるようになる
				button_DeleteConfig.Enabled = true;
			}
			else
			{	//ボタンは押せなくなる
				button_DeleteConfig.Enabled = false;
			}
		}

		private void button_DeleteConfig_Click(object sender, System.EventArgs e)
		{
			DeleteConfig();
		}

		/// <summary>
		/// Asks for confirmation with a list of the checked items, then resets the viewer settings,
		/// the schedule file, or both. Any exception in either part stops the rest and shows one
		/// generic error message.
		/// </summary>
		private void DeleteConfig()
		{
			string message = "次の設定を削除します。\r\n\r\n";
			message += (checkBox_DeleteConfig.Checked)?"・" + checkBox_DeleteConfig.Text + "\r\n":"";
			message += (checkBox_DeleteChannel.Checked)?"・" + checkBox_DeleteChannel.Text + "\r\n":"";
			message += "\r\nこれらの設定は、自動的にデフォルトの設定に戻ります。\r\n";
			message += "削除しますか？";
			DialogResult answer = MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (answer == DialogResult.Yes)
			{
				try
				{
					// The config file is deleted, the in-memory defaults are restored and saved,
					// and the controls are refreshed only if that save succeeds.
					if (checkBox_DeleteConfig.Checked)
					{
						//config.ini を削除する
						File.Delete(config.FileName);
						//デフォルトの設定をコンフィグに読み込む
						config.SetDefaultValue();
						//初期値をコンフィグに設定する
						if (config.SaveConfigFile())
						{
							//各入力項目に設定する
							SetConfigValueToEachControl();
						}
					}
					if (checkBox_DeleteChannel.Checked)
					{
						// The path is built by plain concatenation, for example DataDir "C:\Data"
						// and ChannelDir "Channel" give "C:\Data\Channel\channel.xml".
						string channelFile = config.DataDir + @"\" + config.ChannelDir + @"\channel.xml";
						//channel.xmlを削除する
						File.Delete(channelFile);
						Utilities.CreateDefaultChannelFile(channelFile, true);
					}
				}
				catch
				{
					string message2 = "設定の削除に失敗しました。";
					MessageBox.Show(this, message2, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}


		/// <summary>
		/// Opens the same license checker that Load uses, here as a modal dialog, so a key can be
		/// entered at any time.
		/// </summary>
		private void linkLabel_LisenceKey_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Ralvanex.NextScreen.CheckLicenseKey licenseKeyForm = new Ralvanex.NextScreen.CheckLicenseKey(this, Ralvanex.NextScreen.LicenseKey.NextScreenApp.NsViewer);
			licenseKeyForm.ShowDialog(this);
		}

		/// <summary>
		/// Keeps the multi-screen OpenGL option usable only while the new multi-screen mode is
		/// checked; its checked state is left as it is.
		/// </summary>
		private void checkBox_UseNewMultiScreen_CheckedChanged(object sender, System.EventArgs e)
		{
			checkBox_OpenGLEnabledOnMulti.Enabled = checkBox_UseNewMultiScreen.Checked;
		}
	}
}
