/*
 * Declares a cell whose SelectProductCommand property lets its bound context supply an ICommand,
 * stored through SelectProductCommandProperty with one-way binding and a null default.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductGroupCell
	{
		public static BindableProperty SelectProductCommandProperty = BindableProperty.Create(
			propertyName: nameof(SelectProductCommand),
			returnType: typeof(ICommand),
			declaringType: typeof(ProductGroupCell),
			defaultValue: default(ICommand),
			defaultBindingMode: BindingMode.OneWay);


		public ICommand SelectProductCommand
		{
			get => (ICommand)GetValue(SelectProductCommandProperty);
			set
			{
				// Assigning an equal command returns early, so SetValue and the change
				// notification are skipped.
				if (Equals(SelectProductCommand, value))
					return;

				SetValue(SelectProductCommandProperty, value);
				OnPropertyChanged();
			}
		}

		public ProductGroupCell()
		{
			InitializeComponent();
		}
	}
}
