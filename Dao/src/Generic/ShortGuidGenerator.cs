/*
 * Supplies NHibernate with new identifiers as ShortGuid values, for mappings that name this
 * generator.
 */
using System.Threading;
using System.Threading.Tasks;
using Common.Util;
using NHibernate.Engine;
using NHibernate.Id;

namespace Dao.Generic
{
    internal class ShortGuidGenerator : IIdentifierGenerator
    {
        #region IIdentifierGenerator Members

        public object Generate(ISessionImplementor session, object obj)
        {
            return ShortGuid.NewGuid();
        }

        public Task<object> GenerateAsync(ISessionImplementor session, object obj, CancellationToken cancellationToken)
        {
            // Generating an identifier does no I/O, so the synchronous result is wrapped in a
            // completed task and the token is never consulted.
            return Task.FromResult(Generate(session, obj));
        }

        #endregion
    }
}
