/*
 * Drives the main screen's status display and tab bar. Each frame it reads level progress and the
 * level number from LevelManager, and point totals and collect availability from PointsManager,
 * and writes them into a fill bar, text labels and the collect button. The tab handlers recolor
 * the three tab buttons and show one of the menu panels. Awake publishes the static instance and
 * Start opens the upgrade menu first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIEngine : MonoBehaviour
{
	public static GUIEngine instance;

	
	public Transform levelFillBar;
	public Text levelText;
	public Text pointsText;
	public Text collectorPoolText;
	string levelTextString, pointsTextString, collectorPoolString;

	public Button upgradeMenuButton;
	public Button powerupsMenuButton;
	public Button settingsMenuButton; 
	public Button collectButton;
	public Image settingsMenuButtonImage;
	public Text upgradeMenuButtonTxt;
	public Text powerUpsMenuButtonTxt;

	public GameObject[] Menus_Objects;

	public Color ActiveColor = Color.white;
	public Color NotActiveColor = Color.grey;
	public Color ActiveColorText = Color.white;
	public Color NotActiveColorText = Color.grey;

	public Color settingsMenuImageActive = Color.white;
	public Color settingsMenuImageNotActive = Color.grey;

	float barFillSpeed = 3;
	
	void Awake()
	{
		instance = this;


		// The labels' scene text is captured before Update first overwrites it. Each frame can
		// then rebuild the text from this prefix instead of appending to the previous frame's
		// output.
		levelTextString = levelText.text;
		pointsTextString = pointsText.text;

	}
	
	void Start ()
	{
		collectorPoolString = collectorPoolText.text;
		Activate_Upgrade_Menu ();
	}
	
	
	void Update ()
	{
		// The bar shows the remaining part of the level. A completion value of 0.25 gives lf 0.75,
		// and out-of-range values are clamped to 0..1.
		float lf = 1 - LevelManager.instance.levelCompletionLerperNumber.value;
		lf = Mathf.Clamp(lf,0,1);
		// Only the x scale eases toward lf. With barFillSpeed 3 at 60 fps the lerp factor is 0.05,
		// so each frame closes 5% of the remaining gap.
		levelFillBar.localScale = Vector3.Lerp(levelFillBar.localScale, new Vector3(lf, levelFillBar.localScale.y,levelFillBar.localScale.z), barFillSpeed * Time.deltaTime);
		levelText.text = levelTextString + " " +LevelManager.instance.level;
		
		pointsText.text =  pointsTextString + PointsManager.instance.points.numberString;
		collectorPoolText.text = collectorPoolString + "<b><size=17>" + PointsManager.instance.collectPointsPool.numberString + "</size></b>" ;
		collectButton.interactable = PointsManager.instance.canCollect;
	}

	/// <summary>
	/// Plays sound 1, hides every panel, then shows only the chosen one. Menus_Objects needs an
	/// entry at each index used: 0, 1 and 2.
	/// </summary>
	private void ActivateMenu(int index)
	{
		SoundsManager.instance.play (1);
		foreach (GameObject obj in Menus_Objects) {
			obj.SetActive (false);
		}

		Menus_Objects [index].SetActive (true);

	}

	/// <summary>
	/// Each tab handler gives its own button the active colors and the other two the inactive ones
	/// before switching to its panel.
	/// </summary>
	public void Activate_Upgrade_Menu()
	{
		upgradeMenuButton.image.color = ActiveColor;
		upgradeMenuButtonTxt.color = ActiveColorText;

		powerupsMenuButton.image.color = NotActiveColor;
		powerUpsMenuButtonTxt.color = NotActiveColorText;

		settingsMenuButton.image.color = NotActiveColor;
		settingsMenuButtonImage.color = settingsMenuImageNotActive;

		ActivateMenu (0);
	}
	public void Activate_Powerups_Menu()
	{
		upgradeMenuButton.image.color = NotActiveColor;
		upgradeMenuButtonTxt.color = NotActiveColorText;
		
		powerupsMenuButton.image.color = ActiveColor;
		powerUpsMenuButtonTxt.color = ActiveColorText;

		settingsMenuButton.image.color = NotActiveColor;
		settingsMenuButtonImage.color = settingsMenuImageNotActive;

		ActivateMenu (1);
	}

	public void Activate_Settings_Menu()
	{
		upgradeMenuButton.image.color = NotActiveColor;
		upgradeMenuButtonTxt.color = NotActiveColorText;
		
		powerupsMenuButton.image.color = NotActiveColor;
		powerUpsMenuButtonTxt.color = NotActiveColorText;

		settingsMenuButton.image.color = ActiveColor;
		settingsMenuButtonImage.color = settingsMenuImageActive;

		ActivateMenu (2);
	}
}
