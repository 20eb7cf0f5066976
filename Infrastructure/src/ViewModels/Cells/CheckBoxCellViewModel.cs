/*
 * Bindable row model for a checkbox list: holds a fixed title and a selection flag, and wraps the
 * caller's action in a command that takes the cell as parameter.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;

namespace Infrastructure.ViewModels.Cells
{
    public class CheckBoxCellViewModel : BindableBase
    {
        private bool _isSelected;

        public CheckBoxCellViewModel(
            string title, 
            bool isSelected,
            Action<CheckBoxCellViewModel> checkedAction)
        {
            Title = title;
            IsSelected = isSelected;
            Command = new DelegateCommand<CheckBoxCellViewModel>(checkedAction);
        }

        public string Title { get; }

        public bool IsSelected 
        { 
            get => _isSelected;
            // Raises PropertyChanged only on a real change and never runs Command; the view
            // invokes that itself.
            set
            {
                if (_isSelected == value)
                    return;
                
                _isSelected = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        public ICommand Command { get; }
    }
}
