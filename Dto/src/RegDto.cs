/*
 * A single Trial text value with no logic.
 */
namespace Dto {
  public class RegDto {
    public string Trial { get; set; }
  }
}
