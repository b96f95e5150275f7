/*
 * Fifteen languages with implicit values from zero to fourteen, where ENGLISH is zero and
 * INDONESIAN is fourteen.
 */
namespace PublishingSDK
{
  public enum GameLanguage
  {
    ENGLISH,
    FRENCH,
    GERMAN,
    ITALIAN,
    SPANISH,
    PORTUGUESE,
    JAPANESE,
    KOREAN,
    RUSSIAN,
    TURKISH,
    ARABIC,
    CHINESE_TRADITIONAL,
    CHINESE_SIMPLIFIED,
    THAI,
    INDONESIAN
  }
}
