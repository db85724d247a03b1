using System;

namespace Dto {
  /// <summary>
  /// An item will be added when a new customer add a new account of his team,
  /// and this new account will be set as Master and this item will be one of his managed customer.
  /// </summary>
  [Serializable]
  public class ManagedCustDto
    :IdentifiableDto{
    /// <summary>
    /// A customer create this item
    /// </summary>
    public string MasterId { get; set; }
    /// <summary>
    /// Customer which managed by the master
    /// </summary>
    public string CustId { get; set; }

    /// <summary>
    /// CustName is carried next to CustId for display. Nothing here keeps the two in step.
    /// </summary>
    public string CustName { get; set; }
  }
}
