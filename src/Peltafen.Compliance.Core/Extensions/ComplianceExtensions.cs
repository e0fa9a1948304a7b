/*
 * A guard that turns a null record into a user-facing error, and in-memory paging by a request's
 * skip and max counts.
 */
using Abp.UI;

namespace Peltafen.Compliance.Extensions;

public static class ComplianceExtensions
{
    public static void NotNull(this object value)
    {
        if (value == null)
        {
            throw new UserFriendlyException("El registro solicitado no existe.");
        }
    }

    /// <summary>
    /// Example: SkipCount 20 and MaxResultCount 10 yield items 21 to 30.
    /// </summary>
    public static IEnumerable<T> PageBy<T>(this IEnumerable<T> source, IPagedResultRequest request) =>
        source.Skip(request.SkipCount).Take(request.MaxResultCount);
}
