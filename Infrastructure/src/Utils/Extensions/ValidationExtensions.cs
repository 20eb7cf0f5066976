/*
 * Looks up FluentValidation errors by exact, case-sensitive property name: whether any error names
 * the property, and the first such error's message, or null if there is none.
 */
using System.Linq;
using FluentValidation.Results;

namespace Infrastructure.Utils.Extensions
{
    public static class ValidationExtensions
    {
        public static bool ContainsProperty(this ValidationResult result, string propertyName)
        {
            return result.Errors.Any(error => error.PropertyName == propertyName);
        }

        public static string GetErrorMessage(this ValidationResult result, string propertyName)
        {
            return result.Errors.FirstOrDefault(error => error.PropertyName == propertyName)?.ErrorMessage;
        }
    }
}
