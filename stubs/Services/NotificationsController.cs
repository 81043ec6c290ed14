// Stand-in for the local notifications service: logs what it would schedule.
using UnityEngine;

public static class NotificationsController
{
    public static void NotifyFreeLives(int seconds)
    {
        Debug.Log("Notifications: free lives notification scheduled in " + seconds + " s");
    }
}
