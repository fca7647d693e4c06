/*
 * Callback takes no arguments and returns nothing, so targets must capture their own state.
 */
namespace BRASATEC.Application
{
    public delegate void ThreadPoolDelegate();
}
