// Stand-in for RSG's PromiseState (RSG C# Promises library, not available here): where a promise stands.
// Nothing here rejects a promise (no caller does), so promises go from Pending to Resolved.
namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }
}
