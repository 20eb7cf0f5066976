/*
 * Groups selectable comments and narrows the selection to the comment just chosen by listening to
 * each comment's OnSelectedChanged event. The Comments setter moves the subscriptions from the old
 * collection to the new one before storing it. When a comment becomes selected, the handler then
 * clears every other comment.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Infrastructure.Models.UI.Products
{
    public class CommentsGroupViewModel : BindableBase
    {
        ObservableCollection<CommentsViewModel> _comments;
        long _id;
        string _name;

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

        public ObservableCollection<CommentsViewModel> Comments
        {
            get => _comments;
            set
            {
                if ( Equals(_comments, value))
                    return;

                // Handlers are removed from the outgoing comments so they stop driving this
                // group's selection.
                if (_comments != null)
                {
                    foreach (var comment in _comments)
                    {
                        comment.OnSelectedChanged -= OnCommentSelectionChanged;
                    }
                }

                // Only items present at assignment are hooked up; comments added to the collection
                // later are not subscribed.
                if (value != null)
                {
                    foreach (var product in value)
                    {
                        product.OnSelectedChanged += OnCommentSelectionChanged;
                    }
                }

                SetProperty(ref _comments, value);
            }
        }

        void OnCommentSelectionChanged(object sender, CommentsViewModel e)
        {
            foreach (var comment in Comments)
            {
                // Every comment whose Id equals the sender's is selected and the rest are cleared,
                // so comments sharing an Id are all selected. Clearing raises no event and the
                // sender is already selected, so the loop does not re-enter this handler.
                comment.IsSelected = comment.Id == e.Id;
            }
        }
    }
}
