/*
 * Base for models that react to a tap. The constructor creates TapCommand once. Each time the
 * command runs, it calls whatever TapCommandExecutor holds at that moment and passes this model.
 * With no executor set it completes at once, so the executor can be assigned or swapped after
 * binding.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Infrastructure.Models.UI
{
    public class TappableViewModel : BaseUIViewModel
    {
        Func<TappableViewModel, Task> tapCommandExecutor;

        public TappableViewModel() =>
            TapCommand = new AsyncCommand(() => TapCommandExecutor?.Invoke(this) ?? Task.CompletedTask);

        /// <summary>
        /// JsonIgnore keeps both the command and the delegate out of Newtonsoft serialization.
        /// </summary>
        [JsonIgnore]
        public ICommand TapCommand { get; }

        [JsonIgnore]
        public Func<TappableViewModel, Task> TapCommandExecutor
        {
            get => tapCommandExecutor;
            set
            {
                if (Equals(tapCommandExecutor, value))
                    return;

                tapCommandExecutor = value;
                OnPropertyChanged();
            }
        }
    }
}
