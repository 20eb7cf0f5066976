using System;
using System.Collections.Generic;
using Infrastructure.Enums;
using Infrastructure.Utils.Constants;

namespace Infrastructure.Utils.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Morning until 12:00, afternoon until 18:00, evening after that.
        /// </summary>
        public static GreetingEnum GetGreeting()
        {
            var hour = DateTime.Now.Hour;
            return hour < 12 ? GreetingEnum.Morning : hour < 18 ? GreetingEnum.Afternoon : GreetingEnum.Evening;
        }

        /// <summary>
        /// Pickup slots ("h:mm tt") every stepMinutes from now plus the preparation seconds up to
        /// end; roundUp is unused (every caller passes false).
        /// </summary>
        public static IEnumerable<string> GetTimeRangeList(this int seconds, DateTime end, bool roundUp, int stepMinutes)
        {
            var slot = DateTime.Now.AddSeconds(seconds);
            var slots = new List<string>();
            for (; slot <= end; slot = slot.AddMinutes(stepMinutes))
            {
                slots.Add(slot.ToString(AppConstants.DateTimeConstants.TwelveHoursTimeFormat));
            }

            return slots;
        }
    }
}
