/*
 * Asks the store-review plugin for an in-app review at most once per service instance; the counter
 * blocks every later call.
 */
using Plugin.StoreReview;
using System;
using System.Threading.Tasks;

namespace Infrastructure.Services.ReviewService
{
    public class ReviewService : IReviewService
    {
        private int _counter;

        public ReviewService() 
        {
            _counter = 0;
        }

        public async Task MakeReviewAsync()
        {
            if (_counter != 0)
            {
                return;
            }
            _counter++;
            await CrossStoreReview.Current.RequestReview(false);
        }
    }
}
