/*
 * Registers the device for remote push notifications and schedules a series of local reminder
 * notifications. Start counts the whole days left until the end date and hooks the manager's click
 * and receive events. It subscribes to registration-id delivery only while the SendRegID
 * preference is absent, then initializes the manager, schedules the reminders and clears the
 * badge. When an id arrives, a coroutine posts the device id, provider and registration id to an
 * address chosen by log mode. On success it stores SendRegID as 2, so later launches skip
 * registration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UTNotifications;

public class PushManager : MonoBehaviour {

  private string m_webServerAddressLive = "https://push.example/devs/PushNotifications/getUserInfo.php";
  private string m_webServerAddressDebug = "https://push.example/devs/PushNotificationsDevelopment/getUserInfo.php";
  private string m_initializeText = "";
	/// <summary>
	/// Whole days from now to the end date, truncated by TimeSpan.Days. The value becomes zero or
	/// negative once the end has passed.
	/// </summary>
	private int remainingDays;

	DateTime ramazanDateStart2016 = new DateTime(2016, 6, 7, 17, 0 , 0);
	DateTime ramazanDateEnd2016 = new DateTime(2016, 6, 30, 17, 0, 0);

	/// <summary>
	/// Keys run from 1 to the entry count with no gaps, which the random pick in
	/// CreateScheduledNotifications depends on.
	/// </summary>
	Dictionary<int,string> stringDictionary =  new Dictionary<int, string>(){
		{1, "Waiting for iftaar? Pass the time by playing RSR!"},
		{2, "Let Sheeda be your constant companion this Ramazan!"},
		{3, "Sheeda and some jaam-e-mashriq! You can't ask for a better combo!"},
		{4, "Spice up your Ramzan courtesy of these samosas with chutni!"},
		{5, "Beat that Ramazan heat with this refreshing jaam-e-mashriq!"},
		{6, "Eid's come early courtesy of RSR's all new delicious delights!"},
		{7, "Who needs Eidi when you've got this amazing fruit chaat!"}
	};

	string notificationText = string.Empty;

  private void Start() {
	TimeSpan timeSpan = ramazanDateEnd2016.Subtract(DateTime.Now);
	remainingDays = timeSpan.Days;

    Manager utNotifications = Manager.Instance;
    utNotifications.OnNotificationClicked += OnNotificationClicked;
    utNotifications.OnNotificationsReceived += OnNotificationsReceived;

    // While the key is missing, every launch subscribes again, so a failed post is retried on the
    // next start.
    if(!PlayerPrefs.HasKey("SendRegID")) {
			AnalyticsController.LogEvent(AnalyticsEvents.SendRegistrationCallback.ToString());
      utNotifications.OnSendRegistrationId += SendRegistrationId;
    }
    else {

		//No one hit the accept or deny button and went inside the game's menu,
		//Hence not trying to register again.

			if(PlayerPrefs.GetInt("SendRegID") == 1){
				PlayerPrefs.SetInt("SendRegID", 2);
			}
    }

    Initialize();
	CreateScheduledNotifications();
	clearBadgeCount();
  }

   private void Initialize() {
       Manager.Instance.Initialize(true, 0, false);
   }

   public void clearBadgeCount(){
		Manager.Instance.SetBadge(0);
	}

   private void SendRegistrationId(string providerName, string registrationId) {
    string userId = SystemInfo.deviceUniqueIdentifier;
    StartCoroutine(SendRegistrationId(userId, providerName, registrationId));

   }
 
   private void OnNotificationClicked(ReceivedNotification notification) {
		//Received the notification in notification Center, no action.
		//Log in to analytics.
		AnalyticsController.LogEvent(AnalyticsEvents.NotificationClicked.ToString());
   }
 
   private void OnNotificationsReceived(IList<ReceivedNotification> receivedNotifications) {
   }

  private void CreateScheduledNotifications() {
    Manager.Instance.SetNotificationsEnabled(true);

	// Offsets count from the start date, and the end date is start + 23 days. With 10 days left,
	// offsets 13 to 23 get scheduled. After the end, the start value is above 23 and nothing is
	// scheduled. Each offset is also used as its notification id.
	for (int day = 23-remainingDays; day <= 23; day++) {
		// The integer Range excludes its upper bound, so this picks from 1 to Count. With seven
		// entries every pick is an existing key.
		int randomIndex = UnityEngine.Random.Range(1,stringDictionary.Count + 1);
		stringDictionary.TryGetValue (randomIndex, out notificationText);
		Manager.Instance.ScheduleNotification(ramazanDateStart2016.AddDays(day), "Run Sheeda Run", notificationText, day);
	}
  }

   protected IEnumerator SendRegistrationId(string userId, string providerName, string registrationId) {
		
		string m_webServerAddress = string.Empty;
		
		// Distro mode posts to the live address, and every other mode posts to the debug address.
		if(ProdDebug.CurrentLogMode == LogMode.Distro){
			m_webServerAddress = m_webServerAddressLive;
		}
		else{
			m_webServerAddress = m_webServerAddressDebug;
		}
		
     if(string.IsNullOrEmpty(m_webServerAddress)) {
       m_initializeText = "Unable to send the registrationId: please fill the running demo server address";
       yield break;
     }
 
     m_initializeText = "Sending registrationId...\nPlease make sure the example server is running as " + m_webServerAddress;
 
     WWWForm webForm = new WWWForm();
     Dictionary<string, string> headers = webForm.headers;
     headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("USERNAME" + ":" + "PASSWORD"));
 
     webForm.AddField("uid", userId);
     webForm.AddField("provider", providerName);
     webForm.AddField("id", registrationId);
     // Read after all three fields are added, so the body carries uid, provider and id.
     byte[] data = webForm.data;
 
     WWW post = new WWW(m_webServerAddress, data, headers);
     // Suspends the coroutine until the request finishes.
     yield return post;

     // On error, SendRegID is left unchanged. If the key was absent, the next launch subscribes
     // and tries again.
     if(post.error != null) {
       m_initializeText = "SendRegistrationIdCoroutine Error\n" + post.error + " " + post.text;
     }
     else {
       m_initializeText = "SendRegistrationIdCoroutine Else\n" + post.text;
	   AnalyticsController.LogEvent(AnalyticsEvents.RegistrationSucessfull.ToString());
		
		PlayerPrefs.SetInt("SendRegID",2);

     }
   }
 }
