/*
 * Immutable menu item model carrying an icon, title and page type name, with a command that passes
 * the item to the navigation action.
 */
using System;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;

namespace Infrastructure.ViewModels.Cells
{
    /// <summary>
    /// Not bindable: its values never change, so no change notification is needed.
    /// </summary>
    public class ContentViewItemViewModel
    {
        public ContentViewItemViewModel(
            string icon,
            string title, 
            string pageTypeName,
            Action<ContentViewItemViewModel> navigationAction)
        {
            Icon = icon;
            Title = title;
            PageTypeName = pageTypeName;
            Command = new DelegateCommand<ContentViewItemViewModel>(navigationAction);
        }

        public string Icon { get; }

        public string Title { get; }

        public string PageTypeName { get; }

        public ICommand Command { get; }
    }
}
