using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Server;

namespace ElmeLor.Tests
{
	/// <summary>
	/// One run of the app for a test: the server stand-in with a fresh seed on a free loopback port, and the device
	/// stand-in as its own process (a fresh phone) whose MainActivity starts the app against that server.
	/// </summary>
	public sealed class AppSession : IDisposable
	{
		readonly WebApplication _server;
		readonly StringBuilder _errors = new StringBuilder();
		Process _device;

		/// <summary>Before any test, sets this process's time zone (TZ), which the server stand-in it hosts and every phone
		/// it starts share, to the whole-hour zone where it is now 14:xx: the seed dates orders today at noon and stores
		/// close at 23:59, so the tests see the same afternoon at whatever hour they run.</summary>
		[ModuleInitializer]
		internal static void SetTheClockToTheAfternoon()
		{
			Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (DateTime.UtcNow.Hour - 14).ToString("+0;-0"));
			TimeZoneInfo.ClearCachedData();
		}

		public AppSession(Action<JsonObject> editSeed = null, string link = null)
		{
			_server = ServerStandIn.Start("http://127.0.0.1:0", editSeed);
			ServerUrl = _server.Urls.First();
			Server = new HttpClient { BaseAddress = new Uri(ServerUrl) };
			DataFolder = Directory.CreateTempSubdirectory("elmelor-test-").FullName;
			Launch(link);
		}

		public string ServerUrl { get; }

		/// <summary>The phone's app-data folder: it outlives a restart of the app, like a phone's storage.</summary>
		public string DataFolder { get; }

		public string Screen { get; private set; }

		public HttpClient Server { get; }

		/// <summary>A member's orders as the server holds them, newest first, read through its own API.</summary>
		public JsonArray Orders(int memberId) =>
			Server.PostAsJsonAsync("/api/SybevanOrder/GetMemberHistoryTrans", new { memberID = memberId, currentPage = 1, pageSize = 50 }).Result
				.Content.ReadFromJsonAsync<JsonArray>().Result;

		/// <summary>The server's answer to an App API member call (GetMember, GetMembersCards, ...).</summary>
		public JsonNode Patron(string op, int memberId) => JsonNode.Parse(Server.GetStringAsync($"/api/PreferredPatron/{op}?memberId={memberId}").Result);

		/// <summary>Mints an app link (Branch) that opens with the data.</summary>
		public string Link(object data) =>
			Server.PostAsJsonAsync("/v1/url", new { branch_key = "key", data }).Result.Content.ReadFromJsonAsync<JsonObject>().Result["url"].ToString();

		/// <summary>Starts the app, opened with an app link if one is given.</summary>
		public string Launch(string link = null)
		{
			var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Device.dll"));
			if (link != null)
				start.ArgumentList.Add(link);
			start.Environment["DEVICE_APPDATA"] = DataFolder;
			start.Environment["ELMELOR_SERVER_URL"] = ServerUrl;
			_device = Process.Start(start);
			_device.ErrorDataReceived += (_, e) => { lock (_errors) _errors.AppendLine(e.Data); };
			_device.BeginErrorReadLine();
			return Screen = ReadAnswer();
		}

		public string Restart(string link = null)
		{
			Quit();
			return Launch(link);
		}

		/// <summary>Runs one device command (tap, type, toggle, tab, back, answer, scan, link, location, wait, screen)
		/// and returns the screen after it; a command the screen cannot take fails the test.</summary>
		public string Do(string command)
		{
			_device.StandardInput.WriteLine(command);
			Screen = ReadAnswer();
			if (Screen.StartsWith("! "))
				throw new InvalidOperationException($"{command}: {Screen}\n{Errors}");
			return Screen;
		}

		/// <summary>Runs the commands in order; returns the last screen.</summary>
		public string Do(params string[] commands)
		{
			foreach (var command in commands)
				Do(command);
			return Screen;
		}

		/// <summary>Waits (in device time) until the screen shows the text.</summary>
		public string WaitFor(string text, int seconds = 30)
		{
			for (var i = 0; !Screen.Contains(text); i++)
			{
				if (i == seconds)
					throw new TimeoutException($"'{text}' never showed:\n{Screen}\n{Errors}");
				Do("wait 1");
			}
			return Screen;
		}

		/// <summary>Signs in from the authorization page (the seeded member by default); returns the home screen.</summary>
		public string SignIn(string login = "demo@example.com", string password = "Passw0rd!")
		{
			Do("tap Login", $"type Email address or phone = {login}", $"type Password = {password}", "tap Login");
			return WaitFor("tabs: [Home]");
		}

		/// <summary>Opens the Order tab with the phone in Midtown; returns the store list.</summary>
		public string OpenStores()
		{
			Do("location 40.75,-73.99", "tab Order", "answer Allow");
			return WaitFor("Downtown");
		}

		/// <summary>From the app's start to the menu of the nearest store (Uptown), as a member or a guest.</summary>
		public static AppSession AtTheMenu(bool guest = false, Action<JsonObject> editSeed = null)
		{
			var app = new AppSession(editSeed);
			if (guest)
				app.Do("tap Continue as guest");
			else
				app.SignIn();
			app.OpenStores();
			app.WaitFor("Uptown");
			app.Do("tap Order pickup");
			app.WaitFor("Milk Tea");
			return app;
		}

		/// <summary>Fills in the add-card form on the screen and taps Add; returns the screen after it.</summary>
		public string EnterCard(string number, string expiry = "12/30") =>
			Do($"type XXXX XXXX XXXX XXXX = {number}", $"type XX/XX = {expiry}", "type XXXX = 123", "type XXXXX = 10001", "tap Add");

		/// <summary>Adds a card from the payment methods page on the screen; returns the page showing it.</summary>
		public string AddCard(string number)
		{
			Do("tap ic_add_circle");
			EnterCard(number);
			return WaitFor("*" + number[^4..]);
		}

		public string Errors
		{
			get { lock (_errors) return _errors.ToString(); }
		}

		string ReadAnswer()
		{
			var answer = new StringBuilder();
			string line;
			while ((line = _device.StandardOutput.ReadLine()) != ">")
			{
				if (line == null)
					throw new InvalidOperationException($"The device stopped:\n{answer}\n{Errors}");
				answer.AppendLine(line);
			}
			return answer.ToString();
		}

		void Quit()
		{
			if (_device == null)
				return;
			try
			{
				_device.StandardInput.WriteLine("quit");
				if (!_device.WaitForExit(10000))
					_device.Kill(true);
			}
			catch (InvalidOperationException)
			{
			}
			_device.Dispose();
			_device = null;
		}

		public void Dispose()
		{
			Quit();
			Server.Dispose();
			_server.DisposeAsync().AsTask().GetAwaiter().GetResult();
			try
			{
				Directory.Delete(DataFolder, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
