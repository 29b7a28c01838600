/*
 * Shows a popup with a QR image fetched through the account manager, then closes itself after a
 * short countdown shown in the title. The constructor loads the image synchronously, then starts a
 * stopwatch and a one-shot thread-pool timer. Each tick computes the time left from the stopwatch,
 * updates the title or closes the window through InvokeHelper, and re-arms the timer only while
 * time remains. A second path turns text into a QR bitmap with ZXing and converts it to a
 * BitmapImage.
 */
using Report.Model.Log;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Pro.ExControls.Windows;
using Report.Model.Common;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using Report.Bll;
using Report.Model.Language;
using System.Media;

namespace Report.MainReport.Windows
{
	/// <summary>
	/// CloudReportSuccessWindow.xaml 的交互逻辑
	/// </summary>
	public partial class CloudReportSuccessWindow : PopupWindow
	{
		private Timer oTimer;
		private System.Diagnostics.Stopwatch oStopwatch;
		private int countdown_second_interval = 500;
		/// <summary>
		/// Total countdown length; the window closes once less than a whole second of it remains.
		/// </summary>
		private TimeSpan oTimeSpan = new TimeSpan(0, 0, 4);
		private string Tick_Title = string.Empty;

		public CloudReportSuccessWindow()
		{
			InitializeComponent();

			InitQRCode();
			// The countdown starts only after InitQRCode returns, so image loading time is not
			// counted.
			oStopwatch = Stopwatch.StartNew();
			oTimer = new Timer(CountdownTick, null, countdown_second_interval, Timeout.Infinite);
		}

		#region 倒计时

		private void CountdownTick(object state)
		{
			// Remaining time comes from the stopwatch rather than from counting ticks, so late
			// callbacks do not stretch the countdown. For example, at 0.5 s elapsed ts is 3.5 s
			// and Seconds gives 3; at 3.5 s elapsed Seconds is 0 and the window closes.
			TimeSpan ts = oTimeSpan - oStopwatch.Elapsed;

			try
			{
				if (oTimer != null)
				{
					if (ts.Seconds > 0)
					{
						Tick_Title = "窗口将在" + ts.Seconds + "秒后关闭";

						InvokeHelper.Invoke(this, () =>
						{
							this.Title = Tick_Title;
						});
					}
					else
					{
						InvokeHelper.Invoke(this, () =>
						{
							this.Close();
						});
					}
				}
			}
			catch (Exception ex)
			{
				MyLog.Log.Print.Error("倒计时异常", ex);
			}
			finally
			{
				// The timer fires once per Change call, so it is re-armed for another 500 ms only
				// while whole seconds remain; after the close branch no further tick is scheduled.
				if (oTimer != null && ts.Seconds > 0)
				{
					oTimer.Change(countdown_second_interval, Timeout.Infinite);
				}
			}
		}
		#endregion

		#region 初始化二维码

		private void InitQRCode()
		{
			try
			{
				LoadQRCode();
			}
			catch (Exception ex)
			{
				MyLog.Log.Print.Error("初始化二维码出错", ex);
			}
		}

		private void LoadQRCode()
		{
			try
			{
				LoadingQRCode(true);

				string gCustomerId = 300L.ToString() + LangConsts.NLangtype0;

				System.Windows.Media.Imaging.BitmapImage img = Bll.BLLManager.AccountManager.GetWeixinCode(gCustomerId);

				this.Image_QRCode.Source = img;

				LoadingQRCode(false);
			}
			catch (Exception ex)
			{
				MyLog.Log.Print.Error("显示二维码出错", ex);
			}
		}

		/// <summary>
		/// 获取二维码
		/// </summary>
		/// <param name="aText"></param>
		/// <returns></returns>
		private bool QRCode(string aText)
		{
			try
			{
				InvokeHelper.Invoke(this, () =>
				{
					BarcodeWriter wr = new ZXing.BarcodeWriter
					{
						Format = BarcodeFormat.QR_CODE,
						Options = new EncodingOptions { Height = 100, Width = 100, Margin = 0 }
					};

					this.Image_QRCode.BeginInit();
					this.Image_QRCode.Source = BitmapToByteArray(wr.Write(aText));
					this.Image_QRCode.EndInit();
				});

				return true;
			}
			catch (Exception ex)
			{
				MyLog.Log.Print.Error("生成二维码异常", ex);

				return false;
			}
		}

		/// <summary>
		/// Bitmap转为 BitmapImage
		/// </summary>
		/// <param name="aBitmap"></param>
		/// <returns></returns>
		private BitmapImage BitmapToByteArray(Bitmap aBitmap)
		{
			try
			{
				using (MemoryStream stream = new MemoryStream())
				{
					aBitmap.Save(stream, ImageFormat.Bmp);

					// Rewinding after Save is needed so the decoder reads the bitmap from its
					// first byte.
					stream.Position = 0;

					BitmapImage result = new BitmapImage();
					result.BeginInit();

					// According to MSDN, "The default OnDemand cache option retains access to the stream until the image is needed. "
					// Force the bitmap to load right now so we can dispose the stream.
					result.StreamSource = stream;
					result.CacheOption = BitmapCacheOption.OnLoad;
					result.EndInit();

					return result;
				}
			}
			catch (Exception ex)
			{
				MyLog.Log.Print.Error("Bitmap转为BitmapImage异常", ex);

				return null;
			}
		}

		/// <summary>
		/// 显示加载中
		/// </summary>
		/// <param name="aLoading"></param>
		private void LoadingQRCode(bool aLoading)
		{
			try
			{
				if (aLoading)
				{
					InvokeHelper.Invoke(this, () =>
					{
						this.ImageAwesome_Spinner.Visibility = Visibility.Visible;
					});
				}
				else
				{
					InvokeHelper.Invoke(this, () =>
					{
						this.ImageAwesome_Spinner.Visibility = Visibility.Collapsed;
					});
				}
			}
			catch (Exception ex)
			{
				MyLog.Log.Print.Error("显示二维码加载中，异常", ex);
			}
		}
		#endregion
	}
}
