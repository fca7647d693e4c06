/*
 * Exposes an error query's type and text as read-only properties.
 */
namespace BRASATEC.Application
{
    public interface IErrorQueryInfo
    {
        ErrorQueryType Type { get; }
        string Text { get; }
    }
}
