using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharactersTabScript : MonoBehaviour {

	public enum CharactersMenuViews {
		CharacterSelect,
		Costumes,
		Accesories
	}
	public Transform center;
	public Transform charGroup;
	SwipeControls swipe;

	// Rotation
	public float radious = 5f;

	public float speed = 2f;
	private float priviousYRot;
	private float currentYRot;
	private float sliceRotPercentage;
	private float LerpYRot;

	// Char related vars
	private int previousSelectedIndex;
	private int selectedIndex;
	Vector3 unselectedScale = new Vector3 (0.5f, 0.5f, 0.5f);
	Vector3 selectedScale = new Vector3 (1.3f, 1.3f, 1.3f);
	private Transform[] charList;

	// UI
	private GameObject buyEquipButton;
	private UILabel uilCost;
	private Transform coinIcon;
	private Transform ballIcon;
	private UILabel uilCharacterName;
	private UILabel uilDescription;

	// Character properties
	private int characterCount = 3;
	CharacterCharacter[] characterInfo;
	GameController hGameController;
	MenuScript hMenuScript;
	ShopScript hShopScript;
	PlayerController hPlayerController;
	
	// Buttons
	Transform[] DiscriptionButtonList;
	Transform[] ButtonList;

	//Tween stuff
	struct TweenObject
	{
		public Vector3 start;
		public Vector3 end;
		public Transform transform;
		Vector3 Direction;
		float amount;
		public TweenObject(Transform t, Vector3 dir, float mag, bool reverse = false)
		{
			transform = t;
			Direction = dir;
			amount = mag;
			if (!reverse)
			{
				start = t.localPosition;
				end = start + dir * mag;
			}
			else
			{
				end = t.localPosition;
				start = end + dir * mag;
			}
		}
	}
	private List<TweenObject> charecterMenuTweenIn;
	private List<TweenObject> charecterMenuTweenOut;
	private List<TweenObject> costumesMenuTweenIn;
	private List<TweenObject> costumesMenuTweenOut;
	private List<TweenObject> accesoriesMenuTweenIn;
	private List<TweenObject> accesoriesMenuTweenOut;
	public Transform CostumeitemPrefab;
	public Transform AccessoryItemPrefab;
	public AnimationCurve tweenAnimCurve;
	CharactersMenuViews activeView;
	bool charSelected = false;

	/// <summary>
	/// Starter for the mono bihaviour, its excuted only when the init is called the first time since the Monobehavor never wakes
	/// </summary>
	private void selfStart()
	{
		hMenuScript = GameObject.Find ("GUIGroup/MenuGroup").GetComponent<MenuScript> ();
		hShopScript = GameObject.Find ("GUIGroup/MenuGroup/Shop").GetComponent<ShopScript> ();
		hGameController = GameObject.Find ("Player").GetComponent<GameController> ();
		hPlayerController = GameObject.Find ("Player").GetComponent<PlayerController> ();
		swipe = transform.GetComponent<SwipeControls> ();
		uilCost = transform.Find ("DescriptionGroup/CostGroup/Text_Cost").GetComponent<UILabel> ();
		coinIcon = transform.Find ("DescriptionGroup/CostGroup/Icon_Coin");
		ballIcon = transform.Find ("DescriptionGroup/CostGroup/Icon_Ball");
		uilCharacterName = transform.Find ("DescriptionGroup/Text_Name").GetComponent<UILabel> ();
		uilDescription = transform.Find ("DescriptionGroup/Text_Description").GetComponent<UILabel> ();
		
		// charList is sized from charGroup while characterInfo is sized from the controller's
		// count. Both loops below index them with the same i, so the two counts are expected to
		// match.
		charList = new Transform[charGroup.childCount];

		characterCount = hGameController.getCharactersCount ();
		characterInfo = new CharacterCharacter[characterCount];
		
		DiscriptionButtonList = new Transform[characterCount ];
		
		for (int i = 0; i < characterCount; i++) {
			// Button children are looked up by the OwnershipState name of i - 1, so index 0 maps
			// to the state whose value is -1. setButton relies on this by indexing with (int)state
			// + 1.
			DiscriptionButtonList[i] = transform.Find ("DescriptionGroup/Buttons/" + (OwnershipState)(i - 1));
		}
		
		for (int i = 0; i < characterCount; i++) {
			characterInfo[i] = hGameController.getCharacterCharacter(i);
		}

		for (int i = 0; i < charGroup.childCount; i++) {
			charList[i] = charGroup.GetChild(i);
			
			// An equipped skin ID of -1 means no skin has been chosen for this character. In that
			// case its first costume is shown, so every character needs at least one costume.
			if (hGameController.getCurrentEquippedSkinFor(i).ID != -1)
				hMenuScript.displayGUICharacter (hGameController.getCurrentEquippedSkinFor(i).ID,  charList[i], Vector3.zero, new Vector3(0, 180, 0), Vector3.one);
			else
				hMenuScript.displayGUICharacter (characterInfo[i].costumes[0].ID,  charList[i], Vector3.zero, new Vector3(0, 180, 0),  Vector3.one);
		}

		ButtonList = new Transform[5];
		ButtonList [0] = transform.Find ("Buttons/character");
		ButtonList [1] = transform.Find ("Buttons/costume");
		ButtonList [2] = transform.Find ("Buttons/accessories");
		ButtonList [3] = transform.Find ("Buttons/Icon_LeftArrow");
		ButtonList [4] = transform.Find ("Buttons/Icon_RightArrow");
		// This runs before setPos, and setPos replaces selectedIndex with the equipped character
		// and refreshes the info panel again.
		displayCharacterInfo (selectedIndex);
		
		setPos ();
		
		// Index 0 is the button for state value -1 and gets the buy handler. Index 1 is the button
		// for state value 0 and gets the equip handler, so the enum order must keep matching these
		// names.
		UIEventListener.Get (DiscriptionButtonList[0].gameObject).onClick += buyCharacter;
		UIEventListener.Get (DiscriptionButtonList[1].gameObject).onClick += EquipCharacter;
		
		for (int i = 0; i < ButtonList.Length; i++) {
			UIEventListener.Get (ButtonList [i].gameObject).onClick += MenuSelectorButtons;
		}

		// tweenInit reads ButtonList, so it has to run after the array is filled.
		tweenInit();
	}

	
	/// <summary>
	/// Inti the this tab script
	/// </summary>
	public void init()
	{
		// If Selfstart was nevver excuted start it once
		if (characterInfo == null) {selfStart ();}
		else
		{
			// Reset diplayed tab the character select
			setPos ();
			activeView = CharactersMenuViews.CharacterSelect;
			// This snaps the UI to the character-select layout without animating. Out runs first
			// so the In targets win on elements that share a transform, such as DescriptionGroup.
			MoveAllOutSingleFrame(CharactersMenuViews.CharacterSelect);
			MoveAllInSingleFrame(CharactersMenuViews.CharacterSelect);
			charSelected = false;
			// LerpYRot is synced to the target so the next rotation lerp starts from the resting
			// angle and not from a half-finished value.
			LerpYRot = currentYRot ;
			center.localEulerAngles = new Vector3(center.localEulerAngles.x, LerpYRot, center.localEulerAngles.z);
			for (int i = 0; i < charList.Length; i++) {
				charList[i].position = center.GetChild(i).position;
			}
		}

		// Stop the fuck if there are no chars
		if (characterInfo == null) { return; }

		// Set the chars to their right skins
		for (int i = 0; i < charGroup.childCount; i++) {
			charList[i] = charGroup.GetChild(i);
			if (hGameController.getCurrentEquippedSkinFor(i).ID != -1)
				hMenuScript.displayGUICharacter (hGameController.getCurrentEquippedSkinFor(i).ID,  charList[i], Vector3.zero, new Vector3(0, 180, 0), Vector3.one);
			else
				hMenuScript.displayGUICharacter (characterInfo[i].costumes[0].ID,  charList[i], Vector3.zero, new Vector3(0, 180, 0),  Vector3.one);
		}
		// The costume list is rebuilt for the current selection on every call after the first.
		StopCoroutine("initLists");
		StartCoroutine("initLists");
	}

	void Update()
	{
		// Allow key / swip controlls
		if (activeView == CharactersMenuViews.CharacterSelect && hMenuScript.getCurrentMenu() == Menus.Shop) {

			float yMousePosition = Input.mousePosition.y;
			SwipeDirection dir = swipe.getSwipeDirection ();
			
			// Input is only accepted while the pointer is in the middle band of the screen,
			// between 30% and 70% of its height. On a 1000 px screen that is y from 300 to 700,
			// which keeps swipes on the lists and header from turning the carousel.
			if (yMousePosition / Screen.height > .3f && yMousePosition / Screen.height < .7f) {
				// A swipe to the right turns the carousel the same way as the left arrow key.
				if (Input.GetKeyUp (KeyCode.LeftArrow) || dir == SwipeDirection.Right) {
					rotateSlice (-1f);
				}else if (Input.GetKeyUp (KeyCode.RightArrow) || dir == SwipeDirection.Left) {
					rotateSlice (1f);
				}
			}
		}
	}

	/// <summary>
	/// Menuselectors the buttons.
	/// </summary>
	/// <param name="go">Go.</param>
	private void MenuSelectorButtons(GameObject go) {
		if (go.transform == ButtonList[0]) {
			// player / characters
			changeView (CharactersMenuViews.CharacterSelect);
			if (hGameController.getCurrentEquippedSkinFor(selectedIndex).ID != -1)
				hMenuScript.displayGUICharacter (hGameController.getCurrentEquippedSkinFor(selectedIndex).ID,  charList[selectedIndex],  Vector3.zero, new Vector3(0, 180, 0),  Vector3.one);
		} 
		else if (go.transform == ButtonList[1]) {
			// costumes item selct === the shop script instantiate the costumes bevore the swipe can acctualy be usesd
			// so check for the state of the active char and traffic or dont allow the menu to swtih to costumes
			if (hGameController.getCharacterCharacter (selectedIndex).ownershipState == OwnershipState.Owned ||
			    hGameController.getCharacterCharacter (selectedIndex).ownershipState == OwnershipState.Equipped) {
				StopCoroutine ("initLists");
				StartCoroutine ("initLists");
				changeView (CharactersMenuViews.Costumes);
			}
		} 
		else if (go.transform == ButtonList[3]) {rotateSlice (1f);} 
		else if (go.transform == ButtonList[4]) {rotateSlice (-1f);}
	}

	/// <summary>
	/// Rotate the slice to a specific drection
	/// </summary>
	/// <param name="direction">Direction.</param>
	private void rotateSlice (float direction) {
		// Clamp the rotation amount to one char
		sliceRotPercentage = Mathf.Abs(direction);
		
		// Rotation of the diesplayed char
		int count = center.childCount;
		// This uses integer division, so with 3 children each step is 120 degrees. With 7 children
		// it would be 51 degrees, not 51.43, so the angles would drift from the slot positions.
		int angleDiff = 360/count;
		priviousYRot = currentYRot;
		// A turn still running is stopped, and the character it was shrinking takes its end scale.
		StopCoroutine ("rotationUpdate");
		if (previousSelectedIndex != selectedIndex) {charList[previousSelectedIndex].localScale = unselectedScale;}
		previousSelectedIndex = selectedIndex;
		
		if (direction > 0) {
			// The index wraps at a literal 3 rather than at count, so this assumes exactly three
			// carousel slots.
			selectedIndex = (selectedIndex + 1) %3;
			currentYRot = priviousYRot + angleDiff * Mathf.Abs (direction);
		} else {
			// In C#, % keeps the sign of its operand, so (0 - 1) % 3 is -1. The next line remaps
			// that result to 2.
			selectedIndex = (selectedIndex - 1) % 3;
			currentYRot = priviousYRot - angleDiff * Mathf.Abs (direction);
		}
		if (selectedIndex < 0) {selectedIndex = 2;}
		
		// Display the according info for the now selected char
		displayCharacterInfo (selectedIndex);
		
		// Start / Refresh rotation
		
		StartCoroutine ("rotationUpdate");

	}

	/// <summary>
	/// Updates and lerps the rotation of all the slice
	/// </summary>
	/// <returns>The update.</returns>
	IEnumerator rotationUpdate () {
		// Local data
		Vector3 centerRot = center.localEulerAngles;
		// The lerp starts from the last shown angle, not from priviousYRot, so a turn that begins
		// mid-animation continues smoothly.
		float startingRot = LerpYRot;
		float lerpTime = 0f;

		// Scaling
		Vector3 selectedStartingScale = charList[selectedIndex].localScale;
		Vector3 previousStartingScale = charList[previousSelectedIndex].localScale;
		
		// Update every frame until it is done
		while (lerpTime < 1) {
			// The first step waits one frame, so even lerpTime 0 is never applied. At speed 2 the
			// turn takes about half a second.
			yield return new WaitForEndOfFrame();
			
			// Incerase the lerp timer
			lerpTime += Time.deltaTime * speed;
			
			// Lerp rotation to target
			LerpYRot = Mathf.Lerp (startingRot, currentYRot, lerpTime);
			
			centerRot.y = LerpYRot;
			center.localEulerAngles = centerRot;

			for (int i = 0; i < charList.Length; i++) {
				charList[i].position = center.GetChild(i).position;
			}

			// Lerp the scale of the chars
			charList[selectedIndex].localScale = Vector3.Lerp (selectedStartingScale, selectedScale * sliceRotPercentage, lerpTime);
			charList[previousSelectedIndex].localScale = Vector3.Lerp (previousStartingScale, unselectedScale, lerpTime);
		}
		// Setting the exact target at the end removes the overshoot left when lerpTime passes 1.
		// Mathf.Lerp clamps t, so the last frame is already at the end.
		centerRot.y = currentYRot;
		center.localEulerAngles = centerRot;
	}

	/// <summary>
	/// Buys the character
	/// </summary>
	/// <param name="button">Button.</param>
	private void buyCharacter(GameObject button) {
		// cost.premiumCurrencyReward chooses which wallet pays. When the balance is too low, the
		// IAP popup is opened with the full cost.
		if (characterInfo[selectedIndex].cost.premiumCurrencyReward) {
			if (hGameController.getUserPremiumCurrency() >= characterInfo[selectedIndex].cost.amount)
			{
				hGameController.updateUserPremiumCurrency (-characterInfo[selectedIndex].cost.amount);
				buyCharacterCommon();
			}
			else
			{
				ShowIAPMenu(characterInfo[selectedIndex].cost.amount,true);
			}
			
		}  
		else if (!characterInfo[selectedIndex].cost.premiumCurrencyReward)
		{
			if (hGameController.getUserStandardCurrency() >= characterInfo[selectedIndex].cost.amount)
			{
				hGameController.updateUserStandardCurrency (-characterInfo[selectedIndex].cost.amount);
				buyCharacterCommon();
			}
			else
			{
					ShowIAPMenu(characterInfo[selectedIndex].cost.amount,false);

			}
		}
		// This saves even when nothing was bought, and then refreshes the panel so the button
		// matches the new ownership state.
		PlayerPrefs2.save ();

		
		displayCharacterInfo (selectedIndex);
	}

	public void ShowIAPMenu (int cost, bool isPremium)
	{
		hMenuScript.ShowIAPMenu (cost, isPremium, iapPopUpClosed);
		// Scrolling is turned off while the popup is open and turned back on by the close callback
		// that is passed above.
		ListScrollingSwitch (false);
	}

	public void iapPopUpClosed ()
	{
		ListScrollingSwitch (true);
	}

	/// <summary>
	/// Turns the list of the 2 dedicated item lists on and off
	/// </summary>
	private void ListScrollingSwitch (bool state)
	{
		// A list that is not found is skipped, so this can run before the lists exist.
		Transform costumsList = transform.Find ("Lists/Costumes/ScrollArea/grid");
		if (costumsList != null)
		{
			costumsList.parent.GetComponent<UIScrollView>().enabled = state;
		}
		
		Transform accesoriesList = transform.Find ("Lists/Accessories/ScrollArea/grid");
		if (accesoriesList != null)
		{
			accesoriesList.parent.GetComponent<UIScrollView>().enabled = state;
		}
	}
	/// <summary>
	/// Buys the character common.
	/// </summary>
	private void buyCharacterCommon() {
		// set ownership state to purchased
		hGameController.updateEquippedCharacterCharacter (characterInfo [selectedIndex].ID);
		hGameController.setCharacterTexture (hGameController.getCurrentEquippedSkinFor(selectedIndex));
		hPlayerController.instantiateCharacterPrefab (hGameController.instantiateCharacter (hGameController.getCurrentEquippedSkinFor(selectedIndex).ID));
		hShopScript.updateCurrencyOnHeader ();
		// The cached entry is refreshed from the controller after the purchase so the analytics
		// name and the later display use the new state.
		characterInfo [selectedIndex] = hGameController.getCharacterCharacter (selectedIndex);
		
		AnalyticsController.LogEventWithDictionary (AnalyticsEvents.CharacterBought.ToString(), new[] { "Character" }, new[] { characterInfo [selectedIndex].name });
	}

	/// <summary>
	/// Equips the character
	/// </summary>
	/// <param name="button">Button.</param>
	private void EquipCharacter(GameObject button) {
		EquipSelectedCharacter ();
	}

	public void EquipSelectedCharacter ()
	{
		hGameController.updateEquippedCharacterCharacter (selectedIndex);
		CharacterSkin tempSkin = hGameController.getCurrentEquippedSkinFor (selectedIndex);
		
		hGameController.setCharacterTexture (tempSkin);
		hPlayerController.instantiateCharacterPrefab (hGameController.instantiateCharacter (tempSkin.ID));
		characterInfo [selectedIndex] = hGameController.getCharacterCharacter (selectedIndex);
		PlayerPrefs2.save ();
		
		displayCharacterInfo (selectedIndex);
	}


	/// <summary>
	/// Displayes the character info
	/// </summary>
	/// <param name="id">Id.</param>
	private void displayCharacterInfo (int id) {
		// refresh character information
		for (int i = 0; i < characterCount; i++) {
			// All entries are reloaded from the controller on every display, so a change made
			// elsewhere shows up here.
			characterInfo[i] = hGameController.getCharacterCharacter(i);
		}
		
		// highlight price label's currency icon
		if (characterInfo[id].cost.premiumCurrencyReward) {
			coinIcon.gameObject.SetActive (false);
			ballIcon.gameObject.SetActive (true);
		} else {
			coinIcon.gameObject.SetActive (true);
			ballIcon.gameObject.SetActive (false);
		}
		
		// highlight color
		Color iconColor = ButtonList[1].GetComponent <UISprite>().color;
		// The check uses selectedIndex rather than id. All callers pass selectedIndex, so the two
		// are the same. For an owned character the price text is replaced by the Owned text.
		if (hGameController.getCharacterCharacter (selectedIndex).ownershipState != OwnershipState.NotOwned) {
			iconColor.a = 1f;
			uilCost.text = hMenuScript.getLocalizedUIText (MenuScript.UITexts.Owned);
		}
		else { 
			// The costume button is hidden by setting its alpha to 0, not by deactivating it, so
			// it still receives clicks. MenuSelectorButtons blocks the action for characters that
			// are not owned.
			iconColor.a = 0f; 
			uilCost.text = characterInfo[id].cost.amount.ToString ();
		}
		ButtonList[1].GetComponent <UISprite>().color = iconColor;
		
		// display name and description
		uilCharacterName.text = characterInfo[id].name;
		uilDescription.text = characterInfo[id].description;
		
		// set button
		setButton (characterInfo[id].ownershipState);
	}

	private void setButton (OwnershipState state) {
		// disable all
		for (int i = 0; i < DiscriptionButtonList.Length; i++) {
			DiscriptionButtonList[i].gameObject.SetActive (false);
		}
		// enable by state
		DiscriptionButtonList[(int)state + 1].gameObject.SetActive (true);
	}

	/// <summary>
	/// Setups the character positions
	/// </summary>
	private void setPos()
	{
		// Local variables
		Vector3 centerRot = center.localEulerAngles;

		// Setup the circle and rotation
		int count = center.childCount;
		// The circle points are computed around center's local position but assigned as local
		// positions of center's own children. With center at its origin only the radius matters.
		Vector3[] points = DrawCirclePoints(count, radious, center.localPosition);
		
		// Set the center.y
		currentYRot = 0;
		
		// Set all Points in a circle and the rotation
		for (int i = 0; i < count; i++) {
			center.GetChild(i).localPosition = points[i];
			charList[i].localPosition = points[i];
		}
		// Set the rotation accordign to how many there are and set all the rotational vars
		int angleDiff = 360/count;
		previousSelectedIndex = selectedIndex;
		selectedIndex = hGameController.getEquippedCharacterID();
		// The resting angle is the equipped index times the slot angle. With 3 slots and the
		// second character equipped, that is 1 × 120 = 120 degrees.
		priviousYRot = currentYRot + angleDiff * selectedIndex;
		centerRot.y = priviousYRot;
		currentYRot = centerRot.y;
		LerpYRot = currentYRot;
		
		center.localEulerAngles = centerRot;
		
		// Display the according info
		displayCharacterInfo (selectedIndex);
		
		for (int i = 0; i < charList.Length; i++) {
			// The carousel characters are separate from the slot transforms and are moved to the
			// slots' world positions after every rotation.
			charList[i].position = center.GetChild(i).position;
			charList[i].localScale = unselectedScale;
		}
		charList[selectedIndex].localScale = selectedScale;
	}
	
	/// <summary>
	/// Draws the circle points.
	/// </summary>
	/// <returns>The circle points.</returns>
	/// <param name="points">Points.</param>
	/// <param name="radius">Radius.</param>
	/// <param name="center">Center.</param>
	Vector3[] DrawCirclePoints(int points, float radius, Vector3 center) {
		float slice = 2 * Mathf.PI / points;
		Vector3[] positions = new Vector3[points];
		for (int i = 0; i < points; i++) {
			float angle = slice * i;
			float newX = center.x + radius * Mathf.Cos(angle);
			// center.y is used for the Z offset and again for the height, so a non-zero Y shifts
			// both.
			float newZ = center.y + radius * Mathf.Sin(angle);
			
			positions[i] = new Vector3(newX, center.y, newZ);
		}
		return positions;
	}

	void tweenInit() {
		charecterMenuTweenIn = new List<TweenObject>();
		charecterMenuTweenOut = new List<TweenObject>();
		costumesMenuTweenIn = new List<TweenObject>();
		costumesMenuTweenOut = new List<TweenObject>();
		accesoriesMenuTweenIn = new List<TweenObject>();
		accesoriesMenuTweenOut = new List<TweenObject>();
		
		// For the In lists, reverse is true, so the recorded end is the current resting position
		// and the start is 50 units off along the direction. For the Out lists, the start is the
		// resting position and the end is off-screen. All positions are captured once, here.
		charecterMenuTweenIn.Add(new TweenObject( transform.Find("DescriptionGroup"), Vector3.down, 50, true));
		charecterMenuTweenIn.Add(new TweenObject( ButtonList[1].transform, Vector3.right, 50, true));
		charecterMenuTweenIn.Add(new TweenObject( ButtonList[4].transform, Vector3.right, 50, true));
		charecterMenuTweenIn.Add(new TweenObject( ButtonList[3].transform, Vector3.left, 50, true));
		
		charecterMenuTweenOut.Add(new TweenObject( transform.Find("DescriptionGroup"), Vector3.down, 50, false));
		charecterMenuTweenOut.Add(new TweenObject( ButtonList[0].transform, Vector3.up, 50, false));
		charecterMenuTweenOut.Add(new TweenObject( ButtonList[2].transform, Vector3.left, 50, false));
		charecterMenuTweenOut.Add(new TweenObject(transform.Find("Lists/Costumes"), Vector3.right, 60, false));
		charecterMenuTweenOut.Add(new TweenObject(transform.Find("Lists/Accessories"), Vector3.down, 60, false));
		
		costumesMenuTweenIn.Add(new TweenObject( ButtonList[0].transform, Vector3.up, 50, true));
		costumesMenuTweenIn.Add(new TweenObject( ButtonList[2].transform, Vector3.left, 50, true));
		costumesMenuTweenIn.Add(new TweenObject(transform.Find("Lists/Costumes"), Vector3.right, 60, true));
		costumesMenuTweenIn.Add(new TweenObject(transform.Find("Lists/Accessories"), Vector3.down, 60, true));

		costumesMenuTweenOut.Add(new TweenObject(ButtonList[1].transform, Vector3.right, 50, false));
		costumesMenuTweenOut.Add(new TweenObject(transform.Find("DescriptionGroup"), Vector3.down, 50, false));
		costumesMenuTweenOut.Add(new TweenObject(ButtonList[4].transform, Vector3.right, 50, false));
		costumesMenuTweenOut.Add(new TweenObject(ButtonList[3].transform, Vector3.left, 50, false));
		
		
		accesoriesMenuTweenIn.Add(new TweenObject( ButtonList[1].transform, Vector3.right, 50, true));
		accesoriesMenuTweenIn.Add(new TweenObject( ButtonList[0].transform, Vector3.up, 50, true));
		accesoriesMenuTweenIn.Add(new TweenObject(transform.Find("Lists/Accessories"), Vector3.down, 60, true));
		
		accesoriesMenuTweenOut.Add(new TweenObject(ButtonList[2].transform, Vector3.left, 50, false));
		accesoriesMenuTweenOut.Add(new TweenObject(transform.Find("DescriptionGroup"), Vector3.down, 50, false));
		accesoriesMenuTweenOut.Add(new TweenObject(transform.Find("Lists/Costumes"), Vector3.right, 60, false));

		// Moving everything out and then back in on this first layout puts the costume and
		// accessory lists off-screen and leaves the character-select elements in place.
		MoveAllOutSingleFrame(CharactersMenuViews.CharacterSelect);
		MoveAllInSingleFrame(CharactersMenuViews.CharacterSelect);
	}

	/// <summary>
	/// Instantiates the costume lists.
	/// </summary>
	/// <returns>The lists.</returns>
	IEnumerator initLists () {
		List<CharacterSkin> selectedCherecterSkins = hGameController.getCharacterSkinFor (selectedIndex);
		GameObject costumeItem = null;
		
		Transform costumeListParent = transform.Find ("Lists/Costumes/ScrollArea/grid");
		UIGrid listGrid = costumeListParent.GetComponent<UIGrid>();
		
		
		// The scroll panel is snapped back to its origin before the items are replaced.
		SpringPanel.Begin(costumeListParent.parent.gameObject, Vector3.zero, 100f);

		// destroy old items
		if (costumeListParent.childCount != 0) {
			List <Transform> gridChiledList = costumeListParent.GetComponent<UIGrid>().GetChildList (); 
			foreach (Transform currChild in gridChiledList) {
				// Destroy is deferred to the end of the frame, so the old items are still children
				// while the new ones are added. Reposition runs only after the loop has yielded at
				// least one frame.
				Destroy (currChild.gameObject);
			}
		}
		// instantiate uiitems of the selected characters skins
		listGrid.enabled = true;
		foreach (CharacterSkin currSkin in selectedCherecterSkins)
		{
			costumeItem = Instantiate (CostumeitemPrefab.gameObject);
			costumeItem.GetComponent<UIDragScrollView>().scrollView = costumeListParent.parent.GetComponent<UIScrollView>();
			
			listGrid.AddChild(costumeItem.transform);
			costumeItem.transform.localScale = new Vector3(1f, 1f, 1f);
			costumeItem.transform.localPosition = Vector3.zero;
			// Init the costume
			costumeItem.GetComponent<ShopCostumeScript>().Init(currSkin, charList[selectedIndex]);
			// One item is created per frame so that building a long list does not stall a single
			// frame.
			yield return new WaitForEndOfFrame();
		}
		
		listGrid.Reposition ();
		
		yield return new WaitForEndOfFrame();
		// Accessories depend on the active costume from the shop script, so they are built only
		// after the costume items have had a frame to initialize.
		instantiateSkinAccessories ();
		SpringPanel.Begin(costumeListParent.parent.gameObject, new Vector3(0, -1, 0),  1f);
	}
	
	/// <summary>
	/// Instantiates the skin accessoryies based on the liste of the shopscript
	/// it does it over a coroutine since we need to make sure taht getCostumesMenuActiveSkin has an intiaited value
	/// over the raw return from the hGameConmtroller, since the accessoires are instatited in context with the list of
	/// Costumues themselve and we need to sorce the DESELECTED cosutme from the SELECTED cosutmes to avoid all kinds of a clustre fuck equip an accessoire the shopscript has no idea about
	/// </summary>
	public void instantiateSkinAccessories () {
		// Stopping the coroutine first means a newer request cancels a rebuild that has not
		// finished, so two rebuilds never fill the grid at once.
		StopCoroutine ("initAccessoriesLists");
		StartCoroutine ("initAccessoriesLists");
	}
	
	IEnumerator initAccessoriesLists () {
		List<CharacterAccessory> selectedCherecterSkinAccessories = hGameController.getCharacterAccessoriesViaSkinID (hShopScript.getCostumesMenuActiveSkin());
		GameObject accessoryItem = null;
		
		Transform AccessoriesListParent = transform.Find ("Lists/Accessories/ScrollArea/grid");
		UIGrid listGrid = AccessoriesListParent.GetComponent<UIGrid>();
		SpringPanel.Begin(AccessoriesListParent.parent.gameObject, Vector3.zero, 100f);
		// destroy old items
		if (AccessoriesListParent.childCount != 0) {
			
			List <Transform> gridChiledList = AccessoriesListParent.GetComponent<UIGrid>().GetChildList ();
			
			foreach (Transform currChild in gridChiledList) {
				// Each destroy waits a frame, and the null check skips items that were already
				// destroyed by an earlier rebuild that was cancelled.
				yield return new WaitForEndOfFrame();
				if (currChild != null)
				{
					currChild.GetComponent<ShopAccessoryRevScript>().deactivateAccessory();
					Destroy (currChild.gameObject);
				}
			}
		}
		
		// instantiate uiitems of the selected characters skins
		listGrid.enabled = true;
		
		if (selectedCherecterSkinAccessories.Count != 0) {
			// Accessories are listed only if the active costume belongs to the selected character.
			// Otherwise the grid stays empty.
			if (hGameController.getCharacterSkin(hShopScript.getCostumesMenuActiveSkin()).characterID == selectedIndex)
			{
				foreach (CharacterAccessory currSkinAccessory in selectedCherecterSkinAccessories)
				{
					accessoryItem = Instantiate (AccessoryItemPrefab.gameObject);
					accessoryItem.GetComponent<UIDragScrollView>().scrollView = AccessoriesListParent.parent.GetComponent<UIScrollView>();
					listGrid.AddChild(accessoryItem.transform);
					accessoryItem.transform.localScale = new Vector3(1f, 1f, 1f);
					accessoryItem.transform.localPosition = Vector3.zero;
					accessoryItem.GetComponent<ShopAccessoryRevScript>().Init(currSkinAccessory);
					yield return new WaitForEndOfFrame();
				}
			}
		}
		listGrid.Reposition ();
		// This clears the list that the controller returned. If the controller keeps that list, it
		// is emptied for it too.
		selectedCherecterSkinAccessories.Clear ();
		yield return new WaitForEndOfFrame();
		SpringPanel.Begin(AccessoriesListParent.parent.gameObject, new Vector3(-1, 0, 0),  1f);
	}
	#region tweening

	#region UI 
	/// <summary>
	/// Change view and moves represintive UI elements into the visible area
	/// </summary>
	/// <param name="SelectedMenu">Selected menu.</param>
	public void changeView (CharactersMenuViews SelectedMenu) {
		activeView = SelectedMenu;
		// The Out list for the target view is applied. It moves away the elements of the other
		// views, so it is keyed by the view being entered and not by the one being left.
		MoveAllOut(SelectedMenu);
		if (SelectedMenu == CharactersMenuViews.CharacterSelect) {
			foreach (TweenObject tween in charecterMenuTweenIn) {
				StartCoroutine("TweenPositon", tween);
			}
			StartCoroutine("moveSelectedPlayer", false);
		} else if (SelectedMenu == CharactersMenuViews.Costumes) {
			foreach (TweenObject tween in costumesMenuTweenIn) {
				StartCoroutine("TweenPositon", tween);
			}
			StartCoroutine("moveSelectedPlayer", true);
		} else if (SelectedMenu == CharactersMenuViews.Accesories) {
			foreach (TweenObject tween in accesoriesMenuTweenIn) {
				StartCoroutine("TweenPositon", tween);
			}
		}
	}

	/// <summary>
	/// Moves all elemtns off the visibile area
	/// </summary>
	/// <param name="SelectedMenu">Selected menu.</param>
	void MoveAllOut (CharactersMenuViews SelectedMenu) {
		if (SelectedMenu == CharactersMenuViews.CharacterSelect) {
			foreach (TweenObject tween in charecterMenuTweenOut) {
				StartCoroutine("TweenPositon", tween);
			}
		} else if (SelectedMenu == CharactersMenuViews.Costumes) {
			foreach (TweenObject tween in costumesMenuTweenOut) {
				StartCoroutine("TweenPositon", tween);
			}
		} else if (SelectedMenu == CharactersMenuViews.Accesories) {
			foreach (TweenObject tween in accesoriesMenuTweenOut) {
				StartCoroutine("TweenPositon", tween);
			}
		}
	}

	/// <summary>
	/// Moves all elements off the right side in one frame
	/// </summary>
	/// <param name="SelectedMenu">Selected menu.</param>
	void MoveAllOutSingleFrame (CharactersMenuViews SelectedMenu) {
		if (SelectedMenu == CharactersMenuViews.CharacterSelect) {
			foreach (TweenObject tween in charecterMenuTweenOut) {
				TweenPositonSingleFrame(tween);
			}
		} else if (SelectedMenu == CharactersMenuViews.Costumes) {
			foreach (TweenObject tween in costumesMenuTweenOut) {
				TweenPositonSingleFrame(tween);
			}
		} else if (SelectedMenu == CharactersMenuViews.Accesories) {
			foreach (TweenObject tween in accesoriesMenuTweenOut) {
				TweenPositonSingleFrame(tween);
			}
		}
	}

	/// <summary>
	/// Moves all elements into the visible area in one frame
	/// </summary>
	/// <param name="SelectedMenu">Selected menu.</param>
	void MoveAllInSingleFrame (CharactersMenuViews SelectedMenu) {
		if (SelectedMenu == CharactersMenuViews.CharacterSelect) {
			foreach (TweenObject tween in charecterMenuTweenIn) {
				TweenPositonSingleFrame(tween);
			}
		} else if (SelectedMenu == CharactersMenuViews.Costumes) {
			foreach (TweenObject tween in costumesMenuTweenIn) {
				TweenPositonSingleFrame(tween);
			}
		} else if (SelectedMenu == CharactersMenuViews.Accesories) {
			foreach (TweenObject tween in accesoriesMenuTweenIn) {
				TweenPositonSingleFrame(tween);
			}
		}
	}

	/// <summary>
	/// Tweens the positon
	/// </summary>
	/// <returns>The positon.</returns>
	/// <param name="input">Input.</param>
	IEnumerator TweenPositon (object input) {
		TweenObject tween = (TweenObject)input;
		float lerpTime = 0;
		while (true) {
			yield return new WaitForEndOfFrame();
			lerpTime += Time.deltaTime * 1f;
			// If the element is already at its end, the tween finishes at once. This stops a
			// second tween from jumping it back to its start.
			if (tween.transform.localPosition == tween.end) {lerpTime = 1;}
			// Unclamped lerp lets the animation curve overshoot past the start or the end.
			tween.transform.localPosition = openVector3Lerp(tween.start, tween.end, tweenAnimCurve.Evaluate(lerpTime));
			
			if (lerpTime >= 1) {
				tween.transform.localPosition = tween.end;
				break;
			}		
		}		
	}
	
	/// <summary>
	/// Tweens the positon single frame
	/// </summary>
	/// <param name="tween">Tween.</param>
	private void TweenPositonSingleFrame (TweenObject tween) {
		tween.transform.localPosition = tween.end;
	}
	#endregion

	#region charMovement
	/// <summary>
	/// Moveds the selected player producing the Zoom out effect
	/// </summary>
	/// <returns>The selected player.</returns>
	/// <param name="input">If set to <c>true</c> input.</param>
	IEnumerator moveSelectedPlayer (bool input) {
		// Stop the process if all the stuf thats intendet to be moved is already there
		if (charSelected != input) {
			// Store selected cahr state
			charSelected = input;
			int direction = -1;
			if (charSelected) {direction = 1;}
			// Rotation local vars
			Vector3 centerRot = center.localEulerAngles;
			float startingRot = LerpYRot;
			// The carousel turns 35 degrees forward for costumes and back again on return.
			// currentYRot carries this offset until setPos resets it.
			currentYRot = currentYRot + (35 * direction);
			
			// The timer for lerpin
			float lerpTime = 0;
			
			// Rotate while transtition is happenin
			while (true) {
				yield return new WaitForEndOfFrame();
				lerpTime += Time.deltaTime * 1f;
				LerpYRot = openfloatLerp(startingRot, currentYRot, tweenAnimCurve.Evaluate(lerpTime));
				
				centerRot.y = LerpYRot;
				center.localEulerAngles = centerRot;
				
				// Position of the displayed char
				for (int i = 0; i < charList.Length; i++) {
					charList[i].position = center.GetChild(i).position;
				}
			
				if (lerpTime >= 1) {
					break;
				}
			}
		}
	}

	#endregion

	#region LerpingUtility
	private Vector3 openVector3Lerp (Vector3 startVector, Vector3 endVector3, float t) {
		return new Vector3 (startVector.x + (endVector3.x - startVector.x) * t
		                    , startVector.y + (endVector3.y - startVector.y) * t
		                    , startVector.z + (endVector3.z - startVector.z) * t);
	}
	
	private float openfloatLerp (float start, float end, float t) {
		return start + (end-start) * t;
	}
	#endregion
	#endregion
}
