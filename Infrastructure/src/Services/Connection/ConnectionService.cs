/*
 * Checks connectivity once a minute and reports the result through IsConnectionStable. The
 * constructor starts a repeating 60-second timer. Each tick starts CheckInternetAsync without
 * awaiting it. That method sends two GET requests one after the other to the configured check URL
 * and times each one. A non-OK status, an exception, or either request taking more than 2000 ms
 * shows a localized toast and marks the connection unstable; otherwise it is marked stable. The
 * property starts as true and has a public setter, so its value holds until the next check
 * overwrites it.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using I18NPortable;

namespace Infrastructure.Services.Connection
{
    public class ConnectionService : IConnectionService
    {
        private readonly II18N _localization;

        private readonly System.Timers.Timer _countDownTimer;

        private readonly HttpClient _httpClient;

        public ConnectionService(II18N localization)
        {
            _localization = localization;
            // The timer is enabled here, so the first check runs one minute after construction and
            // then repeats because AutoReset is true.
            _countDownTimer = new System.Timers.Timer(1000 * 60); // every 60 seconds
            _countDownTimer.Elapsed += OnElapsed;
            _countDownTimer.AutoReset = true;
            _countDownTimer.Enabled = true;

            _httpClient = new HttpClient();
            IsConnectionStable = true;
        }

        private void OnElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The task is discarded because CheckInternetAsync catches its own exceptions. A check
            // can outlast the one-minute interval, since HttpClient's default timeout is 100
            // seconds, so checks may overlap.
            _ = CheckInternetAsync();
        }

        public bool IsConnectionStable { get; set; }

        private async Task CheckInternetAsync()
        {
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // The measured time covers all of GetAsync, which by default also reads the
                // response body.
                var response = await _httpClient.GetAsync(AppConfiguration.ConnectionCheckUrl);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    UserDialogs.Instance.Toast(new ToastConfig(_localization["unstable_connection_error"]) { Position = ToastPosition.Bottom });
                    IsConnectionStable = false;
                    return;
                }

                long elapsedTimeBeforeReturn = stopWatch.ElapsedMilliseconds;

                // Restart sets the stopwatch to zero, so the second request is timed on its own.
                stopWatch.Restart();

                response = await _httpClient.GetAsync(AppConfiguration.ConnectionCheckUrl);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    UserDialogs.Instance.Toast(new ToastConfig(_localization["unstable_connection_error"]) { Position = ToastPosition.Bottom });
                    IsConnectionStable = false;
                    return;
                }

                long elapsedTimeAfterReturn = stopWatch.ElapsedMilliseconds;
            
                // Example: 1500 ms then 2300 ms counts as unstable; exactly 2000 ms for both still
                // counts as stable.
                if (elapsedTimeBeforeReturn > 2000 || elapsedTimeAfterReturn > 2000)
                {
                    UserDialogs.Instance.Toast(new ToastConfig(_localization["unstable_connection_error"]) { Position = ToastPosition.Bottom });
                    IsConnectionStable = false;
                    return;
                }
                stopWatch = null;
                IsConnectionStable = true;
            }
            catch (Exception)
            {
                // Any exception, such as no network or an HttpClient timeout, counts as an
                // unstable connection.
                UserDialogs.Instance.Toast(new ToastConfig(_localization["unstable_connection_error"]) { Position = ToastPosition.Bottom });
                IsConnectionStable = false;
            }
        }
    }
}
