// The device stand-in's console: starts the app, prints the screen after each command read from standard input,
// each answer ending with a line ">" (the prompt).
using System;
using System.IO;

namespace DeviceStandIn
{
	static class Program
	{
		static void Main(string[] args)
		{
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DEVICE_APPDATA")))
				Environment.SetEnvironmentVariable("DEVICE_APPDATA", Directory.CreateTempSubdirectory("device-").FullName);
			using var phone = new Phone();
			Console.WriteLine(phone.Start(args.Length > 0 ? args[0] : null));
			Console.WriteLine(">");
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				if (line.Trim().Length == 0)
					continue;
				try
				{
					Console.WriteLine(phone.Do(line));
				}
				catch (Exception e) when (e is InvalidOperationException || e is FormatException)
				{
					Console.WriteLine("! " + e.Message);
				}
				Console.WriteLine(">");
			}
		}
	}
}
