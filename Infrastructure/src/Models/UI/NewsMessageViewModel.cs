/*
 * Bindable view model for one news message: text fields, a banner image, an optional link, a
 * publish-date string and a read flag. Deleting goes through DeleteCommand, which hands this
 * instance to the delegate the owner assigns to DeleteCommandExecutor. Tapping defaults to a
 * handler that does nothing. Setters return early on an equal value and otherwise raise
 * PropertyChanged. Setting Link also raises IsReadMoreVisible, which is computed from it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Infrastructure.Models.UI;

public class NewsMessageViewModel : TappableViewModel
{
    private string _id;
    private string _title;
    private string _subtitle;
    private ImageSource _banner;
    private string _body;
    private string _link;
    private string _publishDate;
    private bool _isRead;
    private Func<NewsMessageViewModel, Task> _deleteCommandExecutor;
    private string _buttonText;

    public NewsMessageViewModel()
    {
        // The lambda reads DeleteCommandExecutor when the command runs, not when it is built, so
        // an executor assigned after construction is used. With no executor set, the command does
        // nothing. The returned Task is discarded, not awaited, because the command wraps a plain
        // action.
        DeleteCommand = new DelegateCommand(() => DeleteCommandExecutor?.Invoke(this));
        // The default tap handler is a local function that returns an already completed task. A
        // tap therefore does nothing until an owner replaces TapCommandExecutor.
        TapCommandExecutor = TapCommandExecutorEmpty;

        Task TapCommandExecutorEmpty(TappableViewModel _)
        {
            return Task.CompletedTask;
        }
    }

    public string Id
    {
        get => _id;
        set
        {
            if (string.Equals(_id, value, StringComparison.Ordinal))
            {
                return;
            }

            _id = value;
            OnPropertyChanged(nameof(Id));
        }
    }

    public string Title
    {
        get => _title;
        set
        {
            if (string.Equals(_title, value, StringComparison.Ordinal))
            {
                return;
            }

            _title = value;
            OnPropertyChanged(nameof(Title));
        }
    }

    public string Subtitle
    {
        get => _subtitle;
        set
        {
            if (string.Equals(_subtitle, value, StringComparison.Ordinal))
            {
                return;
            }

            _subtitle = value;
            OnPropertyChanged(nameof(Subtitle));
        }
    }

    public ImageSource Banner
    {
        get => _banner;
        set
        {
            // The static object.Equals accepts null on either side, so clearing or first setting
            // the banner needs no separate null check.
            if (Equals(_banner, value))
            {
                return;
            }

            _banner = value;
            OnPropertyChanged(nameof(Banner));
        }
    }

    public string Body
    {
        get => _body;
        set
        {
            if (string.Equals(_body, value, StringComparison.Ordinal))
            {
                return;
            }

            _body = value;
            OnPropertyChanged(nameof(Body));
        }
    }

    public string Link
    {
        get => _link;
        set
        {
            if (string.Equals(_link, value, StringComparison.Ordinal))
            {
                return;
            }

            _link = value;
            // IsReadMoreVisible has no field of its own, so its change must be raised here.
            // Without it, a bound read-more element would keep the visibility it had for the
            // previous link.
            OnPropertyChanged(nameof(IsReadMoreVisible));
            OnPropertyChanged(nameof(Link));
        }
    }

    /// <summary>
    /// Null or "" gives false. Any other string, even " ", gives true.
    /// </summary>
    public bool IsReadMoreVisible => !string.IsNullOrEmpty(Link);

    public string PublishDate
    {
        get => _publishDate;
        set
        {
            if (string.Equals(_publishDate, value, StringComparison.Ordinal))
            {
                return;
            }

            _publishDate = value;
            OnPropertyChanged(nameof(PublishDate));
        }
    }

    public bool IsRead
    {
        get => _isRead;
        set
        {
            if (_isRead == value)
            {
                return;
            }

            _isRead = value;
            OnPropertyChanged(nameof(IsRead));
        }
    }

    public ICommand DeleteCommand { get; }

    public Func<NewsMessageViewModel, Task> DeleteCommandExecutor
    {
        get => _deleteCommandExecutor;
        set
        {
            // Delegate equality compares target and method. Assigning the same method on the same
            // target again therefore raises no change.
            if (Equals(_deleteCommandExecutor, value))
            {
                return;
            }

            _deleteCommandExecutor = value;
            OnPropertyChanged(nameof(DeleteCommandExecutor));
        }
    }

    public string ButtonText
    {
        get => _buttonText;
        set
        {
            if (string.Equals(_buttonText, value, StringComparison.Ordinal))
            {
                return;
            }

            _buttonText = value;
            OnPropertyChanged(nameof(ButtonText));
        }
    }
}
