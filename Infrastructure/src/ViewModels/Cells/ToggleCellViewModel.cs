/*
 * Bindable row model for a toggle switch: every real change of IsToggled raises PropertyChanged
 * and then runs the caller's action with this cell, so the action sees the new value.
 */
using System;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;

namespace Infrastructure.ViewModels.Cells
{
    public class ToggleCellViewModel : BindableBase
    {
        private bool _isToggled;

        public ToggleCellViewModel(
            string title, 
            string description,
            bool isToggled, 
            Action<ToggleCellViewModel> toggleAction)
        {
            Title = title;
            Description = description;
            // Runs before Command is assigned, so the ?. in the setter skips the action and the
            // initial value does not trigger it.
            IsToggled = isToggled;
            Command = new DelegateCommand<ToggleCellViewModel>(toggleAction);
        }
        public string Title { get; }
        
        public string Description { get; }

        public bool IsToggled
        {
            get => _isToggled;
            set
            {
                if (_isToggled == value)
                    return;
                
                _isToggled = value;
                RaisePropertyChanged(nameof(IsToggled));
                Command?.Execute(this);
            }
        }

        public ICommand Command { get; }
    }
}
