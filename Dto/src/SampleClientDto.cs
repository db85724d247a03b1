/*
 * Records a client id with who created the entry and when, on top of the identity that
 * IdentifiableDto supplies.
 */
using System;

namespace Dto{
  [Serializable]
  public class SampleClientDto
    :IdentifiableDto
  {
    public string ClientId { get; set; }
    public string CreatedBy { get; set; }
    public DateTime CreatedAt { get; set; }
  }
}
