// The device stand-in's console: starts the app, prints the screen after each command read from standard input.
using System;
using System.IO;

namespace DeviceStandIn
{
	static class Program
	{
		static void Main()
		{
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DEVICE_APPDATA")))
				Environment.SetEnvironmentVariable("DEVICE_APPDATA", Directory.CreateTempSubdirectory("device-").FullName);
			using var phone = new Phone();
			Console.WriteLine(phone.Start());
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
			}
		}
	}
}
