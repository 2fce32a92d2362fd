/*
 * Connects two sliders to the music player's volume and the static sound-effect volume, and the
 * exit button and Escape key to closing the menu. Start finds the widgets, applies the slider
 * values and then deactivates the object, so Show must be called to open it.
 */
using UnityEngine;

//this script is in charge of the options menu. It allows for adjustment of volume for music and soundfx.
//The exit button closes the menu and returns to the in-game hud.
public class NGUI_OptionsMenu : MonoBehaviour
{
	private UIRoot m_Root;
	private UISlider m_BGMSlider;
	private UISlider m_SFXSLider;
	private UIButtonComponent m_ExitButton;
	private UIPanel m_Panel;

	private MusicPlayer m_MusicPlayer;

	[HideInInspector]
	public float m_fReferenceRatio = 1.333f; // 4 / 3 ratio
	private float m_fBaselocalScalX;

	// singleton
	private static NGUI_OptionsMenu m_Instance = null;
	public static NGUI_OptionsMenu Instance
	{
		get
		{
			return m_Instance;
		}
	}
	private void Awake()
	{
		// Runs before Start deactivates the object, so Instance stays reachable afterwards.
		m_Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		m_Root = NGUI_Utility.FindWidget<UIRoot>("NGUI_OptionsMenu");
		
		m_BGMSlider = NGUI_Utility.FindWidgetIncludeInactive<UISlider>("Slider_BGM", m_Root.gameObject);
		m_SFXSLider = NGUI_Utility.FindWidgetIncludeInactive<UISlider>("Slider_SFX", m_Root.gameObject);
		
		m_Panel = NGUI_Utility.FindWidgetIncludeInactive<UIPanel>("Panel", m_Root.gameObject);
		
		// Captured once, before any rescaling, so each resize starts from the authored width
		// instead of compounding.
		m_fBaselocalScalX = m_Panel.transform.localScale.x;
		
		m_ExitButton = NGUI_Utility.FindWidgetIncludeInactive<UIButtonComponent>("ExitButton", m_Root.gameObject);
		m_ExitButton.AddCallback(this.Hide);
		
		m_BGMSlider.onValueChange += this.OnUpdateBGMSlider;
		m_SFXSLider.onValueChange += this.OnUpdateSfxSLider;
		
		m_MusicPlayer = GameObject.Find("Music").GetComponent<MusicPlayer>();
		
		if(m_MusicPlayer == null){
			Debug.LogError("NoMusic Player found");
		}		
		
		// Brings the volumes in line with the sliders' starting positions before the user touches
		// them.
		m_MusicPlayer.CurrentVolume = m_BGMSlider.sliderValue;
		SfxManager.m_fCrtSfxVolume = m_SFXSLider.sliderValue;
		
		UpdateScaleWildth();
		
		// Once hidden here, Update stops running until Show reactivates the object.
		gameObject.SetActive(false);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only checked while the menu is open, because Unity skips Update on inactive objects.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			Hide(null);
		}
		
		UpdateScaleWildth();
		
	}
	
	private void UpdateScaleWildth()
	{
		// At 1920x1080 this is 0.5625, so x becomes the base scale times 1.333/0.5625, about 2.37.
		float fOrgialRatio = (float)Screen.height/Screen.width;
		
		Vector3 vecCurScale = m_Panel.transform.localScale;
		vecCurScale.x =  m_fBaselocalScalX*m_fReferenceRatio/fOrgialRatio;
		
		m_Panel.transform.localScale = vecCurScale;
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide(GameObject a_Sender)
	{
		gameObject.SetActive(false);
		NGUI_InGameHud.Instance.Show();
	}
	
	private void OnUpdateBGMSlider(float fValue)
	{
		m_MusicPlayer.CurrentVolume = fValue;
	}
	
	private void OnUpdateSfxSLider(float fValue)
	{
		SfxManager.m_fCrtSfxVolume = fValue;
	}
	
}
