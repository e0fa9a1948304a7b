/*
 * Chapter filter choices: all, published only, or drafts only; All is zero.
 */
namespace Peltafen.Compliance.Pyc.Application.Shared.Dto;

public static class FindChapters
{
    public enum Type
    {
        All,
        OnlyPublished,
        OnlyDrafts
    }
}
