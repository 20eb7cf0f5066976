/*
 * Holds the app's settings as static properties, which one Initialize call fills by copying each
 * argument into a property or a backing field. Until Initialize runs, the private-set properties
 * hold their type defaults: null for strings and 0 for numbers. Startup code such as
 * AppInitializer reads AppApiUrl and the App Center secrets, so it must run after Initialize.
 * Several settings come as dev and prod pairs: Initialize stores both values, but each public
 * getter returns the prod field. A few URLs instead have public setters with built-in defaults,
 * and Initialize does not touch them.
 */
using System.Reflection;
using Infrastructure.Enums;

namespace Infrastructure
{
	public static class AppConfiguration
	{
		/// <summary>
		/// Private setter: only Initialize assigns this property and the other private-set
		/// properties below.
		/// </summary>
		public static string OrderApiUrl { get; private set; }

		public static string PaymentApiUrl { get; private set; }

		public static string PatronWebServiceApiUrl { get; private set; }

		public static string EncryptionVector { get; private set; }

		public static string EncryptionKey { get; private set; }

		public static string CloverApiToken { get; private set; }

		public static string GoogleMapsApiKey { get; private set; }

		/// <summary>
		/// These decimal settings read 0 until Initialize supplies them, and Initialize stores them
		/// exactly as passed in, without comparing the add-funds minimum to the maximum.
		/// </summary>
		public static decimal GiftCardDiscount { get; private set; }

		public static decimal AddFundsMinAmount { get; private set; }

		public static decimal AddFundsMaxAmount { get; private set; }

	    public static int MaxOrderSize { get; private set; }

	    public static string GoogleStoreUrl { get; private set; }

	    public static string AppleStoreUrl { get; private set; }

	    public static string FeedbackEmail { get; private set; }

	    public static string RewardsEmail { get; private set; }

	    public static string OrderEmail { get; private set; }

		public static string TermsAndConditionsLink { get; private set; }

		public static string PrivacyPolicyLink { get; private set; }

		public static string WebSiteLink { get; private set; }

		public static string WebHelpAndFeedbackSiteLink { get; private set; }

		public static string TwitterLink { get; private set; }

		public static string InstagramLink { get; private set; }

		public static string FacebookLink { get; private set; }

		public static string TikTokLink { get; private set; }

		public static Assembly MainAssembly { get; private set; }

		public static ProjectsEnum Project { get; private set; }

        /// <summary>
        /// This is a compile-time constant, so unlike the settings above it has a value before
        /// Initialize runs.
        /// </summary>
        public const string GeneralTopic = "general";

		/// <summary>
		/// Hosts the services name themselves; a setting may point them elsewhere, the real hosts stay the defaults.
		/// </summary>
		public static string ConnectionCheckUrl { get; set; } = "https://google.com";

		/// <summary>
		/// Initialize does not set this, so the default holds unless some code assigns a new value
		/// through the public setter.
		/// </summary>
		public static string GoogleMapsApiUrl { get; set; } = "https://maps.googleapis.com/maps/";

		public static string BranchIoApiUrl { get; set; } = "https://api2.branch.io/";

	    /// <summary>
	    /// Dev/prod pair: Initialize fills both fields, while the getter below reads only the prod
	    /// one. The same pattern repeats for the app API URL, the App Center secrets, the store id
	    /// and the CRM values.
	    /// </summary>
	    private static string _devBranchIoPublicKey;
	    private static string _prodBranchIoPublicKey;
		public static string BranchIoPublicKey
		{
            get 
			{
				return _prodBranchIoPublicKey;
			}
		}

		private static string _devAppApiUrl;
		private static string _prodAppApiUrl;
        /// <summary>
        /// AppInitializer.InitializeAsync passes this base URL first to IApiClient.SetBaseUrl.
        /// </summary>
        public static string AppApiUrl
		{
            get 
			{
				return _prodAppApiUrl;
			}
		}

		private static string _devAndroidAppCenterAppSecret;
		private static string _prodAndroidAppCenterAppSecret;
        public static string AndroidAppCenterAppSecret
		{
            get 
			{
				return _prodAndroidAppCenterAppSecret;
			}
		}

        private static string _deviOSAppCenterAppSecret;
        private static string _prodiOSAppCenterAppSecret;
        public static string iOSAppCenterAppSecret
        {
            get
            {
                return _prodiOSAppCenterAppSecret;
            }
        }

        private static long _devAppCiStoreId;
        private static long _prodAppCiStoreId;
        public static long AppCiStoreId
		{
			get
			{
				return _prodAppCiStoreId;
			}

        }

