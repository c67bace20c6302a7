// The start's scene: builds the objects the Unity scene would hold, with their Inspector values and
// button wiring, in an order that lets each Awake and Start find what it reads. Blank sprites and
// clips stand in for the art and sound.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// All the build state is static: holdHandlers outlives a scene, so Build clears it before filling
/// it again, and blank is the one sprite shared by every renderer that needs one.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The number of circle save slots: the loop in Build adds three PlayerPrefs key names per
    /// slot, from CIRCLE_VALUE_0 up to CIRCLE_VALUE_11.
    /// </summary>
    public const int CircleSlots = 12;

    /// <summary>The shop buttons' press and release (the scene's pointer triggers), by button name.</summary>
    public static readonly Dictionary<string, Action<bool>> holdHandlers = new Dictionary<string, Action<bool>>();

    static readonly Sprite blank = new Sprite();

    /// <summary>
    /// Root objects get a null parent; a child is hung under the parent's transform, which is how
    /// labels and icons end up under their buttons and menus.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent == null ? null : parent.transform;
        return go;
    }

    /// <summary>
    /// Every call makes a fresh GameObject, so each component made this way sits alone on an object
    /// of that name; Program.Screen and the GameObject.Find in Program.Press go by these names,
    /// e.g. Label("Points", "") prints as "Points: ".
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Text Label(string name, string text, GameObject parent = null)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        return AddButton(Make(name, parent), onClick);
    }

    /// <summary>
    /// Adds the Image too and sets it as the button's image, which is where AudioSettingsButton's
    /// img comes from; a null onClick leaves the click empty, as for the shop buttons, whose only
    /// effect is the hold handler Program.Press calls around the click.
    /// </summary>
    static Button AddButton(GameObject go, UnityAction onClick)
    {
        Button button = go.AddComponent<Button>();
        button.image = go.AddComponent<Image>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A new scene, woken on the next frame.</summary>
    public static void Build()
    {
        // Reset comes first so that only the objects made below are in the scene, and holdHandlers
        // is emptied so a second Build keeps no handlers of the old shop buttons.
        Engine.Reset();
        holdHandlers.Clear();

        Add<AdNetworksManager>("AdNetworksManager");
        Add<AdsCaller>("AdsCaller").collectsNeededToShowInterstitial = 3;
        SoundsManager sounds = Add<SoundsManager>("SoundsManager");
        // SoundsManager.play(SoundTypes.costIncrease) casts to index 0, so the clip order here
        // matters: element 0 is the cost increase sound.
        sounds.audioSource = sounds.gameObject.AddComponent<AudioSource>();
        sounds.clips = new[] { new AudioClip { name = "costIncrease" }, new AudioClip { name = "click" } };

        string[] ballNames = { "Smiley", "Heart Eyes", "Cool", "Angry" };
        LevelManager levels = Add<LevelManager>("LevelManager");
        // One level slot per ball, 4 here, the same count the ball loop below uses.
        levels.ballLevels = new int[ballNames.Length];

        SaveManager save = Add<SaveManager>("SaveManager");
        for (int i = 0; i < ballNames.Length; i++)
        {
            // Key names per ball index, built in ball order, e.g. ball 2 saves under BALL_LEVEL_2,
            // BALL_POSITION_2 and BALL_VELOCITY_2.
            save.ballsLevelPrefs.Add("BALL_LEVEL_" + i);
            save.ballsPositionPrefs.Add("BALL_POSITION_" + i);
            save.ballsVelocityPrefs.Add("BALL_VELOCITY_" + i);
        }
        for (int i = 0; i < CircleSlots; i++)
        {
            save.circleValuePrefs.Add("CIRCLE_VALUE_" + i);
            save.circleValueTypePrefs.Add("CIRCLE_VALUE_TYPE_" + i);
            save.circlePositionPrefs.Add("CIRCLE_POSITION_" + i);
        }

        PointsManager points = Add<PointsManager>("PointsManager");
        PowerUpsManager powerUps = Add<PowerUpsManager>("PowerUpsManager");
        // TouchBreakerManager multiplies its tap damage by touchBooster.boostMultiplier while that
        // booster is active, so 2 doubles it.
        powerUps.touchBooster = new PowerUp { boostMultiplier = 2, lifeSpan = 300, secondsLeftOnExitPrefString = "TOUCH_BOOSTER_SECONDS_LEFT" };
        powerUps.powerBooster = new PowerUp { boostMultiplier = 2, lifeSpan = 300, secondsLeftOnExitPrefString = "POWER_BOOSTER_SECONDS_LEFT" };
        powerUps.cashBooster = new PowerUp { boostMultiplier = 2, lifeSpan = 300, secondsLeftOnExitPrefString = "CASH_BOOSTER_SECONDS_LEFT" };

        TouchBreakerManager touch = Add<TouchBreakerManager>("TouchBreakerManager");
        touch.baseValue = 2;
        touch.damageIncreaseMultiplier = 1.5f;
        // getNextLevelPriceNumber figures the next upgrade's price for level + 1 from
        // priceBaseValue and priceIncreaseMultiplier, while the damage uses baseValue and
        // damageIncreaseMultiplier at the current level, which starts at 1.
        touch.priceBaseValue = 10;
        touch.priceIncreaseMultiplier = 1.5f;

        // The PlusPoints label is a root object of its own, not a child of NumberTextEffect.
        Add<NumberTextEffect>("NumberTextEffect").plusTextEffect = Label("PlusPoints", "");

        // The field, 6 wide and 8 high, walled in.
        BallsContainer container = Add<BallsContainer>("Balls");
        levels.BallsContainer = container.transform;
        for (int i = 0; i < ballNames.Length; i++)
        {
            Ball ball = Add<Ball>("Ball " + i, container.gameObject);
            // In Unity a component's name is its GameObject's name, so this renames Ball i to the
            // emoji's name, which is the name the screen prints.
            ball.name = ballNames[i];
            ball.ballIndex = i;
            // Each ball is five times the one before and costs eight times as much: base values 1,
            // 5, 25, 125 and base prices 10, 80, 640, 5120.
            ball.baseValue = (float)Math.Pow(5, i);
            ball.priceBaseValue = 10 * (float)Math.Pow(8, i);
            // All balls start at (0, -3); with radius 0.25 a ball spans y -3.25 to -2.75, clear of
            // the bottom wall's inner face at -3.5.
            ball.transform.position = new Vector3(0, -3, 0);
            ball.gameObject.AddComponent<Rigidbody2D>();
            ball.gameObject.AddComponent<CircleCollider2D>().radius = 0.25f;
            ball.spriteRenderer = ball.gameObject.AddComponent<SpriteRenderer>();
            ball.spriteRenderer.sprite = blank;
            container.balls.Add(ball);
        }

        CirclesManager circles = Add<CirclesManager>("CirclesManager");
        // Prefab takes Devil out of the scene, so it is never woken or updated itself;
        // CirclesManager gets copies through Instantiate, and Engine.Copy points each copy's
        // valueText and sprite at that copy's own components.
        GameObject devil = Engine.Prefab(Make("Devil"));
        HitCircle hitCircle = devil.AddComponent<HitCircle>();
        hitCircle.valueText = devil.AddComponent<TextMesh>();
        hitCircle.sprite = devil.AddComponent<SpriteRenderer>();
        hitCircle.sprite.sprite = blank;
        devil.AddComponent<CircleCollider2D>().radius = 0.5f;
        // DevilBurst is a separate prefab, not a component of Devil, so every copied circle keeps
        // this same DestructionEffect reference.
        hitCircle.DestructionEffect = Engine.Prefab(Make("DevilBurst"));
        circles.hitCirclePrefab = devil;
        // Wall centres are 6 apart across and 8 apart up, each wall 1 thick, so the open field
        // between inner faces runs x -2.5 to 2.5 and y -3.5 to 3.5; side walls 9 high and top and
        // bottom walls 7 wide overlap at the corners.
        circles.left_bound = Wall("LeftWall", -3, 0, 1, 9);
        circles.right_bound = Wall("RightWall", 3, 0, 1, 9);
        circles.top_bound = Wall("TopWall", 0, 4, 7, 1);
        circles.bottom_bound = Wall("BottomWall", 0, -4, 7, 1);

        Purchaser purchaser = Add<Purchaser>("Purchaser");
        // The two settings buttons below get indexes 0 and 1 in this array's order: BuyCoins
        // beside coins_pack and RemoveAds beside remove_ads.
        purchaser.purchaseItems = new[]
        {
            new Purchasable { generalProductID = "coins_pack", productType = ProductType.Consumable, valueToAdd = 1000, onSuccesfulPurchase = new PurchaseEvent() },
            new Purchasable { generalProductID = "remove_ads", productType = ProductType.NonConsumable, onSuccesfulPurchase = new PurchaseEvent() }
        };

        // The screen: counters, tabs and the three menus.
        GUIEngine gui = Add<GUIEngine>("GUIEngine");
        gui.levelFillBar = Make("LevelBar").transform;
        gui.levelText = Label("Level", "Level");
        gui.pointsText = Label("Points", "");
        gui.collectorPoolText = Label("Pool", "Pool: ");
        // The tabs are root objects whose clicks call the GUIEngine menu methods directly; their
        // labels are children, each shown as a line of its own.
        gui.upgradeMenuButton = MakeButton("UpgradeTab", null, gui.Activate_Upgrade_Menu);
        gui.upgradeMenuButtonTxt = Label("UpgradeTabLabel", "Upgrades", gui.upgradeMenuButton.gameObject);
        gui.powerupsMenuButton = MakeButton("BoostersTab", null, gui.Activate_Powerups_Menu);
        gui.powerUpsMenuButtonTxt = Label("BoostersTabLabel", "Boosters", gui.powerupsMenuButton.gameObject);
        gui.settingsMenuButton = MakeButton("SettingsTab", null, gui.Activate_Settings_Menu);
        gui.settingsMenuButtonImage = Add<Image>("SettingsTabIcon", gui.settingsMenuButton.gameObject);
        CollectButton collect = Add<CollectButton>("Collect");
        // The Button goes on the CollectButton's own object rather than a new one, so
        // Program.Press finds it under the name Collect.
        gui.collectButton = AddButton(collect.gameObject, collect.OnClick);

        UpgradeMenu shop = Add<UpgradeMenu>("UpgradeMenu");
        // One button per ball plus the touch breaker: 5 buttons, Shop0 to Shop4.
        shop.menuButtons = new MenuButton[ballNames.Length + 1];
        for (int i = 0; i < shop.menuButtons.Length; i++)
            shop.menuButtons[i] = ShopButton(i, shop.gameObject);

        PowerUpsMenu boosters = Add<PowerUpsMenu>("PowerUpsMenu");
        boosters.touchBoosterButton = BoosterButton("Touch", "Tap damage x2", boosters.gameObject, boosters.OnTouchBoosterButtonClick);
        boosters.powerBoosterButton = BoosterButton("Power", "Ball power x2", boosters.gameObject, boosters.OnPowerBoosterButtonClick);
        boosters.cashBoosterButton = BoosterButton("Cash", "Cash x2", boosters.gameObject, boosters.OnCashBoosterButtonClick);

        GameObject settings = Make("SettingsMenu");
        AudioSettingsButton sound = Add<AudioSettingsButton>("Sound", settings);
        // img is the Image that AddButton made for this same button.
        sound.img = AddButton(sound.gameObject, sound.clickMute).image;
        sound.txt = Label("SoundLabel", "Turn Off", sound.gameObject);
        sound.on = new Sprite { name = "on" };
        sound.off = new Sprite { name = "off" };
        string[] products = { "BuyCoins", "RemoveAds" };
        for (int i = 0; i < products.Length; i++)
        {
            PurchaseItemButton item = Add<PurchaseItemButton>(products[i], settings);
            item.productToPurchaseIndex = i;
            AddButton(item.gameObject, item.OnClick);
        }
        // Each menu's root object, in the order the tabs are made: upgrades, boosters, settings.
        gui.Menus_Objects = new[] { shop.gameObject, boosters.gameObject, settings };

        // Points earned while away, shown on the next start.
        CollectMenu idle = Add<CollectMenu>("CollectMenu");
        idle.pointsText = Label("IdlePoints", "", idle.gameObject);
        MakeButton("CollectIdle", idle.gameObject, idle.OnCollect);
        idle.collectX2Button = MakeButton("CollectX2", idle.gameObject, idle.OnCollect2X);
        // Deactivated before the first frame: Engine.Frame only wakes behaviours on active
        // objects, and ActiveChanged does nothing before then, so CollectMenu and its buttons get
        // no Awake until the object is activated.
        idle.gameObject.SetActive(false);
        points.startCollectMenu = idle;
    }

    /// <summary>
    /// A lone BoxCollider2D on a root object; CirclesManager gets only its transform as a bound.
    /// </summary>
    static Transform Wall(string name, float x, float y, float width, float height)
    {
        BoxCollider2D wall = Add<BoxCollider2D>(name);
        wall.size = new Vector2(width, height);
        wall.transform.position = new Vector3(x, y, 0);
        return wall.transform;
    }

    /// <summary>Shop button 0 is the touch breaker, button n buys and upgrades ball n - 1.</summary>
    static MenuButton ShopButton(int index, GameObject shop)
    {
        string name = "Shop" + index;
        MenuButton entry = Add<MenuButton>(name, shop);
        entry.ButtonIndex = index;
        entry.thisButton = AddButton(entry.gameObject, null);
        entry.buttonIcon = Add<Image>(name + "Icon", entry.gameObject);
        entry.buttonName = Label(name + "Name", "Tap", entry.gameObject);
        entry.bottomButtonImage = Add<Image>(name + "Bottom", entry.gameObject);
        entry.bottomButtonIcon = Add<Image>(name + "BottomIcon", entry.gameObject);
        entry.bottomButtonImageUpgrade = new Sprite { name = "upgrade" };
        entry.bottomButtonImageLock = new Sprite { name = "lock" };
        entry.bottomButtonImageUnlock = new Sprite { name = "unlock" };
        entry.levelTxt = Label(name + "Level", "", entry.gameObject);
        entry.DamageTxt = Label(name + "Damage", "", entry.gameObject);
        entry.CostTxt = Label(name + "Cost", "", entry.gameObject);
        // The tutorial hints are kept as GameObjects, the Labels' own objects.
        entry.tutorialBuy = Label(name + "BuyHint", "Buy your first emoji!", entry.gameObject).gameObject;
        entry.tutorialUpgrade = Label(name + "UpgradeHint", "Upgrade it!", entry.gameObject).gameObject;
        holdHandlers[name] = entry.OnHold;
        return entry;
    }

    /// <summary>
    /// Boost and Extend both call the same onClick, e.g. TouchBoost and TouchExtend both reach
    /// OnTouchBoosterButtonClick; the time text starts as the booster's description.
    /// </summary>
    static PowerUpsButton BoosterButton(string name, string label, GameObject menu, UnityAction onClick)
    {
        PowerUpsButton booster = Add<PowerUpsButton>(name + "Booster", menu);
        booster.boostButton = MakeButton(name + "Boost", booster.gameObject, onClick);
        booster.extendButton = MakeButton(name + "Extend", booster.gameObject, onClick);
        booster.timeLeftText = Label(name + "Time", label, booster.gameObject);
        return booster;
    }
}
