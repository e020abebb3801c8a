using UnityEngine;

/// <summary>
/// Generic notification popup with up to three action buttons, themed by the character chosen for
/// the popup.
/// </summary>
public class PopupMenu : MonoBehaviour {
	private int numberOfButtons = 3;
	private Transform[] buttons;
	private UILabel[] buttonsLabels;
	private UILabel titleText;
	private UILabel paragraphText;
    private UISprite[] Characters;
    private UITexture[] Icons;

	private Popup CurrentPopup;

	private Vector3 oneButton;
	private Vector3[] twoButtons;
	private Vector3[] threeButtons;

    private float resLerp;

    private MenuScript hMenuScript;
    private NotificationSystemActionHandler hNotificationSystemActionHandler;

    /// <summary>
    /// Indexed by the numeric value of each popup function. The entry order must follow that
    /// enumeration's order.
    /// </summary>
    private string[] buttonTextLsit = { "",        //NA
                                         "Share",   //GetCoins
                                         "Share",   //UnlockMagnet
                                         "Login",   //sign in 
                                         "Run",     // go run!       
                                         "Go!",         //chest
                                         "Go!",         //gems        
                                         "Go!",         //login
                                         "Go!",         //goDuelKeep        
                                         "Go!",     //special
                                         "Go!",     //goDuel
                                         "Go!",         //goMission        
                                         "Go!",     //goDailyChallenge        
                                         "Shop",        //GoToShop
											"Shop",        //GoToShop
											"Map",         //goToMap
											"Test"         //testNotificationType
    };

    /// <summary>
    /// Indexed by NotificationCharacters. Its six entries match the six character sprites found in
    /// Start.
    /// </summary>
    private Color[] characterColors = { new Color(217f / 255f, 109f / 255f, 58f / 255f),//Sam
                                      new Color(236f / 255f, 178f / 255f, 0f / 255f),//Pam
                                      new Color(215f / 255f, 93f / 255f, 127f / 255f),//Teezy
                                      new Color(144f / 255f, 194f / 255f, 238f / 255f),//Tom
                                      new Color(203f / 255f, 44f / 255f, 26f / 255f),//Richard
                                      new Color(108f / 255f, 60f / 255f, 172f / 255f) //Tabela
                                    };

    /// <summary>
    /// Fixed colour for the second and third buttons, whatever the character.
    /// </summary>
    private Color secondaryButtonColor = new Color(173f / 255f, 200f / 255f, 0f / 255f); 

    void Start () {
        hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
        hNotificationSystemActionHandler = GameObject.Find("Controllers").GetComponent<NotificationSystemActionHandler>();

        NotificationController.init();

		buttons = new Transform[numberOfButtons];
		buttonsLabels = new UILabel[numberOfButtons];
		for(int i=0;i<numberOfButtons;i++)
		{
			buttons[i] = transform.Find("Buttons/button"+(i+1));
			buttonsLabels[i] = buttons[i].Find("Label").GetComponent<UILabel>();
		}
		titleText = transform.Find ("Text/title").GetComponent<UILabel> ();
		paragraphText = transform.Find ("Text/body").GetComponent<UILabel> ();

		//get the position for the presets and store it, might be adjustible 
		oneButton = transform.Find ("ButtonPosGroup/oneButtons/p1").localPosition;
		twoButtons = new Vector3[2];
		threeButtons = new Vector3[3];
		for(int i =0;i<twoButtons.Length;i++)
		{
			twoButtons[i] = transform.Find ("ButtonPosGroup/twoButtons/p"+(i+1)).localPosition;
		}
		for(int i =0;i<threeButtons.Length;i++)
		{
			threeButtons[i] = transform.Find ("ButtonPosGroup/threeButtons/p"+(i+1)).localPosition;
		}

        // Child sprites are found by each NotificationCharacters name, so the scene's child names
        // must match the enum names.
        Characters = new UISprite[6];
        for(int i = 0; i< Characters.Length;i++)
        Characters[i] = transform.Find("Visual/characters/" + ((NotificationCharacters)i).ToString()).GetComponent<UISprite>();
	}
    /// <summary>
    /// external 
    /// </summary>
    /// <param name="popupToShow"></param>

