/*
 * Builds initials from text. It upper-cases the text, splits it on spaces and joins the first
 * letter of at most two words, so "red fox den" gives "RF". Empty or whitespace-only input gives
 * an empty string.
 */
using System;
using System.Linq;
using Infrastructure.Utils.Converters.Abstract;

namespace Infrastructure.Utils.Converters
{
    public class TextToInitialsConverter : BaseConverter<string, string>
    {
        public override string Convert(string value)
        {
            if (string.IsNullOrEmpty(value?.Trim()))
            {
                return string.Empty;
            }

            const int length = 2;
            // Only the space character separates words, so a tab stays inside a word.
            var words = value.ToUpper().Split(" ", StringSplitOptions.RemoveEmptyEntries).Select(item => item[0]);

            return string.Join(string.Empty, words.Take(length));
        }
    }
}
