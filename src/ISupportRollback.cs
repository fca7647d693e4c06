/*
 * Lets a rollback manager be handed to an object through a write-only property.
 */
namespace BRASATEC.Application
{
    public interface ISupportRollback
    {
        IRollbackManager RollbackManager { set; }
    }
}
