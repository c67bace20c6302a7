/*
 * Runs one shop button that buys or upgrades either the touch breaker (ButtonIndex 0) or a ball.
 * calculateProperty pulls the next price, current level and damage from the matching manager.
 * canPurchase checks the price against PointsManager points and updates interactability, colors,
 * lock icons and tutorial hints. PurchaseItem recalculates, checks, subtracts the cost and raises
 * the level. A press buys once, and a hold past 0.75 seconds keeps trying to buy.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButton : MonoBehaviour {

	public int ButtonIndex;
	public int ItemLevel;
	public Number ItemUpgradeCost;
	
	[HideInInspector]public Ball ball;
	public Button thisButton;
	public Image buttonIcon;
	public Text buttonName;

	public Image bottomButtonImage;
	public Image bottomButtonIcon;

	public Sprite bottomButtonImageUpgrade;
	public Sprite bottomButtonImageLock;
	public Sprite bottomButtonImageUnlock;
	
	public Text levelTxt;
	public string levelstr = "Lvl ";
	public Text DamageTxt;
	public Text CostTxt;


	public Color damageColorActive = Color.white;
	public Color damageColorNotActive = Color.grey;

	public  Color bottomButtonColorActive = Color.white;
	public Color bottomButtonColorNotActive = Color.grey;

	public  Color bottomButtonIconColorActive = Color.yellow;
	public Color bottomButtonIconColorNotActive = Color.grey;

	
	bool isHolding;
	float holdingTimer;

	public GameObject tutorialBuy;
	public GameObject tutorialUpgrade;
	
	/// <summary>
	/// A press attempts one purchase at once. Releasing clears isHolding, and Update then resets
	/// the hold timer.
	/// </summary>
	public void OnHold(bool value)
	{
		isHolding = value;
		if (value)
		{
			PurchaseItem();
		}
	}
	
	void Awake()
	{
		SetTutorial(false,true);
	}
	
	void Start ()
	{
		ItemUpgradeCost = new Number(0,0);

		if (ButtonIndex != 0) {
			// Ball buttons are one-based: ButtonIndex 1 maps to balls[0] and to ballLevels[0].
			ball = BallsContainer.instance.balls [ButtonIndex - 1];

			buttonIcon.sprite= ball.spriteRenderer.sprite;
			buttonName.text = ball.name;
		}

		CheckButtonProperties ();

	}

	void OnEnable()
	{
	}
	
	void GetItemLevel()
	{
		if (ButtonIndex != 0)
		{
			ItemLevel = LevelManager.instance.ballLevels[ButtonIndex - 1];
		}
		else
		{
			ItemLevel = TouchBreakerManager.instance.level;
		}
	}
	
	void Update ()
	{
		// The level is re-read every frame so the label follows level changes made outside this
		// button.
		GetItemLevel();
		
		if (isHolding) {holdingTimer += Time.deltaTime;}
		else {holdingTimer = 0;}
		
		// Once 0.75 seconds is reached the timer is not reset, so a purchase is attempted every
		// frame until release.
		if (holdingTimer >= 0.75f)
		{
			PurchaseItem();
		}
		
		string levelstring = string.Empty;
		// At level 0 the level label stays empty.
		if (ItemLevel>=1)
		{
			if (ButtonIndex ==0)
			{
				levelstring = levelstr  +  TouchBreakerManager.instance.level;
			}
			else
			{
				levelstring = levelstr  +  LevelManager.instance.ballLevels[ButtonIndex -1 ];
			}
		}
		levelTxt.text =  levelstring;
		CostTxt.text = ItemUpgradeCost.numberString;
	}


	public void PurchaseItem()
	{
		// The price is recalculated first so the cost checked and subtracted matches the current
		// level.
		calculateProperty ();

		if (!canPurchase())return;

		PointsManager.instance.SubtractItemCost (ItemUpgradeCost);

		IncreaseLevel();
		
		SoundsManager.instance.play (SoundsManager.SoundTypes.costIncrease);


	}

	bool canPurchase()
	{

		if (ButtonIndex == 1) {
			SetTutorial(false,true);
			// The first ball's first purchase costs zero and always succeeds, and the buy hint is
			// shown.
			if (ItemLevel == 0) // if the button index is 1 and it is the first time, make it for free
			{
				thisButton.interactable = true;
				ItemUpgradeCost = new Number(0, 0);
				SetButtonColors(true);
				SetTutorial(false,false);
				return true;
			}
		}

		Number totalCost = new Number (1, 0);
		totalCost.Sum(PointsManager.instance.points, false,false,false);

		// The result of this second Sum on a copy built from the current points decides whether
		// the upgrade is affordable.
		bool canSum =  totalCost.Sum(ItemUpgradeCost,true,false,true);

		// Besides answering, this check updates the button's interactable state and colors, so
		// CheckButtonProperties uses it just to refresh the display.
		thisButton.interactable = canSum;
		SetButtonColors(canSum);

		// Once that free first ball is owned, the upgrade hint appears whenever the next level is
		// affordable.
		if (ButtonIndex == 1  && ItemLevel ==1 && canSum) {
			SetTutorial(true,false);
		}

		return canSum;
	}

	void SetTutorial(bool upgrade = false,bool closeAll = false)
	{
		// closeAll hides both hints whatever upgrade is. Otherwise one hint is shown without
		// hiding the other.
		if (closeAll) {
			tutorialBuy.SetActive(false);
			tutorialUpgrade.SetActive(false);
			return;
		}
		if (!upgrade) {tutorialBuy.SetActive(true);}
		else {tutorialUpgrade.SetActive(true);}
	}

	void SetButtonColors(bool active, bool tutorial =false)
	{
		if (active) {
			DamageTxt.color = damageColorActive; 
			bottomButtonImage.color = bottomButtonColorActive;
			bottomButtonIcon.color = bottomButtonIconColorActive;

		} else {
			DamageTxt.color = damageColorNotActive; 
			bottomButtonImage.color = bottomButtonColorNotActive;
			bottomButtonIcon.color = bottomButtonIconColorNotActive;
		}

		// Unbought items (level 0) show an unlock or lock icon depending on affordability. Owned
		// items show the upgrade icon.
		if (ItemLevel == 0) {
			if (active)
			{
				bottomButtonIcon.sprite = bottomButtonImageUnlock;
			}
			else
				bottomButtonIcon.sprite = bottomButtonImageLock;
		} else {
			bottomButtonIcon.sprite = bottomButtonImageUpgrade;
		}

	}

	public void CheckButtonProperties()
	{
		calculateProperty ();
		canPurchase ();
	}
	void IncreaseLevel()
	{
		if (ButtonIndex != 0)
		{
			BallsContainer.instance.balls[ButtonIndex - 1].IncreaseLevel();
		}
		else
		{
			TouchBreakerManager.instance.IncreaseLevel();
		}
	}
	
	/// <summary>
	/// Refreshes cost, level and the damage and cost labels from the ball or the touch breaker,
	/// without buying.
	/// </summary>
	public void calculateProperty()
	{
		if (ButtonIndex != 0)
		{
			ItemUpgradeCost = ball.getNextLevelPriceNumber(0);
			ItemLevel = LevelManager.instance.ballLevels[ButtonIndex - 1];
			DamageTxt.text = ball.getCurrentLevelDamageNumber(0).numberString;
		}
		else
		{
			ItemUpgradeCost = TouchBreakerManager.instance.getNextLevelPriceNumber();
			ItemLevel = TouchBreakerManager.instance.level;
			DamageTxt.text = TouchBreakerManager.instance.getCurrentLevelDamageNumber().numberString;
		}

		CostTxt.text = ItemUpgradeCost.numberString;
	}

	
	
}
