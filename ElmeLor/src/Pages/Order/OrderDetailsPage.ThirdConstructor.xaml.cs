/*
 * Gives the order details page a parameterless constructor whose only work is to build the page's
 * visual tree from its compiled XAML markup.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Logging;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Prism;
using Prism.Services.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Behaviors;
using Infrastructure.Models.Domain;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Resources;
using Infrastructure.Services;
using Infrastructure.Services.Api;
using Infrastructure.Utils;
using Infrastructure.ViewModels.Pages.Order;
using ElmeLor.Views.Pages.Base;
using Infrastructure.EventModels;
using Xamarin.CommunityToolkit.UI.Views;
using Infrastructure.Models.UI.Products;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Services.Popup;
namespace ElmeLor.Views.Pages.Order {
    /// <summary>
    /// Interaction logic for OrderDetailsPage.xaml
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDetailsPage : BaseContentPage {
        /// <summary>
        /// The base page's parameterless constructor runs before this body.
        /// </summary>
        public OrderDetailsPage() {
            // Creates the XAML-declared elements, so it must run before any code touches named
            // elements; with XamlCompilation set to Compile, markup errors appear at build time.
            InitializeComponent();
        }
    }
}
