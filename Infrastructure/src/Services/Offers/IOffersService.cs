/*
 * Offers contract: a void FetchOffers, an awaitable GetOffers whose readAll defaults to true, and
 * a bool change event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Infrastructure.Models.UI.Rewards;

namespace Infrastructure.Services.Offers
{
    public interface IOffersService
    {
        void FetchOffers();

        Task<List<OfferModel>> GetOffers(bool readAll = true);

        event EventHandler<bool> OnNewOffersChanged;
    }
}
