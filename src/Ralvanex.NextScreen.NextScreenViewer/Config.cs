/*
 * Config.cs
 * NsViewerの設定 (config.ini) を読み書きするクラス
 */

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Ralvanex.NextScreen.NextScreenViewer
{
	/// <summary>
	/// NsViewerの設定です。ユーザーごとのローカルアプリケーションデータの
	/// Ralvanex\NextScreen フォルダにある config.ini に保存されます。
	/// </summary>
	public class Config
	{
		/// <summary>
		/// 基本設定です。
		/// </summary>
		public struct BasicSpecInfo
		{
			/// <summary>
			/// Each flag has a key of the same spelling in the [Basic] section. To add a field, add
			/// its key to both SaveConfigFile and GetConfigAll; once GetConfigAll reads the key, a
			/// file without it no longer loads.
			/// </summary>
			public bool UseOldDrawOnTelop;
			public bool AllwaysUpdateWhenStartUp;
			public bool TopMost;
			public bool NotUseCoverScreen;
			public bool NotActivate;
			public bool CorrectScreenPosition;
			public bool UseNewMultiScreen;
			public bool OpenGLEnabledOnMultiScreen;
			public bool OpenGLEnabledOnTelopScreen;
		}

		/// <summary>
		/// 接続先の情報です。
		/// </summary>
		public struct UploadInfo
		{
			/// <summary>
			/// Only element 0 of Upload is saved and loaded, as the [Upload] section. DestinationId
			/// is read with int.Parse, so a non-number in the file makes GetConfigAll fail.
			/// </summary>
			public int DestinationId;
			public string DestinationName;
			public string Address;
			public string Dir;
			public string User;
			public string Password;
		}

		/// <summary>
		/// Owner of the error message box. It stays null when the parameterless constructor is
		/// used.
		/// </summary>
		private Form owner;

		/// <summary>
		/// trueの場合、読み込みのエラーをメッセージボックスでも表示します。
		/// </summary>
		public bool ShowDialog { get; set; }
		/// <summary>
		/// 最後に発生したエラーの内容です。
		/// </summary>
		public string ErrorMessage { get; private set; }
		/// <summary>
		/// config.ini のフルパスです。
		/// </summary>
		public string FileName { get; private set; }
		/// <summary>
		/// Defaults to a Data folder next to config.ini. CheckDataDir checks this folder and
		/// ChannelDir inside it.
		/// </summary>
		public string DataDir { get; set; }
		public string UploadDir { get; set; }
		/// <summary>
		/// データフォルダ内のスケジュール情報のフォルダ名です。
		/// </summary>
		public string ChannelDir { get; set; }
		public bool AllInOne { get; set; }
		/// <summary>
		/// BasicSpec is a struct property, so one flag can't be set in place. Copy the struct out,
		/// change the copy and assign it back, as GetConfigAll does.
		/// </summary>
		public BasicSpecInfo BasicSpec { get; set; }
		/// <summary>
		/// 接続先 (UploadInfo) の一覧です。
		/// </summary>
		public ArrayList Upload { get; private set; }

		/// <summary>
		/// Only sets FileName and the defaults. Nothing is read from disk until GetConfigAll is
		/// called.
		/// </summary>
		public Config()
		{
			ErrorMessage = string.Empty;
			FileName = Path.Combine(GetConfigDirectory(), "config.ini");
			SetDefaultValue();
		}

		public Config(Form owner) : this()
		{
			this.owner = owner;
		}

		/// <summary>
		/// 設定を保存するフォルダ (ローカルアプリケーションデータの Ralvanex\NextScreen) を返します。
		/// </summary>
		private static string GetConfigDirectory()
		{
			// On Mono this folder follows XDG_DATA_HOME, which Run.NewDataHome in the tests points
			// at an empty temporary folder.
			string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			return Path.Combine(Path.Combine(path, "Ralvanex"), "NextScreen");
		}

		/// <summary>
		/// デフォルトの設定を読み込みます。
		/// </summary>
		public void SetDefaultValue()
		{
			DataDir = Path.Combine(GetConfigDirectory(), "Data");
			UploadDir = Path.Combine(GetConfigDirectory(), "Upload");
			ChannelDir = "Channel";
			AllInOne = true;
			// Every BasicSpec flag starts false.
			BasicSpec = new BasicSpecInfo();
			// Upload becomes a new list holding one default entry with DestinationId 0. This
			// guarantees the Upload[0] that GetConfigAll and SaveConfigFile use.
			UploadInfo upload = new UploadInfo();
			upload.DestinationName = "既定の接続先";
			upload.Address = upload.Dir = upload.User = upload.Password = string.Empty;
			Upload = new ArrayList();
			Upload.Add(upload);
		}

		/// <summary>
		/// デフォルトの設定を読み込みます。
		/// </summary>
		/// <param name="save">trueの場合、config.ini に書き込みます。</param>
		/// <returns>成功した場合はtrue</returns>
		public bool Create(bool save)
		{
			// Defaults replace all current values even when save is false. With save true, the
			// result is SaveConfigFile's.
			SetDefaultValue();
			return save ? SaveConfigFile() : true;
		}

		/// <summary>
		/// config.ini からすべての値を読み込みます。
		/// </summary>
		/// <returns>ファイルが無いか読み込めない場合はfalse</returns>
		public bool GetConfigAll()
		{
			// A missing file is reported without a dialog; only a read error in the catch below
			// can show one.
			if (File.Exists(FileName) == false)
			{
				ErrorMessage = FileName + " がありません。";
				return false;
			}
			try
			{
				Dictionary<string, string> values = new Dictionary<string, string>();
				string section = string.Empty;
				// Builds a flat map keyed Section.Key. For the lines "[Upload]" and "User=a=b",
				// the key is Upload.User and the value is a=b, because only the first '=' splits.
				// Lines without '=', or starting with it, are skipped. A repeated key keeps its
				// last value, and values are not trimmed.
				foreach (string line in File.ReadAllLines(FileName, Encoding.UTF8))
				{
					int index = line.IndexOf('=');
					if (line.StartsWith("[")) { section = line.Trim('[', ']', ' '); }
					else if (index > 0) { values[section + "." + line.Substring(0, index).Trim()] = line.Substring(index + 1); }
				}
				// A missing key throws KeyNotFoundException and a bad bool or int throws
				// FormatException; both go to the catch. DataDir, UploadDir and AllInOne keep any
				// values already assigned before the failing key. ChannelDir is neither read nor
				// saved, so it keeps its default.
				DataDir = values["Basic.DataDir"];
				UploadDir = values["Basic.UploadDir"];
				AllInOne = bool.Parse(values["Basic.AllInOne"]);
				BasicSpecInfo basicSpec = new BasicSpecInfo();
				basicSpec.UseOldDrawOnTelop = bool.Parse(values["Basic.UseOldDrawOnTelop"]);
				basicSpec.AllwaysUpdateWhenStartUp = bool.Parse(values["Basic.AllwaysUpdateWhenStartUp"]);
				basicSpec.TopMost = bool.Parse(values["Basic.TopMost"]);
				basicSpec.NotUseCoverScreen = bool.Parse(values["Basic.NotUseCoverScreen"]);
				basicSpec.NotActivate = bool.Parse(values["Basic.NotActivate"]);
				basicSpec.CorrectScreenPosition = bool.Parse(values["Basic.CorrectScreenPosition"]);
				basicSpec.UseNewMultiScreen = bool.Parse(values["Basic.UseNewMultiScreen"]);
				basicSpec.OpenGLEnabledOnMultiScreen = bool.Parse(values["Basic.OpenGLEnabledOnMultiScreen"]);
				basicSpec.OpenGLEnabledOnTelopScreen = bool.Parse(values["Basic.OpenGLEnabledOnTelopScreen"]);
				// BasicSpec is assigned only after all nine flags have parsed, so a bad flag
				// leaves the previous BasicSpec in place.
				BasicSpec = basicSpec;
				UploadInfo upload = new UploadInfo();
				upload.DestinationId = int.Parse(values["Upload.DestinationId"]);
				upload.DestinationName = values["Upload.DestinationName"];
				upload.Address = values["Upload.Address"];
				upload.Dir = values["Upload.Dir"];
				upload.User = values["Upload.User"];
				upload.Password = values["Upload.Password"];
				// Replaces only the first entry; any other entries in Upload stay.
				Upload[0] = upload;
				return true;
			}
			catch (Exception ex)
			{
				ErrorMessage = FileName + " を読み込めませんでした。" + ex.Message;
				if (ShowDialog)
				{
					MessageBox.Show(owner, ErrorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
		}

		/// <summary>
		/// 設定を config.ini に書き込みます。
		/// </summary>
		/// <returns>成功した場合はtrue</returns>
		public bool SaveConfigFile()
		{
			// The cast runs outside the try. An empty Upload throws out of this method instead of
			// returning false.
			UploadInfo upload = (UploadInfo)Upload[0];
			StringBuilder text = new StringBuilder();
			text.AppendLine("[Basic]");
			text.AppendLine("DataDir=" + DataDir);
			text.AppendLine("UploadDir=" + UploadDir);
			// bool.ToString writes True or False, which bool.Parse reads back.
			text.AppendLine("AllInOne=" + AllInOne);
			text.AppendLine("UseOldDrawOnTelop=" + BasicSpec.UseOldDrawOnTelop);
			text.AppendLine("AllwaysUpdateWhenStartUp=" + BasicSpec.AllwaysUpdateWhenStartUp);
			text.AppendLine("TopMost=" + BasicSpec.TopMost);
			text.AppendLine("NotUseCoverScreen=" + BasicSpec.NotUseCoverScreen);
			text.AppendLine("NotActivate=" + BasicSpec.NotActivate);
			text.AppendLine("CorrectScreenPosition=" + BasicSpec.CorrectScreenPosition);
			text.AppendLine("UseNewMultiScreen=" + BasicSpec.UseNewMultiScreen);
			text.AppendLine("OpenGLEnabledOnMultiScreen=" + BasicSpec.OpenGLEnabledOnMultiScreen);
			text.AppendLine("OpenGLEnabledOnTelopScreen=" + BasicSpec.OpenGLEnabledOnTelopScreen);
			text.AppendLine("[Upload]");
			text.AppendLine("DestinationId=" + upload.DestinationId);
			text.AppendLine("DestinationName=" + upload.DestinationName);
			text.AppendLine("Address=" + upload.Address);
			text.AppendLine("Dir=" + upload.Dir);
			text.AppendLine("User=" + upload.User);
			text.AppendLine("Password=" + upload.Password);
			try
			{
				// Creates the config folder if needed, then overwrites the whole file.
				Directory.CreateDirectory(Path.GetDirectoryName(FileName));
				File.WriteAllText(FileName, text.ToString(), Encoding.UTF8);
				return true;
			}
			catch (Exception ex)
			{
				// Unlike a read error, a write error puts only the exception text in ErrorMessage
				// and never shows a dialog.
				ErrorMessage = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// データフォルダとその中のスケジュール情報のフォルダがあるか確認します。
		/// </summary>
		/// <param name="create">trueの場合、無いフォルダを作成します。</param>
		/// <returns>フォルダがそろっている場合はtrue</returns>
		public bool CheckDataDir(bool create)
		{
			// DataDir is handled before DataDir/ChannelDir, so with create false the message names
			// the first missing folder. For example, if both are missing and create is true,
			// DataDir is created, then Channel inside it.
			foreach (string dir in new string[] { DataDir, Path.Combine(DataDir, ChannelDir) })
			{
				if (Directory.Exists(dir)) { continue; }
				if (create == false)
				{
					ErrorMessage = dir + " がありません。";
					return false;
				}
				try
				{
					Directory.CreateDirectory(dir);
				}
				catch (Exception ex)
				{
					ErrorMessage = dir + " を作成できませんでした。" + ex.Message;
					return false;
				}
			}
			return true;
		}
	}
}
