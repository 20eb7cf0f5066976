/*
 * Supplies BuyGiftCardPage with a XAML loading routine and a set of static accessors, each tied to
 * one property path on a BuyGiftCardPageViewModel. The loading routine builds the page from its
 * XAML and then looks up the element named This, so those two steps must run in that order. The
 * accessors come in three shapes. Getters walk a path and return the value paired with a flag
 * saying whether every hop was non-null. Setters write the last property only when the path
 * resolves. Part accessors return the objects along a path: the view model itself, its
 * Localization or its GiftCardView. Localized labels come from the II18N indexer with a fixed key,
 * form fields and validity flags have both getters and setters, and the three commands and
 * GiftAmountList have only getters.
 */
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
namespace ElmeLor.Views.Pages.GiftCards {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute(@"Views\Pages\GiftCards\BuyGiftCardPage.xaml")]
    public partial class BuyGiftCardPage : global::ElmeLor.Views.Pages.Base.BaseContentPage {
        /// <summary>
        /// Holds the element registered as This in the page's XAML, typed as the page's base class.
        /// It stays null until __InitComponentRuntime has run, so nothing should read it earlier.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute(@"Xamarin.Forms.Build.Tasks.XamlG", @"2.0.0.0")]
        private global::ElmeLor.Views.Pages.Base.BaseContentPage This;
        /// <summary>
        /// Builds the page and then resolves names, in that order. The name lookup can only see
        /// elements that the load has already created and registered, so swapping the two lines
        /// would leave This unset.
        /// </summary>
        private void __InitComponentRuntime() {
            // Parses the XAML tied to the BuyGiftCardPage type and applies it to this instance,
            // creating the child elements and their bindings.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(BuyGiftCardPage));
            // Looks up the element registered under the name This and casts it to BaseContentPage.
            // It depends on the load on the previous line having already run.
            This = this.FindByName<global::ElmeLor.Views.Pages.Base.BaseContentPage>("This");
        }
        /// <summary>
        /// Resolves the localized text for the key buy_gift_card by going from e to its
        /// Localization and then through the II18N indexer. The bool tells whether the whole path
        /// was reachable. With a live view model and Localization the result is (translated text,
        /// true). If either link is null, the method falls through to (null, false).
        /// </summary>
        static (string, bool) MethodBuilder0(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            // The null checks run hop by hop, so a missing view model or a missing Localization
            // ends the walk quietly instead of throwing.
            if (e != null)
                {
                // The cast to BaseViewModel is needed because Localization is reached through the
                // base class. source is typed as object so the one variable can hold each hop of
                // the path in turn.
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    // The key is fixed, so the text changes only when the Localization object
                    // itself changes language or is replaced.
                    return (((global::I18NPortable.II18N)source)["buy_gift_card"],true);
                }
            }
            // The default tuple is (null, false), which is how an unresolved path is reported
            // instead of by an exception.
            return default(global::System.ValueTuple<string, bool>);
        }
        /// <summary>
        /// Returns the root of the buy_gift_card path. With MethodBuilder2 it gives each object
        /// that MethodBuilder0 passes through.
        /// </summary>
        static object MethodBuilder1(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Returns the second hop of the path, e.Localization. Unlike the getters it has no null
        /// guard, so it expects a non-null e; a null e throws NullReferenceException here.
        /// </summary>
        static object MethodBuilder2(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        /// <summary>
        /// Reads BackCommand from the base view model, and a null e gives (null, false). Only e is
        /// checked, so a present view model with no command still gives (null, true).
        /// </summary>
        static (global::System.Windows.Input.ICommand, bool) MethodBuilder3(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).BackCommand,true);
            }
            return default(global::System.ValueTuple<System.Windows.Input.ICommand, bool>);
        }
        /// <summary>
        /// Root of the ImageSource path, returning the view model unchanged. MethodBuilder8
        /// supplies the next hop, GiftCardView.
        /// </summary>
        static object MethodBuilder4(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Reads the gift card image through GiftCardView, with two hops checked. A null e or a
        /// null GiftCardView gives (null, false), while a present GiftCardView whose ImageSource is
        /// null gives (null, true). The flag, not the string, tells a broken path from an empty
        /// value.
        /// </summary>
        static (string, bool) MethodBuilder5(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                // The cast is to BuyGiftCardPageViewModel rather than the base class, because
                // GiftCardView is reached on the page view model itself.
                source = ((global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel)source).GiftCardView;
                if (source != null)
                    {
                    return (((global::Infrastructure.Models.UI.Cards.GiftCardViewModel)source).ImageSource,true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        /// <summary>
        /// Writes ImageSource back onto GiftCardView when both hops resolve. If e or GiftCardView
        /// is null, the value is dropped without an error.
        /// </summary>
        static void MethodBuilder6(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, string value) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel)source).GiftCardView;
                if (source != null)
                    {
                    ((global::Infrastructure.Models.UI.Cards.GiftCardViewModel)source).ImageSource = value;
                    // This return only ends the method early. Falling off the end when the path is
                    // broken has the same effect, apart from the write being skipped.
                    return;
                }
            }
        }
        static object MethodBuilder7(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder8(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            // Returns the second hop of the image path and dereferences e without a guard, so e
            // must not be null. A null GiftCardView is returned as is.
            return e.GiftCardView;
        }
        /// <summary>
        /// Same lookup as MethodBuilder0, but with the key gift_amount. MethodBuilder10 and
        /// MethodBuilder11 return its two hops.
        /// </summary>
        static (string, bool) MethodBuilder9(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["gift_amount"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder10(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder11(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        /// <summary>
        /// Reads GiftAmountList with a single null check on e. Only a getter exists for this path,
        /// so the collection reference is never replaced from here, though items added to the
        /// ObservableCollection still raise its own change events.
        /// </summary>
        static (global::System.Collections.ObjectModel.ObservableCollection<decimal>, bool) MethodBuilder12(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.GiftAmountList,true);
            }
            return default(global::System.ValueTuple<System.Collections.ObjectModel.ObservableCollection<decimal>, bool>);
        }
        static object MethodBuilder13(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Reads Subtotal. Because decimal is a value type, the default tuple is (0, false), while
        /// a real Subtotal of 0 comes back as (0, true). Only the flag separates the two.
        /// </summary>
        static (decimal, bool) MethodBuilder14(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.Subtotal,true);
            }
            return default(global::System.ValueTuple<decimal, bool>);
        }
        /// <summary>
        /// Writes Subtotal when e is present and discards the value when e is null. Together with
        /// MethodBuilder14, it gives Subtotal both a read path and a write path.
        /// </summary>
        static void MethodBuilder15(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, decimal value) {
            var source = e;
            if (e != null)
                {
                source.Subtotal = value;
                return;
            }
        }
        static object MethodBuilder16(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Localized text for the key choose_option, resolved the same way as the other labels.
        /// </summary>
        static (string, bool) MethodBuilder17(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["choose_option"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder18(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder19(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        /// <summary>
        /// Reads IsToBuyCardSelected. A null e yields (false, false), so a false value alone does
        /// not mean the option is unselected.
        /// </summary>
        static (bool, bool) MethodBuilder20(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.IsToBuyCardSelected,true);
            }
            return default(global::System.ValueTuple<bool, bool>);
        }
        /// <summary>
        /// Sets IsToBuyCardSelected only when e is not null. It performs no check against
        /// IsToGiftCardSelected, so any exclusivity between the two options has to come from the
        /// view model.
        /// </summary>
        static void MethodBuilder21(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, bool value) {
            var source = e;
            if (e != null)
                {
                source.IsToBuyCardSelected = value;
                return;
            }
        }
        static object MethodBuilder22(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Reads IsToGiftCardSelected. MethodBuilder26 and MethodBuilder27 repeat this getter and
        /// setter exactly, so two accessor pairs target the same property.
        /// </summary>
        static (bool, bool) MethodBuilder23(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.IsToGiftCardSelected,true);
            }
            return default(global::System.ValueTuple<bool, bool>);
        }
        static void MethodBuilder24(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, bool value) {
            var source = e;
            if (e != null)
                {
                source.IsToGiftCardSelected = value;
                return;
            }
        }
        static object MethodBuilder25(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Identical to MethodBuilder23: reads IsToGiftCardSelected and returns (false, false) for
        /// a null e.
        /// </summary>
        static (bool, bool) MethodBuilder26(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.IsToGiftCardSelected,true);
            }
            return default(global::System.ValueTuple<bool, bool>);
        }
        static void MethodBuilder27(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, bool value) {
            var source = e;
            if (e != null)
                {
                source.IsToGiftCardSelected = value;
                return;
            }
        }
        static object MethodBuilder28(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Looks up the key message through Localization. MethodBuilder32 performs the same lookup,
        /// and each has its own part accessors.
        /// </summary>
        static (string, bool) MethodBuilder29(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["message"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder30(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder31(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        /// <summary>
        /// Second, identical lookup of the message key, with (null, false) when e or Localization
        /// is null.
        /// </summary>
        static (string, bool) MethodBuilder32(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["message"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder33(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder34(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        /// <summary>
        /// Reads the view model's own Message property, and MethodBuilder36 writes it back. This is
        /// user text, separate from the localized message label above.
        /// </summary>
        static (string, bool) MethodBuilder35(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.Message,true);
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static void MethodBuilder36(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, string value) {
            var source = e;
            if (e != null)
                {
                source.Message = value;
                return;
            }
        }
        static object MethodBuilder37(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Localized recipient_name text. MethodBuilder41 repeats this exact lookup.
        /// </summary>
        static (string, bool) MethodBuilder38(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["recipient_name"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder39(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder40(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        static (string, bool) MethodBuilder41(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["recipient_name"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder42(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder43(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        /// <summary>
        /// Reads ReceiverName. MethodBuilder45 writes it back and skips the write without error
        /// when e is null.
        /// </summary>
        static (string, bool) MethodBuilder44(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.ReceiverName,true);
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static void MethodBuilder45(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, string value) {
            var source = e;
            if (e != null)
                {
                source.ReceiverName = value;
                return;
            }
        }
        static object MethodBuilder46(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Localized text for the key enter_valid_receiver_name: (text, true) when Localization is
        /// reachable, otherwise (null, false).
        /// </summary>
        static (string, bool) MethodBuilder47(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["enter_valid_receiver_name"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder48(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder49(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        /// <summary>
        /// Reads IsReceiverNameInvalid, and MethodBuilder51 sets it. Unlike the commands, this flag
        /// has both a getter and a setter here.
        /// </summary>
        static (bool, bool) MethodBuilder50(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.IsReceiverNameInvalid,true);
            }
            return default(global::System.ValueTuple<bool, bool>);
        }
        static void MethodBuilder51(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, bool value) {
            var source = e;
            if (e != null)
                {
                source.IsReceiverNameInvalid = value;
                return;
            }
        }
        static object MethodBuilder52(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Localized recipient_email text. MethodBuilder56 repeats this exact lookup with its own
        /// part accessors.
        /// </summary>
        static (string, bool) MethodBuilder53(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["recipient_email"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder54(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder55(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        static (string, bool) MethodBuilder56(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["recipient_email"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder57(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder58(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        /// <summary>
        /// Reads ReceiverEmail, and MethodBuilder60 writes it when e is present. No format check
        /// happens in either accessor.
        /// </summary>
        static (string, bool) MethodBuilder59(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.ReceiverEmail,true);
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static void MethodBuilder60(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, string value) {
            var source = e;
            if (e != null)
                {
                source.ReceiverEmail = value;
                return;
            }
        }
        static object MethodBuilder61(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Localized text for the key enter_valid_email_address.
        /// </summary>
        static (string, bool) MethodBuilder62(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["enter_valid_email_address"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder63(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder64(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        /// <summary>
        /// Reads IsReceiverEmailInvalid, and MethodBuilder66 sets it, both guarded only by the null
        /// check on e.
        /// </summary>
        static (bool, bool) MethodBuilder65(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.IsReceiverEmailInvalid,true);
            }
            return default(global::System.ValueTuple<bool, bool>);
        }
        static void MethodBuilder66(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, bool value) {
            var source = e;
            if (e != null)
                {
                source.IsReceiverEmailInvalid = value;
                return;
            }
        }
        static object MethodBuilder67(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Reads CheckoutCommand, with MethodBuilder67 just above as its root accessor. Only e is
        /// checked, so a view model with no command yields (null, true).
        /// </summary>
        static (global::System.Windows.Input.ICommand, bool) MethodBuilder68(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.CheckoutCommand,true);
            }
            return default(global::System.ValueTuple<System.Windows.Input.ICommand, bool>);
        }
        /// <summary>
        /// Localized payment_method text. Its part accessors follow as MethodBuilder70 and
        /// MethodBuilder71.
        /// </summary>
        static (string, bool) MethodBuilder69(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["payment_method"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder70(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        static object MethodBuilder71(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
        /// <summary>
        /// Reads HasPaymentMethod, and MethodBuilder73 sets it. A null e gives (false, false) and a
        /// skipped write.
        /// </summary>
        static (bool, bool) MethodBuilder72(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.HasPaymentMethod,true);
            }
            return default(global::System.ValueTuple<bool, bool>);
        }
        static void MethodBuilder73(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, bool value) {
            var source = e;
            if (e != null)
                {
                source.HasPaymentMethod = value;
                return;
            }
        }
        static object MethodBuilder74(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Reads IsPaymentMethodInvalid, and MethodBuilder76 sets it under the same null rule.
        /// </summary>
        static (bool, bool) MethodBuilder75(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.IsPaymentMethodInvalid,true);
            }
            return default(global::System.ValueTuple<bool, bool>);
        }
        static void MethodBuilder76(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, bool value) {
            var source = e;
            if (e != null)
                {
                source.IsPaymentMethodInvalid = value;
                return;
            }
        }
        static object MethodBuilder77(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Reads SelectedCard, a CreditCardViewModel, and MethodBuilder79 assigns it. The setter
        /// checks only e, so null is stored like any other card value.
        /// </summary>
        static (global::Infrastructure.Models.UI.Cards.CreditCardViewModel, bool) MethodBuilder78(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.SelectedCard,true);
            }
            return default(global::System.ValueTuple<global::Infrastructure.Models.UI.Cards.CreditCardViewModel, bool>);
        }
        static void MethodBuilder79(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e, global::Infrastructure.Models.UI.Cards.CreditCardViewModel value) {
            var source = e;
            if (e != null)
                {
                source.SelectedCard = value;
                return;
            }
        }
        static object MethodBuilder80(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Reads ChoosePaymentMethodCommand. MethodBuilder80 returns the view model that it starts
        /// from.
        /// </summary>
        static (global::System.Windows.Input.ICommand, bool) MethodBuilder81(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            var source = e;
            if (e != null)
                {
                return (source.ChoosePaymentMethodCommand,true);
            }
            return default(global::System.ValueTuple<System.Windows.Input.ICommand, bool>);
        }
        static object MethodBuilder82(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Localized text for the key summary, resolved like the other labels.
        /// </summary>
        static (string, bool) MethodBuilder83(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            object source = e;
            if (e != null)
                {
                source = ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)source).Localization;
                if (source != null)
                    {
                    return (((global::I18NPortable.II18N)source)["summary"],true);
                }
            }
            return default(global::System.ValueTuple<string, bool>);
        }
        static object MethodBuilder84(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return e;
        }
        /// <summary>
        /// Last part accessor: returns Localization for the summary path and, like the others,
        /// dereferences e without a null check.
        /// </summary>
        static object MethodBuilder85(global::Infrastructure.ViewModels.Pages.GiftCards.BuyGiftCardPageViewModel e) {
            return ((global::Infrastructure.ViewModels.Pages.Base.BaseViewModel)e).Localization;
        }
    }
}
