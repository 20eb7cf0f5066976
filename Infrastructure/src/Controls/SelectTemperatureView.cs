namespace Infrastructure.Controls
{
    /// <summary>
    /// One temperature on the product page (BindingContext: TemperatureViewModel): a checkbox
    /// captioned with the temperature's name. A tap can pick it but not unpick it.
    /// </summary>
    public class SelectTemperatureView : SelectCommentView
    {
    }
}
