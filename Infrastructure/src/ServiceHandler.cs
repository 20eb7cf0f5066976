/*
 * Registers the app's services with the Prism container, setting up translations first. Most
 * services are registered as singletons, while the static UserDialogs and store-review objects are
 * registered as existing instances. Translations come from JSON files embedded in the app
 * assembly. The localized texts are pushed into the UserDialogs default dialog labels and
 * refreshed whenever the locale changes.
 */
using System;
using System.Reflection;
using Acr.UserDialogs;
using CloverApi;
using Infrastructure.Api;
using Infrastructure.Services.Bag;
using Infrastructure.Services.BranchIo;
using Infrastructure.Services.Cache;
using Infrastructure.Services.Connection;
using Infrastructure.Services.ExternalInteractor;
using Infrastructure.Services.GoogleMaps;
using Infrastructure.Services.Media;
using Infrastructure.Services.Messages;
using Infrastructure.Services.Offers;
using Infrastructure.Services.OrdersHistory;
using Infrastructure.Services.Permissions;
using Infrastructure.Services.Promo;
using Infrastructure.Services.ReviewService;
using Infrastructure.Services.Stores;
using Infrastructure.Services.Styles;
using Infrastructure.Services.Update;
using Infrastructure.Services.Url;
using Infrastructure.Services.User;
using I18NPortable;
using I18NPortable.JsonReader;
using Plugin.StoreReview;
using Prism;
using Prism.Ioc;
using Prism.Logging;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Essentials.Implementation;
using Xamarin.Essentials.Interfaces;

namespace Infrastructure
{
    public static class ServiceHandler
    {
        /// <summary>
        /// appType selects the assembly whose embedded JSON translation resources are loaded.
        /// </summary>
        public static void RegisterServices(IContainerRegistry containerRegistry, Type appType)
        {
            RegisterTranslations(containerRegistry, appType);

            containerRegistry.RegisterInstance(UserDialogs.Instance);
            containerRegistry.RegisterInstance(CrossStoreReview.Current);
            containerRegistry.RegisterSingleton<IAppInfo, AppInfoImplementation>();

            // Singletons: each of these interfaces resolves to one shared instance, created when
            // it is first resolved.
            containerRegistry.RegisterSingleton<IApiClient, ApiClient>();
            containerRegistry.RegisterSingleton<IGoogleMapsApiService, GoogleMapsApiService>();
            containerRegistry.RegisterSingleton<ICacheService, CacheService>();
            containerRegistry.RegisterSingleton<IPermissionsService, PermissionsService>();
            containerRegistry.RegisterSingleton<IMediaService, MediaService>();
            containerRegistry.RegisterSingleton<IExternalInteractorService, ExternalInteractorService>();
            containerRegistry.RegisterSingleton<ICloverApiService, CloverApiService>();
            containerRegistry.RegisterSingleton<IBagService, BagService>();
            containerRegistry.RegisterSingleton<IUserService, UserService>();
            containerRegistry.RegisterSingleton<IOffersService, OffersService>();
            containerRegistry.RegisterSingleton<IMessagesService, MessagesService>();
            containerRegistry.RegisterSingleton<IUrlService, UrlService>();
            containerRegistry.RegisterSingleton<IStoresService, StoresService>();
            containerRegistry.RegisterSingleton<IUpdateService, UpdateService>();
            containerRegistry.RegisterSingleton<IBranchIoApiService, BranchIoApiService>();
            containerRegistry.RegisterSingleton<IReviewService, ReviewService>();
            containerRegistry.RegisterSingleton<IStylesService, StylesService>();
	        containerRegistry.RegisterSingleton<IOrdersHistoryService, OrdersHistoryService>();
	        containerRegistry.RegisterSingleton<IConnectionService, ConnectionService>();
            containerRegistry.RegisterSingleton<IPromoService, PromoService>();
            
            // This factory runs when the service is first resolved and reads
            // AppConfiguration.CloverApiToken at that moment, so Initialize must have run before
            // then.
            containerRegistry.RegisterSingleton<ICloverApiService>(() => new CloverApiService(false, null, AppConfiguration.CloverApiToken));
        }

	    private static void RegisterTranslations(IContainerRegistry containerRegistry, Type appType)
	    {
            // A language is already set once I18N has been initialized, so a second registration
            // call skips re-initializing and only registers the existing II18N instance.
            if (I18N.Current.Language != null)
            {
                // Returning here also avoids attaching a second PropertyChanged handler to the
                // same instance.
                containerRegistry.RegisterInstance<II18N>(I18N.Current);
                return;
            }
            
	        // Reads key-value JSON files from the Resources.Translations resource folder, marks a
	        // missing key with the $ symbol, falls back to the en locale and discards log text.
	        // Init then loads everything from appType's assembly.
	        var localization = I18N.Current.AddLocaleReader(new JsonKvpReader(), ".json").SetNotFoundSymbol("$")
		        .SetFallbackLocale("en").SetResourcesFolder(@"Resources.Translations")
		        .SetLogger(text => { })
		        .Init(IntrospectionExtensions.GetTypeInfo(appType).Assembly);

	        // Only Locale changes refresh the dialog defaults; every other property notification
	        // returns early.
	        localization.PropertyChanged += (b, args) =>
	        {
		        if (args.PropertyName != nameof(localization.Locale))
		        {
			        return;
		        }
		        SetTranslations();
	        };
	        
	        // Applies the starting locale's texts right away, because the handler above fires only
	        // on later changes.
	        SetTranslations();
	        containerRegistry.RegisterInstance<II18N>(localization);

	        // Writes localized labels into the static UserDialogs default configs, so any dialog
	        // shown without explicit texts uses the current language. Any key missing from the
	        // JSON files shows up with the $ marker set above.
	        void SetTranslations()
	        {
		        ProgressDialogConfig.DefaultTitle = localization[@"loading"];
		        ProgressDialogConfig.DefaultCancelText = localization[@"cancel"];
		        ActionSheetConfig.DefaultCancelText = localization[@"cancel"];
		        ActionSheetConfig.DefaultDestructiveText = localization[@"remove"];
		        ConfirmConfig.DefaultCancelText = localization[@"cancel"];
		        ConfirmConfig.DefaultNo = localization[@"no"];
		        ConfirmConfig.DefaultYes = localization[@"yes"];
		        DatePromptConfig.DefaultCancelText = localization[@"cancel"];
		        TimePromptConfig.DefaultCancelText = localization[@"cancel"];
		        PromptConfig.DefaultCancelText = localization[@"cancel"];
		        LoginConfig.DefaultCancelText = localization[@"cancel"];
		        LoginConfig.DefaultTitle = localization[@"login"];
		        LoginConfig.DefaultLoginPlaceholder = localization[@"email"];
		        LoginConfig.DefaultPasswordPlaceholder = localization[@"password"];
	        }
	    }
    }
}
