/*
 * Exposes five bindable properties for the view's markup: a title flag, whether a payment method
 * exists, whether it is invalid, the selected card and the command for choosing one. Each property
 * has a change callback that writes a non-null new value back through the matching setter. The
 * stored value already equals it, so the setter's equality check returns at once and the callback
 * ends there without looping.
 */
using System.Windows.Input;
using Infrastructure.Models.UI.Cards;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
	public partial class PaymentMethodView : StackLayout
	{
		/// <summary>
		/// The view has a title unless a binding turns it off, since the default is true.
		/// </summary>
		public static readonly BindableProperty HasTitleProperty = BindableProperty.Create(
			nameof(HasTitle),
			typeof(bool),
			typeof(PaymentMethodView),
			true,
			BindingMode.OneWay,
			propertyChanged: OnHasTitleChanged);

		public static readonly BindableProperty HasPaymentMethodProperty = BindableProperty.Create(
			nameof(HasPaymentMethod),
			typeof(bool),
			typeof(PaymentMethodView),
			false,
			BindingMode.OneWay,
			propertyChanged: OnHasPaymentMethodChanged);
		
		public static readonly BindableProperty IsPaymentMethodInvalidProperty = BindableProperty.Create(
			nameof(IsPaymentMethodInvalid),
			typeof(bool),
			typeof(PaymentMethodView),
			false,
			BindingMode.OneWay,
			propertyChanged: OnIsPaymentMethodInvalidChanged);
		
		/// <summary>
		/// Starts null. A null card set later is stored, but the change callback skips null and
		/// does not reassign it.
		/// </summary>
		public static readonly BindableProperty SelectedCardProperty = BindableProperty.Create(
			nameof(SelectedCard),
			typeof(CreditCardViewModel),
			typeof(PaymentMethodView),
			null,
			BindingMode.OneWay,
			propertyChanged: OnSelectedCardChanged);
		
		/// <summary>
		/// One-way like the others here, so the view never pushes a command back to its source.
		/// </summary>
		public static readonly BindableProperty ChoosePaymentMethodCommandProperty = BindableProperty.Create(
			nameof(ChoosePaymentMethodCommand),
			typeof(ICommand),
			typeof(PaymentMethodView),
			null,
			BindingMode.OneWay,
			propertyChanged: OnChoosePaymentMethodCommandChanged);

		public PaymentMethodView()
		{
			InitializeComponent();
		}

		public bool HasTitle
		{
			get => (bool) GetValue(HasTitleProperty);

			set
			{
				if(HasTitle == value)
				{
					return;
				}

				// SetValue raises the change notice itself; the OnPropertyChanged call after it
				// raises a second one for the same name.
				SetValue(HasTitleProperty, value);
				OnPropertyChanged();
			}
		}

		public bool HasPaymentMethod
		{
			get => (bool) GetValue(HasPaymentMethodProperty);

			set
			{
				if(HasPaymentMethod == value)
				{
					return;
				}

				SetValue(HasPaymentMethodProperty, value);
				OnPropertyChanged();
			}
		}

		public bool IsPaymentMethodInvalid
		{
			get => (bool) GetValue(IsPaymentMethodInvalidProperty);

			set
			{
				if(IsPaymentMethodInvalid == value)
				{
					return;
				}

				SetValue(IsPaymentMethodInvalidProperty, value);
				OnPropertyChanged();
			}
		}

		public CreditCardViewModel SelectedCard
		{
			get => (CreditCardViewModel) GetValue(SelectedCardProperty);

			set
			{
				// object.Equals: two nulls match, otherwise the card type's own Equals decides, so
				// an equal card passed in as a different instance is not stored.
				if(Equals(SelectedCard, value))
				{
					return;
				}

				SetValue(SelectedCardProperty, value);
				OnPropertyChanged();
			}
		}
		
		public ICommand ChoosePaymentMethodCommand
		{
			get => (ICommand) GetValue(ChoosePaymentMethodCommandProperty);

			set
			{
				if(Equals(ChoosePaymentMethodCommand, value))
				{
					return;
				}

				SetValue(ChoosePaymentMethodCommandProperty, value);
				OnPropertyChanged();
			}
		}

		private static void OnHasTitleChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// Boxed bool values are never null, so only the type check can fail here.
			if(bindable is PaymentMethodView newPaymentMethodView && newValue != null)
			{
				newPaymentMethodView.HasTitle = (bool) newValue;
			}
		}

		private static void OnHasPaymentMethodChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if(bindable is PaymentMethodView newPaymentMethodView && newValue != null)
			{
				newPaymentMethodView.HasPaymentMethod = (bool) newValue;
			}
		}
		
		private static void OnIsPaymentMethodInvalidChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if(bindable is PaymentMethodView newPaymentMethodView && newValue != null)
			{
				newPaymentMethodView.IsPaymentMethodInvalid = (bool) newValue;
			}
		}
		
		private static void OnSelectedCardChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if(bindable is PaymentMethodView newPaymentMethodView && newValue != null)
			{
				newPaymentMethodView.SelectedCard = (CreditCardViewModel) newValue;
			}
		}
		
		private static void OnChoosePaymentMethodCommandChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if(bindable is PaymentMethodView newPaymentMethodView && newValue != null)
			{
				newPaymentMethodView.ChoosePaymentMethodCommand = (ICommand) newValue;
			}
		}
	}
}
