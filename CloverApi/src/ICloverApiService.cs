/*
 * Card tokenization contract: the tuple holds the token id or error text, then a success flag.
 */
using System;
using System.Threading.Tasks;
using CloverApi.Models;

namespace CloverApi
{
    public interface ICloverApiService
    {
        Task<Tuple<string, bool>> GetCardToken(CardDto card);
    }
}
