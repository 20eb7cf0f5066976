/*
 * Card brands, each with a Description label such as MC for MasterCard. NotRecognized is last, at
 * value 5.
 */
using System.ComponentModel;

namespace Infrastructure.Enums
{
    public enum CreditCardType
    {
        [Description("VISA")]
        Visa,

        [Description("MC")]
        MasterCard,

        [Description("DISCOVER")]
        Discover,

        [Description("AMEX")]
        Amex,

        [Description("JCB")]
        Jcb,

        [Description("")]
        NotRecognized
    }
}
