// Stand-in for Bugsnag's Unity notifier (the error-report service is not reachable here): a report
// is printed instead of sent.
using System;
using UnityEngine;

public static class Bugsnag
{
    public static void Notify(Exception exception)
    {
        Engine.Print("[bugsnag] " + exception.Message);
    }
}
