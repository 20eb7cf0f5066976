/*
 * Static accessors that read and write members of a RegistrationPageViewModel for the registration
 * page's bindings. Each getter returns a tuple of the value and a flag that is true only when
 * every object on its path was non-null. A null view model, or a null Localization for the text
 * getters, gives the default tuple instead. Setters write through to a non-null view model and
 * otherwise do nothing. Each ...Source method hands back the view model itself as the root object
 * of a path, and each ...Localization method returns the Localization object that localized texts
 * are read from by key.
 */
using System.Windows.Input;
using ElmeLor.Views.Pages.Base;
using I18NPortable;
using Infrastructure.ViewModels.Pages.Auth;
using Infrastructure.ViewModels.Pages.Base;

namespace ElmeLor.Views
{
    public partial class RegistrationPage : BaseContentPage
    {
		/// <summary>
		/// Writes IsPhoneNumberInvalid; with a null e the call returns without writing, so the
		/// value is dropped instead of raising an exception.
		/// </summary>
		private static void SetIsPhoneNumberInvalid(RegistrationPageViewModel e, bool @as)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				by.IsPhoneNumberInvalid = @as;
				return;
			}
			return;
		}
		/// <summary>
		/// Returns the same instance it was given, null included, as the root object of the
		/// IsPhoneNumberInvalid path.
		/// </summary>
		private static object IsPhoneNumberInvalidSource(RegistrationPageViewModel e) => (object) e;
			
		/// <summary>
		/// A non-null e gives (PhoneNumber, true); a null e gives (null, false). A view model whose
		/// PhoneNumber is null gives (null, true), so only the flag tells a missing view model from
		/// an empty number.
		/// </summary>
		private static (string, bool) GetPhoneNumber(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.PhoneNumber, true);
			}
			
			return default((string, bool));
		}
			
		/// <summary>
		/// Writes the entered number back to the view model; a null e turns this into a no-op, like
		/// every setter here.
		/// </summary>
		private static void SetPhoneNumber(RegistrationPageViewModel e, string @as)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				by.PhoneNumber = @as;
				return;
			}
			return;
		}
			
		private static object PhoneNumberSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// Two-step path, view model then Localization. Traced: e null gives (null, false); e set
		/// but Localization null gives (null, false); both set gives (indexer value for
		/// "referral_name", true). Localization is read through the BaseViewModel type and then
		/// cast to II18N, so its value must implement II18N.
		/// </summary>
		private static (string, bool) GetReferralNameText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["referral_name"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object ReferralNameTextSource(RegistrationPageViewModel e) => (object) e;
			
		/// <summary>
		/// Unlike the getters this reads e.Localization with no null check, so it expects a
		/// non-null view model. It is the second object on the ReferralNameText path, after the
		/// view model.
		/// </summary>
		private static object ReferralNameTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// Same two-step lookup as the other text getters, with the key "referral_placeholder".
		/// </summary>
		private static (string, bool) GetReferralPlaceholderText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["referral_placeholder"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object ReferralPlaceholderTextSource(RegistrationPageViewModel e) => (object) e;
		private static object ReferralPlaceholderTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// Reads ReferralName; (null, false) only when the view model itself is null.
		/// </summary>
		private static (string, bool) GetReferralName(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.ReferralName, true);
			}
			
			return default((string, bool));
		}
			
		/// <summary>
		/// Stores the referral entry on the view model, ignoring a null e.
		/// </summary>
		private static void SetReferralName(RegistrationPageViewModel e, string @as)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				by.ReferralName = @as;
				return;
			}
			return;
		}
		private static object ReferralNameSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// A second accessor pair over the same ReferralName property as GetReferralName and
		/// SetReferralName, so a value written through either pair is read back by both.
		/// </summary>
		private static (string, bool) GetReferralNameValue(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.ReferralName, true);
			}
			
			return default((string, bool));
		}
			
		/// <summary>
		/// Writes the same ReferralName property as SetReferralName.
		/// </summary>
		private static void SetReferralNameValue(RegistrationPageViewModel e, string @as)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				by.ReferralName = @as;
				return;
			}
			return;
		}
		private static object ReferralNameValueSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// Returns the command object, not the result of running it. A null view model gives (null,
		/// false), while a view model whose RemoveReferralCommand is null gives (null, true).
		/// </summary>
		private static (ICommand, bool) GetRemoveReferralCommand(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.RemoveReferralCommand, true);
			}
			
			return default((ICommand, bool));
		}
			
		private static object RemoveReferralCommandSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// Key "receive_promotional_offers_via"; (null, false) when the view model or its
		/// Localization is missing.
		/// </summary>
		private static (string, bool) GetPromotionalOffersText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["receive_promotional_offers_via"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object PromotionalOffersTextSource(RegistrationPageViewModel e) => (object) e;
			
		private static object PromotionalOffersTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// For a bool the default tuple is (false, false). The flag is the only thing that tells it
		/// apart from an unticked box, which comes back as (false, true).
		/// </summary>
		private static (bool, bool) GetIsSubscribeEmail(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.IsSubscribeEmail, true);
			}
			
			return default((bool, bool));
		}
			
		/// <summary>
		/// Writes the email opt-in choice; nothing happens for a null view model.
		/// </summary>
		private static void SetIsSubscribeEmail(RegistrationPageViewModel e, bool @as)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				by.IsSubscribeEmail = @as;
				return;
			}
			return;
		}
		private static object IsSubscribeEmailSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// Key "email_opt_in", read through the same view model then Localization path.
		/// </summary>
		private static (string, bool) GetEmailOptInText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["email_opt_in"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object EmailOptInTextSource(RegistrationPageViewModel e) => (object) e;
		private static object EmailOptInTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// Gives the command bound to the email info tap, with the same null handling as the other
		/// command getters.
		/// </summary>
		private static (ICommand, bool) GetTapSubscribeEmailInfoCommand(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.TapSubscribeEmailInfoCommand, true);
			}
			
			return default((ICommand, bool));
		}
			
		private static object TapSubscribeEmailInfoCommandSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// Same bool rule as GetIsSubscribeEmail: a null e gives (false, false), an unticked box
		/// gives (false, true).
		/// </summary>
		private static (bool, bool) GetIsSubscribeSms(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.IsSubscribeSms, true);
			}
			
			return default((bool, bool));
		}
			
		/// <summary>
		/// Writes the SMS opt-in choice; a null e makes it a no-op.
		/// </summary>
		private static void SetIsSubscribeSms(RegistrationPageViewModel e, bool @as)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				by.IsSubscribeSms = @as;
				return;
			}
			return;
		}
		private static object IsSubscribeSmsSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// Key "text_message_opt_in".
		/// </summary>
		private static (string, bool) GetTextMessageOptInText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["text_message_opt_in"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object TextMessageOptInTextSource(RegistrationPageViewModel e) => (object) e;
		private static object TextMessageOptInTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// Command bound to the SMS info tap; (null, false) for a null view model.
		/// </summary>
		private static (ICommand, bool) GetTapSubscribeSmsInfoCommand(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.TapSubscribeSmsInfoCommand, true);
			}
			
			return default((ICommand, bool));
		}
			
		private static object TapSubscribeSmsInfoCommandSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// Reads the terms checkbox state; a null view model reads as (false, false), not as a real
		/// false.
		/// </summary>
		private static (bool, bool) GetIsTermsAccepted(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.IsTermsAccepted, true);
			}
			
			return default((bool, bool));
		}
			
		/// <summary>
		/// Writes the terms checkbox state back, skipped for a null view model.
		/// </summary>
		private static void SetIsTermsAccepted(RegistrationPageViewModel e, bool @as)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				by.IsTermsAccepted = @as;
				return;
			}
			return;
		}
		private static object IsTermsAcceptedSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// Key "i_have_read". The terms line is built from separate keys, each read by its own
		/// getter, so changing that wording means editing several entries.
		/// </summary>
		private static (string, bool) GetIHaveReadText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["i_have_read"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object IHaveReadTextSource(RegistrationPageViewModel e) => (object) e;
			
		private static object IHaveReadTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// Key "terms_of_service".
		/// </summary>
		private static (string, bool) GetTermsOfServiceText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["terms_of_service"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object TermsOfServiceTextSource(RegistrationPageViewModel e) => (object) e;
			
		private static object TermsOfServiceTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// Command bound to the terms of service text; (null, false) for a null view model.
		/// </summary>
		private static (ICommand, bool) GetOpenTermsCommand(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.OpenTermsCommand, true);
			}
			
			return default((ICommand, bool));
		}
			
		private static object OpenTermsCommandSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// Key "and_the".
		/// </summary>
		private static (string, bool) GetAndTheText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["and_the"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object AndTheTextSource(RegistrationPageViewModel e) => (object) e;
			
		private static object AndTheTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// Key "privacy_policy".
		/// </summary>
		private static (string, bool) GetPrivacyPolicyText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["privacy_policy"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object PrivacyPolicyTextSource(RegistrationPageViewModel e) => (object) e;
			
		private static object PrivacyPolicyTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// Command bound to the privacy policy text, with the same null handling as the other
		/// command getters.
		/// </summary>
		private static (ICommand, bool) GetOpenPrivacyPolicyCommand(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.OpenPrivacyPolicyCommand, true);
			}
			
			return default((ICommand, bool));
		}
			
		private static object OpenPrivacyPolicyCommandSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// Key "accept_them".
		/// </summary>
		private static (string, bool) GetAcceptThemText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["accept_them"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object AcceptThemTextSource(RegistrationPageViewModel e) => (object) e;
		private static object AcceptThemTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// Reads IsTermsInvalid; (false, false) for a null view model.
		/// </summary>
		private static (bool, bool) GetIsTermsInvalid(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.IsTermsInvalid, true);
			}
			
			return default((bool, bool));
		}
			
		/// <summary>
		/// Writes IsTermsInvalid, skipped for a null view model.
		/// </summary>
		private static void SetIsTermsInvalid(RegistrationPageViewModel e, bool @as)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				by.IsTermsInvalid = @as;
				return;
			}
			return;
		}
		private static object IsTermsInvalidSource(RegistrationPageViewModel e) => (object) e;
		/// <summary>
		/// Key "sms_terms".
		/// </summary>
		private static (string, bool) GetSmsTermsText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["sms_terms"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object SmsTermsTextSource(RegistrationPageViewModel e) => (object) e;
			
		private static object SmsTermsTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// Key "create_account".
		/// </summary>
		private static (string, bool) GetCreateAccountText(RegistrationPageViewModel e)
		{
			object by = e;
			if (!(e is null))
			{
				by = ((BaseViewModel) by).Localization;
				if (!(by is null))
				{
					return (((II18N) by)["create_account"], true);
				}
				
			}
			
			return default((string, bool));
		}
			
		private static object CreateAccountTextSource(RegistrationPageViewModel e) => (object) e;
			
		private static object CreateAccountTextLocalization(RegistrationPageViewModel e)
			=> e.Localization as object;

		/// <summary>
		/// Command bound to the create-account action; for a null view model the caller receives
		/// (null, false) and has no command to run.
		/// </summary>
		private static (ICommand, bool) GetCreateAccountCommand(RegistrationPageViewModel e)
		{
			RegistrationPageViewModel by = e;
			if (!(e is null))
			{
				return (by.CreateAccountCommand, true);
			}
			
			return default((ICommand, bool));
		}
			
		private static object CreateAccountCommandSource(RegistrationPageViewModel e) => (object) e;
    }
}
