// Stand-in for the UTNotifications plug-in. There is no push service here: Initialize hands out a
// registration id at once, and what is scheduled is kept and printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace UTNotifications
{
	public class ReceivedNotification { }

	public class Manager : MonoBehaviour
	{
		public delegate void OnSendRegistrationIdHandler(string providerName, string registrationId);
		public delegate void OnNotificationClickedHandler(ReceivedNotification notification);
		public delegate void OnNotificationsReceivedHandler(IList<ReceivedNotification> receivedNotifications);

		public event OnSendRegistrationIdHandler OnSendRegistrationId;
		public event OnNotificationClickedHandler OnNotificationClicked;
		public event OnNotificationsReceivedHandler OnNotificationsReceived;

		static Manager instance;
		internal readonly List<string> scheduled = new List<string>();

		public static Manager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("UTNotificationsManager").AddComponent<Manager>();
				}
				return instance;
			}
		}

		public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
		{
			Engine.Out.WriteLine("UTNotifications: initialized");
			if (OnSendRegistrationId != null)
			{
				OnSendRegistrationId("StandIn", "registration-" + Guid.NewGuid().ToString("N"));
			}
			return true;
		}

		/// <summary>
		/// Does nothing in this stub; the plug-in sets the app icon's badge number.
		/// </summary>
		public void SetBadge(int bandgeNumber) { }

		public void SetNotificationsEnabled(bool enabled)
		{
			Engine.Out.WriteLine("UTNotifications: notifications " + (enabled ? "enabled" : "disabled"));
		}

		public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
		{
			ScheduleNotification((int)(triggerDateTime - DateTime.Now).TotalSeconds, title, text, id, userData, notificationProfile, badgeNumber);
		}

		/// <summary>
		/// userData, notificationProfile and badgeNumber are ignored, and nothing fires later,
		/// unlike the plug-in, which posts the notification at its trigger time.
		/// </summary>
		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
		{
			scheduled.Add(id + ": " + title + ": " + text);
			Engine.Out.WriteLine("UTNotifications: " + id + " \"" + text + "\" in " + triggerInSeconds + " s");
		}
	}
}
