/*
 * Nine anchor positions in reading order, rows top to bottom and columns left to right, valued
 * zero to eight.
 */
namespace PublishingSDK
{
  public enum AdAlign
  {
    TOP_LEFT,
    TOP_CENTER,
    TOP_RIGHT,
    MIDDLE_LEFT,
    CENTER,
    MIDDLE_RIGHT,
    BOTTOM_LEFT,
    BOTTOM_CENTER,
    BOTTOM_RIGHT
  }
}
