/*
 * Holds a product entry's id, name, size, two flags and a collection of comment groups, and raises
 * no change notifications.
 */
using System.Collections.ObjectModel;

namespace Infrastructure.Models.UI.Products
{
    public class ArticleViewModel
    {
        public int Id { get; set; }
        public string ProductName { get; set; }
        public int Size { get; set; }
        public bool IsHot { get; set; }
        public bool IsDefault { get; set; }
        public ObservableCollection<CommentsGroupViewModel> Comments { get; set; }
    }
}
