/*
 * Empty settings class with no members, declared in the Dto namespace.
 */
namespace Dto {
  public class AdvCfg {    
  }
}
