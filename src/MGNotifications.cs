/*
 * Collects notifications, each a type with an optional building and product, in one list that
 * lives as long as the game. After each send it asks EventsManager to refresh the notification
 * count.
 */
using System.Collections.Generic;

/// <summary>
/// Lazily created singleton, not tied to a scene. Keeps every notification sent during the game.
/// </summary>
public class MGNotifications
{
	public enum NotificationTypes
	{
		NO_FOOD,
		SPACE_FULL,
		AI_CROPFULL,
		AI_NOSEED,
		NO_SEEDS
	}

	public class Notification
	{
		public NotificationTypes type;
		public FarmBuilding building;
		public FarmProduct product;
	}

	private static MGNotifications _instance;
	public List<Notification> notifications = new List<Notification>();

	public static MGNotifications GetInstance()
	{
		if(_instance==null)
		{
			_instance=new MGNotifications();
		}
		return _instance;
	}

	public void SendNotification(NotificationTypes type,FarmBuilding building=null,FarmProduct product=null)
	{
		Notification notification=new Notification();
		notification.type=type;
		notification.building=building;
		notification.product=product;
		// Nothing removes entries, so the list grows with every send and keeps duplicates.
		notifications.Add(notification);
		EventsManager.GetInstance().UpdateNotificationCount();
	}
}
