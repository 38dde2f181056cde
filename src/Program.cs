/*
 * Sets SetupMode when any argument, trimmed and lower-cased, equals "setup", turns off inline
 * comments in the INI file library, and runs MainForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace evbelor
{
	static class Program
	{
		private static bool _setupMode;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
      foreach(string arg in args)
      {
        if (arg.Trim().ToLower() == "setup")
        {
          _setupMode = true;
        }
      }

      Gajatko.IniFiles.IniFileSettings.AllowInlineComments = false;
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}

		public static bool SetupMode
		{
			get { return _setupMode; }
		}
	}
}
