/*
 * Requests a Clover card token through CloverApiService from a local ServerStandIn. A valid number
 * should get a token starting clv_, and an invalid one should get Clover's error text.
 */
using System;
using System.Linq;
using CloverApi;
using CloverApi.Models;
using Server;
using Xunit;

namespace ElmeLor.Tests
{
	[Collection(InProcess.Name)]
	public class CloverTests
	{
		[Theory]
		[InlineData("4111111111111111", true, "clv_")]
		[InlineData("4111111111111112", false, "Your card number is incorrect.")]
		public void CardTokenIsIssuedForAValidCardAndCloversErrorComesBackOtherwise(string number, bool issued, string answer)
		{
			var server = ServerStandIn.Start("http://127.0.0.1:0");
			// Port 0 lets the OS choose the port. The three static URLs are shared across the
			// process.
			CloverApiService.PublicEncryptionKeysUrl = CloverApiService.TokenUrl = CloverApiService.ApiUrl = server.Urls.First();
			var token = new CloverApiService(false, null, "standin-clover-api-key")
				.GetCardToken(new CardDto { Number = number, ExpMonth = "08", ExpYear = "2030", Cvv = "123", Brand = "VISA", AddressZip = "10001" }).Result;
			server.DisposeAsync().AsTask().Wait();

			Assert.Equal(issued, token.Item2);
			Assert.StartsWith(answer, token.Item1);
		}
	}
}