    public void ShowPopUp(Popup popupToShow)
    {
        // A function list of length one gives the one-button layout (a Popup always holds at least
        // one). Lists longer than three leave the buttons as they were.
        int popupLength = popupToShow.functionsList.Length;

        //set the buttons
        if (popupLength <= 1)
        {//one button
            setOneButtonPopup(popupToShow.Title, popupToShow.paragraph, buttonTextLsit[(int)popupToShow.functionsList[0]]);
        }
        else if (popupLength == 2)
        {//two buttons
            setTwoButtonsPopup(popupToShow.Title, popupToShow.paragraph, buttonTextLsit[(int)popupToShow.functionsList[0]], buttonTextLsit[(int)popupToShow.functionsList[1]]);
        }
        else if (popupLength == 3)
        {
            setThreeButtonsPopup(popupToShow.Title, popupToShow.paragraph, buttonTextLsit[(int)popupToShow.functionsList[0]], buttonTextLsit[(int)popupToShow.functionsList[1]], buttonTextLsit[(int)popupToShow.functionsList[2]]);
        }

        //Show selected caharacter visual
        selectCharacter(popupToShow.selectedCharacter);

        CurrentPopup = popupToShow;
        hMenuScript.showGenericPopup();
    }
    /// <summary>
    /// the main Button handler
    /// </summary>
    /// <param name="ButtonIndex"></param>
	public void buttonHandler(int ButtonIndex)
	{
        hMenuScript.closeGenericPopup();
        // The blank button only closes the popup and runs no action.
        if (ButtonIndex != (int)PopupButtonHandler.ButtonEvent.Blank)
            hNotificationSystemActionHandler.ActionFunction(CurrentPopup.functionsList[ButtonIndex]);
	}
    /// <summary>
    /// call to crreate one button popup
    /// </summary>
    /// <param name="titleString"></param>
    /// <param name="bodyString"></param>
    /// <param name="buttonString"></param>
    private void setOneButtonPopup(string titleString, string bodyString, string buttonString)
    {
        //buttton one properties
        buttons[0].localPosition = oneButton;

        //disable buttons two and three
        buttons[1].localPosition = new Vector3(0, 1000, 0);
        buttons[2].localPosition = new Vector3(0, 1000, 0);


        buttonsLabels[0].text = buttonString;

        titleText.text = titleString;
        paragraphText.text = bodyString;
    }
    /// <summary>
    /// call to crreate two button popup
    /// </summary>
    /// <param name="titleString"></param>
    /// <param name="bodyString"></param>
    /// <param name="button1String"></param>
    /// <param name="button2String"></param>
    private void setTwoButtonsPopup(string titleString, string bodyString, string button1String, string button2String)
    {
        //buttton one properties
        buttons[0].localPosition = twoButtons[0];
        buttonsLabels[0].text = button1String;

        //button two properties
        buttons[1].localPosition = twoButtons[1];
        buttonsLabels[1].text = button2String;

        //disable button three
        buttons[2].localPosition = new Vector3(0, 1000, 0);

        titleText.text = titleString;
        paragraphText.text = bodyString;
    }
    /// <summary>
    /// call to crreate three button popup
    /// </summary>
    /// <param name="titleString"></param>
    /// <param name="bodyString"></param>
    /// <param name="button1String"></param>
    /// <param name="button2String"></param>
    /// <param name="button3String"></param>
    private void setThreeButtonsPopup(string titleString, string bodyString, string button1String, string button2String, string button3String)
    {
        //buttton one properties
        buttons[0].localPosition = threeButtons[0];
        buttonsLabels[0].text = button1String;

        //button two properties
        buttons[1].localPosition = threeButtons[1];
        buttonsLabels[1].text = button2String;

        //button three properties
        buttons[2].localPosition = threeButtons[2];
        buttonsLabels[2].text = button3String;


        titleText.text = titleString;
        paragraphText.text = bodyString;
    }
    /// <summary>
    /// select character to show and set the colorScheme
    /// </summary>
    /// <param name="index"></param>
    private void selectCharacter(NotificationCharacters index)
    {
        //hide all visuals
        for (int i =0;i<Characters.Length;i++)
        {
            Characters[i].enabled = false;
        }
        //set the theme color
        titleText.color = characterColors[(int)index];
        transform.Find("Visual/WindowBG").GetComponent<UISprite>().color = characterColors[(int)index];
        transform.Find("Visual/characters/charBG").GetComponent<UISprite>().color = characterColors[(int)index];
        
        buttons[1].GetComponent<UISprite>().color = secondaryButtonColor;
        buttons[2].GetComponent<UISprite>().color = secondaryButtonColor;

        //show selected visual
        Characters[(int)index].enabled = true;
    }
}
