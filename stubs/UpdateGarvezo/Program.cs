// Stand-in for the updater, which is another program: Help > update check starts
// UpdateGarvezo.exe from the program's folder; this one only records that it was started.
using System;
using System.IO;

namespace Fenvevo.Stubs.UpdateGarvezo
{
	/// <summary>
	/// Appends one line with the date and time to <c>UpdateGarvezo.log</c> beside the exe.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateGarvezo.log");
			File.AppendAllText(log, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " UpdateGarvezo started" + Environment.NewLine);
		}
	}
}
