/// <summary>
/// Local notifications. Only created at launch; nothing is scheduled through it yet.
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
}
