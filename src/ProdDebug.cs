/*
 * Provides a static, mode-filtered logging helper and an on-screen debug overlay. Start must run
 * before any set method, because it finds the five text objects under DebugInfo, blanks them and
 * caps the frame rate at 60. After that, the set methods write to the overlay only when the mode
 * is not Distro.
 */
using UnityEngine;

public enum LogMode { Distro = -1, Prod , EditorMode, DistroBetaTest, None }

public class ProdDebug : MonoBehaviour 
{
	public static float buildVersion = 1.64f;
	
	/// <summary>
	/// With the default Distro mode, the overlay stays blank and Prod messages such as the build
	/// version line in Start are not printed.
	/// </summary>
	public static LogMode CurrentLogMode = LogMode.Distro;

	private static GUIText patchIndex;
	private static GUIText levelIndex;
	private static GUIText difficulty;
	private static GUIText deviceQuality;
	private static GUIText playerSpeed;

	void Start () 
	{
		Application.targetFrameRate = 60;
		
		patchIndex = GameObject.Find("DebugInfo/PatchIndex").GetComponent<GUIText>();
		levelIndex = GameObject.Find("DebugInfo/LevelIndex").GetComponent<GUIText>();
		difficulty = GameObject.Find("DebugInfo/Difficulty").GetComponent<GUIText>();
		deviceQuality = GameObject.Find("DebugInfo/Device").GetComponent<GUIText>();
		playerSpeed = GameObject.Find("DebugInfo/PlayerSpeed").GetComponent<GUIText>();

		patchIndex.text = string.Empty;
		levelIndex.text = string.Empty;
		difficulty.text = string.Empty;
		deviceQuality.text = string.Empty;
		playerSpeed.text = string.Empty;

		Log("RSR Build Version: " + buildVersion, LogMode.Prod);
	}

	public static void Log (string sLog, LogMode mode)
	{
		// Distro mode prints only Distro messages, Prod prints both Prod and Distro messages, and
		// EditorMode prints only EditorMode messages. DistroBetaTest and None print nothing.
		if(CurrentLogMode == LogMode.Distro && mode == LogMode.Distro)
		{
			Debug.Log(sLog);
		}		
		else if(CurrentLogMode == LogMode.Prod && (mode == LogMode.Prod || mode == LogMode.Distro))
		{
			Debug.Log(sLog);
		}		
		else if(CurrentLogMode == LogMode.EditorMode && mode == LogMode.EditorMode)
		{
			Debug.Log(sLog);
		}		
	}

	public static void setPatchIndex (int row, int column)
	{	
		// Outside Distro mode, this relies on Start having already filled the static text fields.
		if(CurrentLogMode != LogMode.Distro)
		{
			patchIndex.text = "Patch: " + row + ","+ column;
		}
	}

	public static void setPatchParameters (int level, Difficulty dif)
	{
		if(CurrentLogMode != LogMode.Distro)
		{
			levelIndex.text = "Pattern: " + level;
			difficulty.text = "" + dif;
		}
	}

	public static void setDeviceQuality(Quality quality)
	{
		if(CurrentLogMode != LogMode.Distro)
		{
			deviceQuality.text = "Device: " + quality; 
		}
	}

	public static void setPlayerSpeed (float givenSpeed)
	{
		if(CurrentLogMode != LogMode.Distro)
		{
			// Truncates to one decimal place: 12.37 becomes Floor(123.7) = 123, then 12.3.
			givenSpeed = (0.1f * Mathf.Floor( 10 * givenSpeed));
			playerSpeed.text = "Speed: " + givenSpeed; 
		}
	}
}
