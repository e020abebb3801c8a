/*
 * Holds one serialisable notification: its text, priority, the menus it may appear in, its button
 * callbacks, and an optional tag with a sequence index. NotificationController creates these,
 * saves whole lists of them to disk, and filters and sorts them by menu, tag and priority.
 */
using System;

[Serializable]
public class Popup
{
	public string Title;
	public string paragraph;
	public int priority;
    public Menus [] menu;

    public CallBackFunction [] functionsList;

    public NotificationCharacters selectedCharacter;
    
    public NotificationIcons selectedIcon;

	public string popupTag;
	public int tagIndex;

    /// <summary>
    /// Makes one-element menu and callback arrays, so the popup has a single slot in each.
    /// </summary>
    public Popup()
    {
        menu = new Menus [1];
        selectedCharacter = NotificationCharacters.Friend;
        functionsList = new CallBackFunction[1];

		popupTag = null;
		tagIndex = 0;
    }

    public Popup(Menus [] m, string t, string p, NotificationCharacters Notifchar, NotificationIcons NotifIcon, int piority, string Tag, params CallBackFunction[] actionlist)
    {
        menu = m;
        Title = t;
        paragraph = p;
        priority = piority;
        selectedCharacter = Notifchar;
        selectedIcon = NotifIcon;
        popupTag = Tag;

        if (actionlist.Length != 0)
        {
            functionsList = actionlist;
        }
        else
        {
            // With no action given, the one button only closes, as with the default constructor.
            functionsList = new CallBackFunction[1];
        }

    }

    /// <summary>
    /// Overloads Equals rather than overriding it. It returns true when the given menu is any
    /// element of the menu array.
    /// </summary>
    public bool Equals(Menus obj)
    {
        foreach (Menus popupMenu in menu)
        {
            if (obj == popupMenu)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// A match means the given tag contains the stored tag as a substring, not that the two are
	/// equal. An untagged popup never matches.
	/// </summary>
	public bool FindByTag(string tag)
	{
		if (popupTag == null)
			return false;

		if (tag.Contains(popupTag)) 
			return true;

		return false;
	}

	/// <summary>
	/// Used by the priority comparer; it reads and writes the priority field.
	/// </summary>
	public int Priority
	{
		get{return priority;}
		set{priority = value;}
	}
	public override string ToString ()
	{
		return string.Format ("[Popup: Title={0}]", Title);
	}
  

   }
