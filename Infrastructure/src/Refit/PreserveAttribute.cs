/*
 * Marker attribute with no members, allowed several times on classes or methods.
 */
namespace InfrastructureRefitInternalGenerated
{
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method, AllowMultiple = true)]
    sealed class PreserveAttribute : System.Attribute
    {
    }
}
