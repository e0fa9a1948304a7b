/*
 * Chapter states nested in a static class: Draft is 0 and Published is 1.
 */
namespace Peltafen.Compliance.Pyc.Core;

public static class ActivityEnum
{
    public enum Activity
    {
        Draft,
        Published
    }
}
