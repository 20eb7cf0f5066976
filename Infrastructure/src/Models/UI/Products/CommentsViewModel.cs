/*
 * Represents one selectable comment with an Id, name and group name, and announces through an
 * event when it becomes selected. The event's handlers live in a WeakEventManager, so subscribing
 * does not make this comment keep the subscriber alive.
 */
using System;
using Prism.Mvvm;
using Xamarin.CommunityToolkit.Helpers;

namespace Infrastructure.Models.UI.Products
{
    public class CommentsViewModel : BindableBase
    {
        /// <summary>
        /// Holds handlers by weak reference, so a subscribed group can still be collected while its
        /// comments remain.
        /// </summary>
        readonly WeakEventManager<CommentsViewModel> _selectedEventManager;
        bool _isSelected;
        long _id;
        string _name;
        string _groupName;

        public CommentsViewModel()
        {
            _selectedEventManager = new WeakEventManager<CommentsViewModel>();
        }

        public long Id
        {
            get => _id;
            set
            {
                if (_id == value) 
                    return;

                _id = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value))
                    return;

                _name = value;
                OnPropertyChanged();
            }
        }

        public string GroupName
        {
            get => _groupName;
            set
            {
                if (string.Equals(_groupName, value))
                    return;

                _groupName = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;

            set
            {
                // The early return stops the event from firing again when true is assigned to an
                // already selected item.
                if (_isSelected == value)
                    return;

                SetProperty(ref _isSelected, value);

                // Raised only on a change to true, after the property notice. The name passed must
                // match the event name under which the add and remove accessors register handlers.
                if (value)
                    _selectedEventManager.RaiseEvent(this, this, nameof(OnSelectedChanged));
            }
        }

        /// <summary>
        /// Event handler is raised when radiobutton is checked using touch.
        /// </summary>
        public event EventHandler<CommentsViewModel> OnSelectedChanged
        {
            add => _selectedEventManager.AddEventHandler(value);
            remove => _selectedEventManager.RemoveEventHandler(value);
        }
    }
}
