/*
 * Converts store responses into view models for display, formatting times as 12-hour "hh:mm tt"
 * strings built on today's date. Start and end times prefer the server's real open and close for
 * today, shifted back by TimeDifference hours. When the server sends no real time, they fall back
 * to the scheduled work day that matches today. The weekly list is built from WorkDays, with
 * today's entry flagged and its hours replaced by the real ones when both are present. Results
 * depend on the clock and culture at the moment of mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Models.Api.SybevanOrderModel;
using Infrastructure.Models.UI;

namespace Infrastructure.Mappers
{
    public static class StoreMapper
    {
        public static IEnumerable<StoreViewModel> MapToStoreViewModelCollection(this IEnumerable<StoreResponseModel> stores)
        {
            return stores.Select(x => x.MapToStoreViewModel());
        }

        /// <summary>
        /// Null text fields become empty strings, so the view never receives null for them;
        /// coordinates, distance and the ids are assigned directly.
        /// </summary>
        public static StoreViewModel MapToStoreViewModel(this StoreResponseModel store)
        {
            return new StoreViewModel
            {
                Id = store.ShopId,
                Address = store.Address ?? string.Empty,
                Name = store.Description ?? string.Empty,
                Phone = store.Phone ?? string.Empty,
                EndWorkTime = GetEndWorkTime(store),
                StartWorkTime = GetStartWorkTime(store),
                EndWorkDate = GetEndWorkDate(store),
                DistanceFromMyPosition = store.Distance,
                WorkingDays = GetWorkingDays(store),
                Latitude = store.Latitude,
                Longitude = store.Longitude,
                IsEnable = IsStoreEnabled(store),
                ZipCode = store.ZipCode,
                RegionId = store.RegionId,
                PriceLevelId = store.PriceLevelId
            };
        }

        /// <summary>
        /// Today's real close time wins; the weekday schedule is used only when the server sends
        /// none.
        /// </summary>
        private static string GetEndWorkTime(StoreResponseModel store) =>
            GetActualEndWorkingTime(store) ?? GetDefaultEndWorkTime(store);

        /// <summary>
        /// Uses the same precedence as GetEndWorkTime: today's real open time first, else the
        /// scheduled open time for today.
        /// </summary>
        private static string GetStartWorkTime(StoreResponseModel store) =>
            GetActualStartWorkingTime(store) ?? GetDefaultStartWorkTime(store);

        /// <summary>
        /// The scheduled close text, such as "18:30", is parsed as a TimeSpan and added to today's
        /// midnight, giving "06:30 PM". The AM/PM designator follows the current culture.
        /// </summary>
        private static string GetDefaultEndWorkTime(StoreResponseModel store)
        {
            var workingDay = GetTodayDate(store);

            // If no work day matches today, the time is shown as an empty string.
            return workingDay == null
                ? string.Empty
                : (DateTime.Today + TimeSpan.Parse(workingDay.Close)).ToString("hh:mm tt");
        }

        private static string GetDefaultStartWorkTime(StoreResponseModel store)
        {
            var workingDay = GetTodayDate(store);

            return workingDay == null
                ? string.Empty
                : (DateTime.Today + TimeSpan.Parse(workingDay.Open)).ToString("hh:mm tt");
        }

        /// <summary>
        /// Reads the Close of the first work day only, parsed strictly as 24-hour "HH:mm". Since
        /// the text holds no date, the result carries today's date. A store with no work days gives
        /// DateTime.MinValue.
        /// </summary>
        private static DateTime GetEndWorkDate(StoreResponseModel store) =>
            store.WorkDays.Any()
                ? DateTime.ParseExact(store.WorkDays.First().Close, "HH:mm", null)
                : default(DateTime);

        private static List<DayOfWeekModel> GetWorkingDays(StoreResponseModel store)
        {
            var workingDayList = new List<DayOfWeekModel>();

            foreach (var originalDayOfWeek in store.WorkDays)
            {
                workingDayList.Add(CreateDayOfWeekModel(originalDayOfWeek, store));
            }

            // Orders Monday first and Sunday last, since DayOfWeek puts Sunday at 0.
            return workingDayList.OrderBy(workingDay => workingDay.Day == DayOfWeek.Sunday ? 7 : (int) workingDay.Day).ToList();
        }

        /// <summary>
        /// Each entry's hours read "open - close" in 12-hour form, such as "09:00 AM - 06:00 PM".
        /// IsToday compares only the weekday of the entry's Date with today's weekday.
        /// </summary>
        private static DayOfWeekModel CreateDayOfWeekModel(WorkDayModel day, StoreResponseModel store)
        {
            var dayOfWeek = new DayOfWeekModel
            {
                Day = day.Date.DayOfWeek,
                WorkingHours = $"{(DateTime.Today + TimeSpan.Parse(day.Open)).ToString("hh:mm tt")} - {(DateTime.Today + TimeSpan.Parse(day.Close)).ToString("hh:mm tt")}",
                IsToday = day.Date.DayOfWeek.Equals(DateTime.Today.DayOfWeek),
                Name = day.Date.DayOfWeek.ToString()
            };

            // Real hours replace the schedule only when both open and close are present.
            if (dayOfWeek.IsToday && store.TodayRealClose != null && store.TodayRealOpen != null)
            {
                dayOfWeek.WorkingHours = $"{GetActualStartWorkingTime(store)} - {GetActualEndWorkingTime(store)}";
            }

            return dayOfWeek;
        }

        /// <summary>
        /// Both IsDayOpen and IsOpen must equal 1 for the store to be enabled.
        /// </summary>
        private static bool IsStoreEnabled(StoreResponseModel store) =>
            store.IsDayOpen == 1 && store.IsOpen == 1;

        /// <summary>
        /// Matches on the day of the month, not the weekday or the full date, and takes the first
        /// such entry. On the 14th, for example, an entry dated the 14th of any month qualifies.
        /// </summary>
        private static WorkDayModel GetTodayDate(StoreResponseModel store) =>
            store.WorkDays.FirstOrDefault(day => day.Date.Day == DateTime.Now.Day);

        /// <summary>
        /// The multiplication binds before ??, so a null TimeDifference shifts by 0 hours. With
        /// TodayRealOpen at 10:00 and TimeDifference 2, the result is "08:00 AM". A null store or
        /// TodayRealOpen gives null, which lets the caller fall back to the schedule.
        /// </summary>
        private static string GetActualStartWorkingTime(StoreResponseModel store) =>
            store?.TodayRealOpen?.AddHours(-1 * store.TimeDifference ?? 0).ToString("hh:mm tt");

        /// <summary>
        /// Applies the same shift as the start time, but to TodayRealClose.
        /// </summary>
        private static string GetActualEndWorkingTime(StoreResponseModel store) =>
            store?.TodayRealClose?.AddHours(-1 * store.TimeDifference ?? 0).ToString("hh:mm tt");
    }
}
