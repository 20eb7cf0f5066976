using Xamarin.Forms.Xaml;

// Every XAML file of this assembly is compiled by XamlC.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
