/*
 * Wraps a single message text for serialization.
 */
using System;

namespace Dto {
  [Serializable]
    public class ServMsg {
    public string Msg { get; set; }

  }
}
