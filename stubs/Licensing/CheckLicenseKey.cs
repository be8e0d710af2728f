/*
 * CheckLicenseKey.cs
 * 代替品 (stand-in): メーカーのライセンス認証は入手できないため、その代わりに置く簡単なものです。
 * どのライセンスキーも受け付けず、Auth は常に false です。
 */

using System.Drawing;
using System.Windows.Forms;

namespace Ralvanex.NextScreen
{
	public class LicenseKey
	{
		/// <summary>
		/// ライセンスの対象となるアプリケーションです。
		/// </summary>
		public enum NextScreenApp
		{
			NsViewer
		}
	}

	/// <summary>
	/// ライセンスキーを確認し、入力するダイアログです。
	/// </summary>
	public class CheckLicenseKey : Form
	{
		public CheckLicenseKey(Form owner, LicenseKey.NextScreenApp app)
		{
			Text = app + "のライセンスキー";
			ClientSize = new Size(320, 80);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			TextBox textBox_Key = new TextBox();
			textBox_Key.SetBounds(12, 12, 296, 19);
			Button button_OK = new Button();
			button_OK.Text = "OK";
			button_OK.SetBounds(233, 45, 75, 23);
			button_OK.Click += delegate
			{
				MessageBox.Show(this, "ライセンスキーが正しくありません。", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			};
			Controls.Add(textBox_Key);
			Controls.Add(button_OK);
		}

		/// <summary>
		/// 認証されているかどうかです。この代替品では常に false です。
		/// </summary>
		public bool Auth
		{
			get { return false; }
		}
	}
}