        private static string _devCrmServiceApiUrl;
        private static string _prodCrmServiceApiUrl;
		public static string CrmServiceApiUrl
		{
            get 
			{
				return _prodCrmServiceApiUrl;
			}
		}

        private static string _devCrmTenantId;
        private static string _prodCrmTenantId;
        /// <summary>
        /// Unlike the other pairs, this one is writable: the setter replaces only the prod field,
        /// and a later Initialize call overwrites that value again.
        /// </summary>
        public static string CrmTenantId
		{
			get
			{
				return _prodCrmTenantId;
			}

			set
			{
                _prodCrmTenantId = value;
			}
		}

		/// <summary>
		/// Copies every argument into its property or backing field in one pass, with no validation
		/// or null checks. Calling it again replaces all values, including any CrmTenantId assigned
		/// through its setter in the meantime. Dev and prod arguments sit next to each other and
		/// are mostly strings, so swapping two of them still compiles.
		/// </summary>
		public static void Initialize(
			string orderApiUrl,
			string paymentApiUrl,
			string patronWebServiceApiUrl,
			string devCrmServiceApiUrl,
			string prodCrmServiceApiUrl,
			string devCrmTenantId,
			string prodCrmTenantId,
			string encryptionVector,
			string encryptionKey,
			string cloverApiToken,
			string googleMapsApiKey,
			decimal giftCardDiscount,
			decimal addFundsMinAmount,
			decimal addFundsMaxAmount,
		    int maxOrderSize,
		    string googleStoreUrl,
		    string appleStoreUrl,
            string devBranchIoPublicKey,
            string prodBranchIoPublicKey,
            string devAppApiUrl,
			string prodAppApiUrl,
			string devAndroidAppCenterAppSecret,
            string prodAndroidAppCenterAppSecret,
		    string deviOSAppCenterAppSecret,
            string prodiOSAppCenterAppSecret,
		    long devAppCiStoreId,
		    long prodAppCiStoreId,
            string feedbackEmail,
		    string rewardsEmail,
		    string orderEmail,
			string termsAndConditionsLink,
			string privacyPolicyLink,
			string webSiteLink,
			string webHelpAndFeedbackSiteLink,
			string twitterLink,
			string instagramLink,
			string facebookLink,
			string tikTokLink,
			ProjectsEnum project)
		{
			OrderApiUrl = orderApiUrl;
			PaymentApiUrl = paymentApiUrl;
			PatronWebServiceApiUrl = patronWebServiceApiUrl;
			EncryptionVector = encryptionVector;
			EncryptionKey = encryptionKey;
			CloverApiToken = cloverApiToken;
			GoogleMapsApiKey = googleMapsApiKey;
			GiftCardDiscount = giftCardDiscount;
			AddFundsMinAmount = addFundsMinAmount;
			AddFundsMaxAmount = addFundsMaxAmount;
            MaxOrderSize = maxOrderSize;
			GoogleStoreUrl = googleStoreUrl;
			AppleStoreUrl = appleStoreUrl;
		    FeedbackEmail = feedbackEmail;
		    RewardsEmail = rewardsEmail;
		    OrderEmail = orderEmail;
			TermsAndConditionsLink = termsAndConditionsLink;
			PrivacyPolicyLink = privacyPolicyLink;
			WebSiteLink = webSiteLink;
			WebHelpAndFeedbackSiteLink = webHelpAndFeedbackSiteLink;
			TwitterLink = twitterLink;
			InstagramLink = instagramLink;
			FacebookLink = facebookLink;
            TikTokLink = tikTokLink;
			// GetCallingAssembly returns the assembly that contains the method calling Initialize,
			// so the result depends on where Initialize is invoked from.
			MainAssembly = Assembly.GetCallingAssembly();
			Project = project;
            _devCrmServiceApiUrl = devCrmServiceApiUrl;
            _prodCrmServiceApiUrl = prodCrmServiceApiUrl;
            _devCrmTenantId = devCrmTenantId;
            _prodCrmTenantId = prodCrmTenantId;
            _devBranchIoPublicKey = devBranchIoPublicKey;
            _prodBranchIoPublicKey = prodBranchIoPublicKey;
			_devAppApiUrl = devAppApiUrl;
			_prodAppApiUrl = prodAppApiUrl;
			_devAndroidAppCenterAppSecret = devAndroidAppCenterAppSecret;
            _prodAndroidAppCenterAppSecret = prodAndroidAppCenterAppSecret;
            _deviOSAppCenterAppSecret = deviOSAppCenterAppSecret;
            _prodiOSAppCenterAppSecret = prodiOSAppCenterAppSecret;
            _devAppCiStoreId = devAppCiStoreId;
            _prodAppCiStoreId = prodAppCiStoreId;
		}
	}
}
