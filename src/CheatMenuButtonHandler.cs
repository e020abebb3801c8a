/*
 * Handles a cheat-menu button. Each tap is forwarded to the menu script with the button's type and
 * increment amount. The button is tinted while pressed, and for the full-speed cheat its icon is
 * recoloured to show whether the cheat is on. The button works only when the debug log mode is
 * None or EditorMode: otherwise Start zeroes the amount and hides the button, and OnClick checks
 * the mode again.
 */
using UnityEngine;

public class CheatMenuButtonHandler : MonoBehaviour 
{
	public int unitIncrementAmount = 100;
	public CheatMenuButtonTypes unitType;
	
	private UISprite uisButtonSprite;
	private UISprite uisIconSprite;
	
	private MenuScript hMenuScript;
	private PlayerController hPlayerController;

	private void Start ()
	{
		this.hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();
		this.hPlayerController = GameObject.Find("Player").GetComponent<PlayerController>();

		this.uisButtonSprite = this.GetComponent<UISprite>();
		// Only these three types have an Icon child; every other type keeps a null icon, which
		// updateButtonState checks for.
		if(this.unitType == CheatMenuButtonTypes.MaximumSpeedStart || this.unitType == CheatMenuButtonTypes.StandardCurrency || this.unitType == CheatMenuButtonTypes.PremiumCurrency)
		{
			this.uisIconSprite = this.transform.Find("Icon").GetComponent<UISprite>();
		}
		else
		{
			this.uisIconSprite = null;
		}

		// set the button label
		UILabel uilLabel = this.transform.Find("Label").GetComponent<UILabel>();
		if(uilLabel != null)
		{
			// Only three types get a text here; other types keep their label as it is. For
			// example, an amount of 100 on a StandardCurrency button gives "100 Standard
			// Currency".
			if(unitType == CheatMenuButtonTypes.BackButton)
			{
				uilLabel.text = "Back";
			}
			else if(unitType == CheatMenuButtonTypes.StandardCurrency)
			{
				uilLabel.text = this.unitIncrementAmount + " Standard Currency";
			}
			else if(unitType == CheatMenuButtonTypes.PremiumCurrency)
			{
				uilLabel.text = this.unitIncrementAmount + " Premium Currency";
			}
		}
		
		// disable the script if not editor mode
		if(ProdDebug.CurrentLogMode != LogMode.None && ProdDebug.CurrentLogMode != LogMode.EditorMode)
		{
			this.unitIncrementAmount = 0;		// disallow cheats if mode is not editorMode
			this.gameObject.SetActive(false);
		}
	}
	
	void OnClick()
	{
		// verify logMode
		if(ProdDebug.CurrentLogMode != LogMode.None && ProdDebug.CurrentLogMode != LogMode.EditorMode)
		{
			return;
		}
		
		// OnPress tints every button; notification buttons are not set back to white, so they keep
		// the pressed tint after the click.
		if(this.unitType != CheatMenuButtonTypes.NotificationPull && this.unitType != CheatMenuButtonTypes.NotificationAction)
		{
			this.uisButtonSprite.color = new Color(1, 1, 1);
		}
		
		// The transform whose collider UICamera last hit tells the menu script which button was
		// tapped. updateButtonState runs afterwards so the icon shows the cheat state the handler
		// has just set.
		this.hMenuScript.handlerCheatMenu(UICamera.lastHit.collider.transform, this.unitType, this.unitIncrementAmount);
		this.updateButtonState();
	}
	
	void OnPress()
	{
		this.uisButtonSprite.color = new Color(0.3254f, 0.9098f, 0.1804f);
	}
	
	public void updateButtonState()
	{
		// update the actual button state
		if(this.unitType == CheatMenuButtonTypes.MaximumSpeedStart && this.uisIconSprite != null)
		{
			// The icon is red while the full-speed cheat is on and white while it is off.
			if(this.hPlayerController.getIsCheatFullSpeedEnabled())
			{
				this.uisIconSprite.color = new Color(1, 0, 0);
			}
			else
			{
				this.uisIconSprite.color = new Color(1, 1, 1);
			}
		}
	}
}
