/*
 * Keeps a prioritised queue of popup notifications in a static list that is saved to a binary file
 * after every change. init finds the popup menu and reloads any saved list; registerNotification
 * adds entries, pullNotification shows one that matches a menu, and the remove and clear methods
 * trim the list. Tags group entries: a repeated tag either replaces the first match or gets the
 * next tagIndex. After a popup is shown, further pulls return false until
 * setIsNotificationPopupAllowed(true) is called.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NotificationController : MonoBehaviour
{
    #region Memebers

    public NotificationController()
    {
    }

    private static PopupMenu hPopupMenu;
	private static bool isNotificationPopupAllowed = true;
	private static List<Popup> notificaionList=null;
	private static string FilePath = Application.persistentDataPath+"//Notifications.bin";

    #endregion

    #region Public Methods
    /// <summary>
    /// Must run before pullNotification, which is the only other reader of hPopupMenu. A saved list
    /// replaces the empty one.
    /// </summary>
    public static void init()
	{
        hPopupMenu = GameObject.Find("GUIGroup/MenuGroup/PopupGeneric").GetComponent<PopupMenu>();

		notificaionList = new List <Popup> ();
		//if bin obj file exists load the list
		if (System.IO.File.Exists (FilePath)) 
			notificaionList = BinarySerialization.ReadFromBinaryFile <List <Popup>> (FilePath);
	}

	/// <summary>
	/// Wraps the single menu in an array and always replaces a duplicate tag.
	/// </summary>
	public static void registerNotification(Menus menu,string Title,string paragraph,NotificationCharacters character,int piority,string IDTag
	                                        ,params CallBackFunction[] actionlist)
	{
		Menus [] menuList = { menu };
		registerNotification(menuList,Title,paragraph,character,piority,IDTag,true,actionlist);
	}

    public static void registerNotification(Menus[] menu, string Title, string paragraph, NotificationCharacters character, int piority, string IDTag, bool overrideIfDuplicate
                                        , params CallBackFunction[] actionlist)
    {
        if (notificaionList == null)
            notificaionList = new List<Popup>();

		bool isExistTag = false;
		int selectedIndex = 0;

		//check if tag is exist
		for (selectedIndex = 0; selectedIndex < notificaionList.Count ; selectedIndex++ )
		{
			isExistTag = notificaionList[selectedIndex].FindByTag(IDTag);
			if(isExistTag)
				break;
		}
		   
		Popup notificationPoPup = new Popup(menu, Title, paragraph, character, NotificationIcons.icon1, piority, IDTag, actionlist);

		// Override removes only that first match. Otherwise the new entry takes the highest
		// matching tagIndex plus one; matches with tagIndex 0 and 2 give 3.
		if (isExistTag && overrideIfDuplicate)
			notificaionList.RemoveAt(selectedIndex);
		else if (isExistTag && !overrideIfDuplicate)
		    notificationPoPup.tagIndex = getLastIndex(IDTag)+1;

        notificaionList.Add(notificationPoPup);
		
        ProdDebug.Log("RSR: Notification Registered. [ Total: "+notificaionList.Count+" ] " +
            "Menu: " + menu + ", Title: " + Title + ", Buttons: " + actionlist.Length,LogMode.Distro);

		BinarySerialization.WriteToBinaryFile <List <Popup>> (FilePath, notificaionList, false);
    }

    public static int getRegistereNotificationsCount()
    {
        if (notificaionList != null)
            return notificaionList.Count;

        // -1 separates "not yet initialised" from an empty list.
        return -1;
    }
	private static int getLastIndex(string tag)
	{

		// Starting at 0 means that when every match has tagIndex 0, the result is 0 and the new
		// entry gets 1.
		int lastIndex = 0;
		for (int selectedIndex = 0; selectedIndex < notificaionList.Count; selectedIndex++)
		{
			if((notificaionList[selectedIndex].FindByTag(tag)) 
			   && (notificaionList[selectedIndex].tagIndex > lastIndex)) {

				lastIndex =  notificaionList[selectedIndex].tagIndex;
			}
		}

		return lastIndex;

	}

	public static bool pullNotification(Menus menu)
	{
		if (notificaionList == null  || !isNotificationPopupAllowed)
			return false;

		//filter notifications by menu
		List <Popup> activeNotifications = new List <Popup> ();
		foreach(Popup p in notificaionList)
		 if (p.Equals(menu))
			activeNotifications.Add (p);

		if (activeNotifications.Count == 0)
			return false;

		//sort notifications by piority
		activeNotifications.Sort (ComparePopupsByPriority);

		//retrieve notification
		Popup activePopup = activeNotifications [0];
		// A shown notification is removed and saved away, so it is never shown twice.
		notificaionList.Remove (activeNotifications [0]);

		hPopupMenu.ShowPopUp (activePopup);

	
		BinarySerialization.WriteToBinaryFile <List <Popup>> (FilePath, notificaionList, false);

		// Blocks further pulls until a caller sets the flag back to true.
		setIsNotificationPopupAllowed (false);
		return true;
    }

    public static void clearNotificationList()
    {
        notificaionList.Clear();

        BinarySerialization.WriteToBinaryFile<List<Popup>>(FilePath, notificaionList, false);
    }

    public static void RemoveNotificationByTag(string TagID)
    {
        List<int> selectedIndexList = new List<int>();
        for (int i = 0; i < notificaionList.Count; i++)
        {
            if (notificaionList[i].FindByTag(TagID))
                selectedIndexList.Add(i);
        }

        // Removing from the highest index down keeps the lower stored indices valid.
        selectedIndexList.Reverse();
        foreach (int index in selectedIndexList)
        {
            notificaionList.RemoveAt(index);
        }

        BinarySerialization.WriteToBinaryFile<List<Popup>>(FilePath, notificaionList, false);
    }

	/// <summary>
	/// Compares piority of the notifications
	/// </summary>
	//<returns>result of the comparsion</returns>
	private static int ComparePopupsByPriority(Popup x, Popup y)
	{
		// Null entries sort before any non-null entry.
		if (x == null)
		{
			if (y == null)
			{
				return 0;
			}
			else
			{
				return -1;
			}
		}
		else 
		{
			if (y == null)
				return 1;
		}

		int result = x.Priority.CompareTo(y.Priority);
		
		if (result != 0)
			return result;

		return 0;
	}

	public static void setIsNotificationPopupAllowed(bool givenValue)
	{
		isNotificationPopupAllowed = givenValue;
	}

	public static bool getIsNotificationPopupAllowed()
	{
		return isNotificationPopupAllowed;
	}
    #endregion
}
