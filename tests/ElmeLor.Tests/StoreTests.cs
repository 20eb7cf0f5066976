/*
 * UI tests drive an AppSession with text commands such as tap, type and wait, and assert on the
 * screen text each command returns. Each test starts a fresh session, and some restart it to check
 * what carries over.
 */
using System.Text.Json.Nodes;
using Xunit;

namespace ElmeLor.Tests
{
	public class StoreTests
	{
		[Fact]
		public void StoresAreListedByDistanceSearchedAndAFavouriteIsKept()
		{
			using var app = new AppSession();
			app.SignIn();
			var list = app.OpenStores();
			// The stores must appear in exactly this order: Uptown, then Downtown, then Closed
			// Test.
			Assert.True(list.IndexOf("Uptown") < list.IndexOf("Downtown") && list.IndexOf("Downtown") < list.IndexOf("Closed Test"));
			Assert.DoesNotContain("Uptown", app.Do("type Find store = main street", "wait 1"));
			app.Do("tap ic_info");
			Assert.Contains("Store hours", app.Screen);
			Assert.Contains("-- dial: 2125550101", app.Do("tap 2125550101"));
			Assert.Contains("-- map: 40.7128,-74.006 Downtown", app.Do("tap ic_navigation"));
			// Restarting after this tap checks that the favourite is kept across sessions.
			app.Do("tap ic_empty_lemon", "tap ic_cross");
			app.Restart();
			app.OpenStores();
			Assert.Contains("Favorites\nDowntown", app.Do("tab Favorites"));
		}

		[Fact]
		public void OrderPickupInTheStoreDetailsOpensItsMenu()
		{
			using var app = new AppSession();
			app.SignIn();
			app.OpenStores();
			app.Do("tap ic_info", "tap Order pickup");
			Assert.Contains("Pickup store\nUptown", app.WaitFor("Milk Tea"));
		}

		[Fact]
		public void AStoreLinkOpensThatStoresMenu()
		{
			using var app = new AppSession();
			app.SignIn();
			// The session restarts through a link whose path selects store=1, which the assertion
			// expects to be Downtown.
			app.Restart(app.Link(new JsonObject { ["$deeplink_path"] = "store=1" }));
			app.OpenStores();
			Assert.Contains("Pickup store\nDowntown", app.WaitFor("Milk Tea"));
		}

		[Fact]
		public void FindStoresPageSearchesPlacesAndKeepsStoresNearTheChosenOne()
		{
			// The callback edits the seed data before the app starts.
			using var app = new AppSession(seed =>
			{
				seed["places"].AsArray().Add(new JsonObject { ["zip"] = "12207", ["city"] = "Albany", ["state"] = "NY", ["lat"] = 42.65, ["lng"] = -73.75 });
				seed["stores"][0]["latitude"] = 39.95; // Downtown, 50 miles south of the other stores
			});
			app.Do("tap Continue as guest", "location 40.75,-73.99", "open FindStoresPage", "answer Allow", "type Find store = Albany");
			app.WaitFor("- Albany, NY 12207, USA");
			Assert.Contains("-- toast: No nearby store", app.Do("tap Albany, NY 12207, USA"));
			app.Do("type Find store = River Road");
			app.WaitFor("- 300 River Road, Hoboken, NJ 07030");
			// Downtown's seeded latitude puts it away from the chosen place, so it must not be
			// listed.
			Assert.DoesNotContain("Downtown", app.Do("tap 300 River Road, Hoboken, NJ 07030", "tap ic_info", "tap ic_cross"));
		}
	}
}
