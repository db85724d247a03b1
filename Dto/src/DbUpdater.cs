/*
 * Collects, in insertion order, the query strings for moving between the two version strings given
 * at construction.
 */
using System;
using System.Collections.Generic;

namespace Dto {
  [Serializable]
  public class DbUpdater {
    public IList<String> _queries = new List<String>();

    public DbUpdater(String fromVer, String toVer) {
      FromVersion = fromVer;
      ToVersion = toVer;
    }

    public String FromVersion { get; set; }
    public String ToVersion { get; set; }

    /// <summary>
    /// Returns the live list, so callers can add to it directly.
    /// </summary>
    public IList<String> Queris {
      get { return _queries; }
    }

    public void AddQuery(String qry) {
      _queries.Add(qry);
    }
  }
}
