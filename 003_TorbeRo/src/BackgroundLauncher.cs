/*
 * Starts a process for a string on a new thread, so the caller does not wait on Process.Start, and
 * logs failures as warnings. It also reports designer mode and returns the product's update image
 * or, when that is null, a local one.
 */
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using TorbeRo.Backup.Console.Properties;

public class BackgroundLauncher
{
	public static void LaunchInBackground(string text)
	{
		Thread thread;
		BackgroundLauncher.LaunchTarget launchTarget = new BackgroundLauncher.LaunchTarget();
		launchTarget.target = text;
		thread = new Thread(new ThreadStart(launchTarget.Open));
		thread.Start();
	}


	public static bool IsDesignMode 
	{
		get 
		{
			return (LicenseManager.UsageMode == LicenseUsageMode.Designtime);
		}
	}


	public static System.Drawing.Bitmap GetUpdateImage()
	{
		return TorbeRo.Backup.Product.Resources.CheckForUpdateImage ?? Resources.checkingForUpdate;
	}

	private sealed class LaunchTarget  
	{
		public  string target;

		public void Open()
		{
			try
			{
				Process.Start(target);
			}
			catch
			{
				// Without this catch, an exception would go unhandled on the worker thread.
				ErrorLogger.Warning(Localization.StringTable.PP(), target);
			}
		}
	}
}
