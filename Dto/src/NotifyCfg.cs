using System;

namespace Dto {
  /// <summary>
  /// Notification settings: email and SMS, each configured separately for resources and for
  /// customers.
  /// </summary>
  [Serializable]
    public class NotifyCfg : IdentifiableDto
  {
    public string ComplexServer { get; set; }

    public string ClientKey { get; set; }

    public EmailCfg EmailCfg { get; set; }
    
    public SmsCfg SmsCfg { get; set; }

    public NotifyTypeCfg ResourceEmail { get; set; }

    public NotifyTypeCfg CustEmail { get; set; }
    
    public NotifyTypeCfg ResourceSms { get; set; }

    public NotifyTypeCfg CustSms { get; set; }

    /// <summary>
    /// Appointment changes that are sent to the resource and to the customer.
    /// </summary>
    public NotifyTypeCfg Resource { get; set; }

    public NotifyTypeCfg Cust { get; set; }
  }
}
