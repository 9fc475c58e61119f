/*
 * Hands a fixed help page address to Process.Start, then exits.
 */
using System;
using System.Diagnostics;

namespace Help {
	class ApplicationHelpLauncher {
		[STAThread]
		static void Main(string[] args) {
			Process.Start("http://www.docs.example/help2/application.htm");
		}
	}
}
