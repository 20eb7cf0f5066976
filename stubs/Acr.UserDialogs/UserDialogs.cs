// Stand-in for Acr.UserDialogs: alerts and prompts go to Xamarin.Forms' own page dialogs; toasts and loading to "Device.Shown".
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public enum ToastPosition { Top, Bottom }

    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        void ShowLoading();
        void HideLoading();
        IDisposable Toast(ToastConfig cfg);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new FormsUserDialogs();
    }

    public class ToastConfig
    {
        public ToastConfig(string message) { Message = message; }
        public string Message { get; set; }
        public System.Drawing.Color? MessageTextColor { get; set; }
        public System.Drawing.Color? BackgroundColor { get; set; }
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(2.5);
        public ToastPosition Position { get; set; } = ToastPosition.Bottom;
    }

    // The app fills these in from its translations when it starts; only the two OK texts are left to the stand-in.
    public class AlertConfig { public static string DefaultOkText { get; set; } = "OK"; }

    public class ConfirmConfig
    {
        public static string DefaultYes { get; set; }
        public static string DefaultNo { get; set; }
        public static string DefaultOkText { get; set; } = "OK";
        public static string DefaultCancelText { get; set; }
    }

    public class ActionSheetConfig
    {
        public static string DefaultCancelText { get; set; }
        public static string DefaultDestructiveText { get; set; }
    }

    public class ProgressDialogConfig
    {
        public static string DefaultTitle { get; set; }
        public static string DefaultCancelText { get; set; }
    }

    public class DatePromptConfig { public static string DefaultCancelText { get; set; } }

    public class TimePromptConfig { public static string DefaultCancelText { get; set; } }

    public class PromptConfig { public static string DefaultCancelText { get; set; } }

    public class LoginConfig
    {
        public static string DefaultCancelText { get; set; }
        public static string DefaultTitle { get; set; }
        public static string DefaultLoginPlaceholder { get; set; }
        public static string DefaultPasswordPlaceholder { get; set; }
    }

    internal class FormsUserDialogs : IUserDialogs
    {
        /// <summary>
        /// cancelToken is ignored by this stub; in Acr.UserDialogs, cancelling the token dismisses
        /// the dialog.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
            => DevicePage.Ask(page => page.DisplayAlert(title, message, okText ?? AlertConfig.DefaultOkText).ContinueWith(_ => true), true);

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
            => DevicePage.Ask(page => page.DisplayAlert(title, message, okText ?? ConfirmConfig.DefaultOkText, cancelText ?? ConfirmConfig.DefaultCancelText), false);

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
            => DevicePage.Ask(page => page.DisplayActionSheet(title, cancel, destructive, buttons), cancel);

        /// <summary>
        /// No progress dialog is shown, unlike Acr.UserDialogs; the stub only reports the change
        /// through DevicePage.Shown.
        /// </summary>
        public void ShowLoading() => DevicePage.Shown("loading: on");

        public void HideLoading() => DevicePage.Shown("loading: off");

        /// <summary>
        /// No toast is drawn: colours, duration and position are ignored and only the message is
        /// reported. The returned object does nothing when disposed, whereas disposing the
        /// library's result dismisses the toast.
        /// </summary>
        public IDisposable Toast(ToastConfig cfg)
        {
            DevicePage.Shown("toast: " + cfg.Message);
            return new NoOp();
        }

        private class NoOp : IDisposable { public void Dispose() { } }
    }
}
