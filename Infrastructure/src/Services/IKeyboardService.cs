/*
 * Raises events when the keyboard shows or hides, and can hide it.
 */
using System;
namespace Infrastructure.Services
{
    public interface IKeyboardService
    {
        event EventHandler KeyboardIsShown;
        event EventHandler KeyboardIsHidden;
        void HideKeyboard();
    }
}
