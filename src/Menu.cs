/*
 * Draws a Unity main menu with the immediate-mode GUI: music and sound toggles kept as
 * "True"/"False" strings in PlayerPrefs, a play button that loads scene 2, a button that opens a
 * store search, and a quit dialog that Escape brings up. Start normalizes both preferences and
 * loads the textures from Resources before OnGUI draws them. Update turns the music preference
 * into the global listener volume each frame. The static isQuit flag switches OnGUI between the
 * menu and the quit dialog.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Menu : MonoBehaviour
{
	Texture2D mainMenuBtnBG;
	
	private Texture missionBtn;
	private Texture helpBtn;
	

	private Texture helpText;
	private Texture startBtn;
	private Texture instructionBG;
	private Texture backText;
	private Texture musicOnText;
	private Texture musicOffText;
	private Texture texShare;
	private Texture texApp;
	private Texture texSoundOn;
	private Texture texSoundOff;
	private Texture texTitle;
	private Texture texBG;
	private Texture texQuit;
	private Texture texTryMe;
	public Texture texMenu;
	public AudioClip buttonClick;
	public static  bool isQuit = false;
	public static  bool isMenuAds = true;
	public GUISkin mySkin;
	private float SW;
	private float SH;
	private Rect rectTryMe;
	private bool istexTryMe;
	public GameObject MenuAudio;
	public static AndroidJavaClass pluginClass ;
	public static AndroidJavaObject jObject ;
	public static bool hideadmobbanner;
	public static bool sharelink;
	
	public Menu ()
	{
		// Screen size is read once here, so every button rectangle below uses these values even if
		// the screen later changes size.
		SW = Screen.width;
		SH = Screen.height;
		// A square with sides of 25.6% of screen height, placed bottom-left: a 1000px-tall screen
		// gives 256x256 at y=744.
		rectTryMe = new Rect(0, Screen.height - Screen.height * 0.256f, (Screen.height * 0.256f), (Screen.height * 0.256f));
		istexTryMe = true;
	}
	
	public virtual void  Start ()
	{
		// Any value other than "False", including an unset key, is stored as "True", so later
		// checks only ever see those two strings.
		if(PlayerPrefs.GetString("MusicOn") == "False")
		{
			PlayerPrefs.SetString("MusicOn", "False");
			PlayerPrefs.Save();
		}
		else
		{
			PlayerPrefs.SetString("MusicOn", "True");
			PlayerPrefs.Save();
		}
		if(PlayerPrefs.GetString("SoundOn") == "False")
		{
			PlayerPrefs.SetString("SoundOn", "False");
			PlayerPrefs.Save();
		}
		else
		{
			PlayerPrefs.SetString("SoundOn", "True");
			PlayerPrefs.Save();
		}
		
		LoadMyResources();
		// The static flag is cleared the first time a menu starts and stays cleared for the rest
		// of the session.
		if(Menu.isMenuAds)
			Menu.isMenuAds = false;
	}
	
	public virtual void  Update ()
	{
		// Toggling means a second Escape press closes the quit dialog again.
		if(Input.GetKeyDown(KeyCode.Escape))
			Menu.isQuit = !Menu.isQuit;
		
		// Volume follows the music preference, so a toggle in OnGUI takes effect on the next frame
		// and mutes all audio, click sounds included.
		if(PlayerPrefs.GetString("MusicOn") == "True")
			AudioListener.volume = 1;
		
		if(PlayerPrefs.GetString("MusicOn") == "False")
			AudioListener.volume = 0;
	}
	
	public virtual void  OnGUI ()
	{
		
		GUI.skin = mySkin;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texMenu);
		if(!isQuit)
		{
			if(PlayerPrefs.GetString("MusicOn") == "True")
			{
				// Positions scale with SW and SH, but width and height both use SH, so buttons
				// keep their shape: at 1920x1080 this one is 162x211.68 at (288, 529.2).
				if(GUI.Button(new Rect(SW * 0.15f, SH * 0.49f, SH * 0.15f, SH * 0.196f), musicOnText,mySkin.customStyles[0]))
				{
					PlayerPrefs.SetString("MusicOn", "False");
					PlayerPrefs.Save();
				}
			}
			else if(GUI.Button(new Rect(SW * 0.15f, SH * 0.49f, SH * 0.15f, SH * 0.196f), musicOffText,mySkin.customStyles[0]))
			{
				PlayerPrefs.SetString("MusicOn", "True");
				PlayerPrefs.Save();
			}
			
			if(PlayerPrefs.GetString("SoundOn") == "True")
			{
				if(GUI.Button(new Rect(SW * 0.03f, SH * 0.4f, SH * 0.15f, SH * 0.196f), texSoundOn,mySkin.customStyles[0]))
				{
					PlayerPrefs.SetString("SoundOn", "False");
					PlayerPrefs.Save();
				}
			}
			else if(GUI.Button(new Rect(SW * 0.03f, SH * 0.4f, SH * 0.15f, SH * 0.196f), texSoundOff,mySkin.customStyles[0]))
			{
				PlayerPrefs.SetString("SoundOn", "True");
				PlayerPrefs.Save();
			}
			
			
			if(GUI.Button(new Rect(SW * 0.73f, SH * 0.4f, SH * 0.15f, SH * 0.196f), missionBtn,mySkin.customStyles[0]))
			{
				// The click plays at volume scale 2, and only while sound is on.
				if(PlayerPrefs.GetString("SoundOn") == "True")
					audio.PlayOneShot(buttonClick,2);
				// The coroutine shows the loading spinner, and the scene switch is requested
				// straight after.
				StartCoroutine(Load());
				Application.LoadLevel(2);
			}

			
			if(GUI.Button(new Rect(SW * 0.85f, SH * 0.49f, SH * 0.15f, SH * 0.196f), texApp,mySkin.customStyles[0]))
			{
				if(PlayerPrefs.GetString("SoundOn") == "True")
					audio.PlayOneShot(buttonClick,2);
				// The store page is not opened when running in the Windows editor.
				if(Application.platform != RuntimePlatform.WindowsEditor)
					Application.OpenURL("https://play.google.com/store/search?q=drasadex&c=apps");
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(0, 0, SW, SH), texBG);
			GUI.DrawTexture(new Rect(SW * 0.25f, SH * 0.3f, SW * 0.5f, SH * 0.421f), texQuit);
			// Both dialog buttons have empty labels and sit over the texQuit image: the left one
			// exits, and the right one closes the dialog.
			if(GUI.Button(new Rect(SW * 0.26f, SH * 0.3f + SH * 0.28f, SH * 0.25f, SH * 0.13f),string.Empty,mySkin.customStyles[0]))
			{
				Application.Quit();
			}
			if(GUI.Button(new Rect(SW * 0.26f + SW * 0.335f, SH * 0.3f + SH * 0.28f, SH * 0.25f, SH * 0.13f),string.Empty,mySkin.customStyles[0]))
			{
				isQuit = false;
			}
		}
	}
	
	public virtual void  LoadMyResources ()
	{
		// If an asset is missing, Resources.Load returns null and that field stays null.
		mainMenuBtnBG = (Texture2D)Resources.Load("buttonsBg",typeof(Texture2D));
		missionBtn = (Texture)Resources.Load("Play_Btn",typeof(Texture));
		helpBtn = (Texture)Resources.Load("helpBtn",typeof(Texture));
		helpText = (Texture)Resources.Load("HelpScreen",typeof(Texture));
		instructionBG = (Texture)Resources.Load("instructionBG",typeof(Texture));
		musicOnText = (Texture)Resources.Load("Music_On_Btn",typeof(Texture));
		musicOffText = (Texture)Resources.Load("Music_Off_Btn",typeof(Texture));
		texShare = (Texture)Resources.Load("Share_Btn",typeof(Texture));
		texApp = (Texture)Resources.Load("more_apps_btn",typeof(Texture));
		texSoundOn = (Texture)Resources.Load("Sound_On_Btn",typeof(Texture));
		texSoundOff = (Texture)Resources.Load("Sound_Off_Btn",typeof(Texture));
		
		texTitle = (Texture)Resources.Load("texTitle",typeof(Texture));
		texBG = (Texture)Resources.Load("texBG",typeof(Texture));
		texQuit = (Texture)Resources.Load("texQuit",typeof(Texture));
		texTryMe = (Texture)Resources.Load("texTryMe",typeof(Texture));
	}
	
	public virtual IEnumerator  Load ()
	{
		// The large spinner style applies on Android, and the single zero-second wait ends the
		// coroutine.
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0);
	}
	
	public virtual void  Main ()
	{
	}
}
