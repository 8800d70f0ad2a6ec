namespace Calvetix.XB.Epma.Manager
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Shows messages to the user.
	/// </summary>
	public static class ResMan
	{
		/// <summary>
		/// Shows a message in a message box. With no screen to show it on (a service, a test or
		/// CI, or no DISPLAY on Unix) the message is written to the standard error instead.
		/// </summary>
		/// <param name="message">The message.</param>
		public static void ShowMsgBox(string message)
		{
			if (CanShowWindow())
			{
				MessageBox.Show(message);
			}
			else
			{
				Console.Error.WriteLine(message);
			}
		}

		/// <summary>
		/// Says whether a window can be shown: on Unix a display must be set, elsewhere the
		/// process must be interactive.
		/// </summary>
		/// <returns>True when a message box can be shown.</returns>
		private static bool CanShowWindow()
		{
			PlatformID platform = Environment.OSVersion.Platform;
			if (platform == PlatformID.Unix || platform == PlatformID.MacOSX)
			{
				return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"));
			}

			return SystemInformation.UserInteractive;
		}
	}
}
