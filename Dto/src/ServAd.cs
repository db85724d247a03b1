/*
 * Four text fields for a served message with an image, a link and a tooltip.
 */
namespace Dto {
  public class ServAd {
    public string Msg { get; set; }
    public string Img { get; set; }
    public string LinkTo { get; set; }
    public string ToolTip { get; set; }
  }
}
