/*
 * Holds default local-notification text beside a static SetNotification entry point taking a
 * title, message and interval in hours.
 */
using UnityEngine;

namespace Welnora.Jump
{
    public class LocalNotificationsManager : MonoBehaviour
    {
        #region Constants
        const string defaultTitle = "Up, Ball, Up";
        const string defaultMessage = "Come back and play new levels of Up, Ball, Up!";
        #endregion

        public static void SetNotification(string title, string message, int intervalHours)
        {
        }
       
    }
}
