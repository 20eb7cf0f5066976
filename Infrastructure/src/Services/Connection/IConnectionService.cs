/*
 * Exposes one read-only flag telling whether the connection is stable.
 */
namespace Infrastructure.Services.Connection
{
    public interface IConnectionService
    {
        bool IsConnectionStable { get; }
    }
}
