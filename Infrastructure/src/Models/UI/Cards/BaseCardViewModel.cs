/*
 * Holds the bindable state shared by the card view models, which both CreditCardViewModel and
 * GiftCardViewModel inherit. Every setter compares the incoming value with the stored one and
 * returns early when they match, so change notification fires only on a real change and repeated
 * assignments from bindings or loaders cause no extra UI refreshes. The three commands are
 * excluded from Newtonsoft.Json serialization, so a serialized card carries only its data fields.
 */
using System;
using System.Windows.Input;
using Infrastructure.Enums;
using Newtonsoft.Json;

namespace Infrastructure.Models.UI.Cards
{
    public class BaseCardViewModel : BaseUIViewModel
    {
        private string _id;
        private string _number;
        private CardTypeEnum _type;
        /// <summary>
        /// Selection and delete affordances start off, so a new card is neither selectable nor
        /// deletable until a caller turns them on.
        /// </summary>
        private bool _isSelected = false;
        private bool _isSelectable = false;
        private bool _isDeletable = false;

        private ICommand _selectCommand;
        private ICommand _deleteCommand;
        private ICommand _tapCommand;

        public string Id
        {
            get => _id;
            set
            {
                // Ordinal comparison matches character codes exactly, with no culture rules, and
                // two nulls count as equal, so setting null over null raises nothing.
                if (string.Equals(_id, value, StringComparison.Ordinal)) return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public string Number
        {
            get => _number;
            set
            {
                if (string.Equals(_number, value, StringComparison.Ordinal)) return;
                _number = value;
                OnPropertyChanged(nameof(Number));
            }
        }

        public CardTypeEnum Type
        {
            get => _type;
            set
            {
                // Enum values compare by their underlying number.
                if (_type == value) return;
                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public bool IsSelectable
        {
            get => _isSelectable;
            set
            {
                if (_isSelectable == value) return;
                _isSelectable = value;
                OnPropertyChanged(nameof(IsSelectable));
            }
        }

        public bool IsDeletable
        {
            get => _isDeletable;
            set
            {
                if (_isDeletable == value) return;
                _isDeletable = value;
                OnPropertyChanged(nameof(IsDeletable));
            }
        }

        /// <summary>
        /// Commands hold delegates bound to a screen, so they are left out of JSON and must be
        /// reassigned after a card is deserialized.
        /// </summary>
        [JsonIgnore]
        public ICommand SelectCommand
        {
            get => _selectCommand;
            set
            {
                // Static object.Equals accepts null on either side; assigning the same command
                // instance again raises no notification.
                if (Equals(_selectCommand, value)) return;
                _selectCommand = value;
                OnPropertyChanged(nameof(SelectCommand));
            }
        }

        [JsonIgnore]
        public ICommand DeleteCommand
        {
            get => _deleteCommand;
            set
            {
                if (Equals(_deleteCommand, value)) return;
                _deleteCommand = value;
                OnPropertyChanged(nameof(DeleteCommand));
            }
        }

        [JsonIgnore]
        public ICommand TapCommand
        {
            get => _tapCommand;
            set
            {
                if (Equals(_tapCommand, value)) return;
                _tapCommand = value;
                OnPropertyChanged(nameof(TapCommand));
            }
        }
    }
}
