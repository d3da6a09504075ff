// Stand-in for the shell-open of System.Diagnostics.Process (Windows' ShellExecute): Mono's own
// Process.Start of a document or address fails here without calling the desktop's handler, so the
// program's Process hands StartInfo.FileName to xdg-open (xdg-utils) instead. Only the members
// that the program calls.
using System.Reflection;

namespace System.Diagnostics
{
	internal class Process
	{
		public ProcessStartInfo StartInfo = new ProcessStartInfo();

		public bool Start()
		{
			ProcessStartInfo opener = new ProcessStartInfo("xdg-open", "\"" + StartInfo.FileName + "\"");
			opener.UseShellExecute = false;
			// the framework's Process, which this class hides from the program's code
			Type process = typeof(ProcessStartInfo).Assembly.GetType("System.Diagnostics.Process");
			process.GetMethod("Start", new Type[] { typeof(ProcessStartInfo) }).Invoke(null, new object[] { opener });
			return true;
		}
	}
}
