namespace Dao.Generic
{
    /// <summary>
    /// Marks data access types; NhUnitOfWorkInterceptor wraps their methods in a unit of work.
    /// </summary>
    public interface IRepository
    {
    }
}
