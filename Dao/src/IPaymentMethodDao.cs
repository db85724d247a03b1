using Dao.Generic;

namespace Dao
{
    /// <summary>
    /// Dao for payment methods.
    /// </summary>
    public interface IPaymentMethodDao : IGenericDao<PaymentMethod, string>
    {
    }
}
