/// <summary>
/// The message that GameEvents hands to its notification subscribers.
/// </summary>
public class NotificationMessage
{
}
