// Stand-in for the local-notification plug-in (NotificationService, NotificationParams): keeps the notifications set, shows none.
using System.Collections.Generic;
using UnityEngine;

public class NotificationParams
{
	public int Id;
	public string Ticker;
	public string Title;
	public string Message;
	public string SmallIconPath;
	public int DelayInSeconds;
	public string LargeIconPath;

	public NotificationParams(int id, string ticker, string title, string message, string smallIconPath)
	{
		Id = id;
		Ticker = ticker;
		Title = title;
		Message = message;
		SmallIconPath = smallIconPath;
	}
}

public class NotificationService
{
	public List<NotificationParams> Notifications = new List<NotificationParams>();
	public string ActivityClassName;
	public bool KeepAfterReboot;
	public bool Started;

	public void Init()
	{
		Debug.Log("NotificationService.Init");
	}

	public void RemoveAllPreviousNotifications()
	{
		Notifications.Clear();
	}

	public void SetActivityClassName(string name)
	{
		ActivityClassName = name;
	}

	public void KeepNotificationsAfterReboot()
	{
		KeepAfterReboot = true;
	}

	public void CreateNotificationEvent(NotificationParams notification)
	{
		Notifications.Add(notification);
		Debug.Log("NotificationService: in " + notification.DelayInSeconds + " s: " + notification.Title + " / " + notification.Message);
	}

	public void StartNotificationService()
	{
		Started = true;
	}
}
