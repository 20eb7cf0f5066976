/*
 * Gives view models a localization service resolved from Prism's global container, which must
 * already hold II18N at construction.
 */
using I18NPortable;
using Prism.Ioc;
using Prism.Mvvm;

namespace Infrastructure.Models.UI
{
    public class BaseUIViewModel : BindableBase
    {
        public II18N Localization { get; }

        public BaseUIViewModel()
        {
            Localization = ContainerLocator.Container.Resolve<II18N>();
        }
    }
}
