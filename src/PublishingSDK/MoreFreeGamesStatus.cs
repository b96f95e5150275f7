/*
 * More-games states ranging from NOT_AVAILABLE at zero to AVAILABLE_WITH_NEW_GAMES at two.
 */
namespace PublishingSDK
{
  public enum MoreFreeGamesStatus
  {
    NOT_AVAILABLE,
    AVAILABLE,
    AVAILABLE_WITH_NEW_GAMES
  }
}
