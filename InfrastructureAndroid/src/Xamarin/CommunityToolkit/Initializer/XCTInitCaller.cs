/*
 * Gives one instance method that runs the Community Toolkit's XCT.Init.
 */
using Android.Content;
using Android.Runtime;
using Java.Lang;
using Xamarin.CommunityToolkit.Helpers;


namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            XCT.Init();
        }
    }
}
