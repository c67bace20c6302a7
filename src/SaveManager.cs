using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps game progress in PlayerPrefs. It saves every 3 seconds and on pause or quit, restores the
/// state once after startup, and pays offline points for the time between sessions.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager instance;

    /// <summary>
    /// Set only when a pause starts while an interstitial or rewarded video is showing. Every
    /// resume clears it, so it affects only that one resume.
    /// </summary>
    private bool wasShowingAdBeforeExit;
    
    /// <summary>
    /// Each list holds one PlayerPrefs key per slot. Loading indexes these lists by ballLevels and
    /// balls, so they need at least that many keys.
    /// </summary>
    public List<string> ballsLevelPrefs = new List<string>();
    public List<string> ballsPositionPrefs = new List<string>();
    public List<string> ballsVelocityPrefs = new List<string>();

    /// <summary>
    /// Load reads these by index for every circle, so each list needs at least as many keys as
    /// circles. Save writes one slot per circlePositionPrefs key.
    /// </summary>
    public List<string> circleValuePrefs = new List<string>();
    public List<string> circleValueTypePrefs = new List<string>();
    public List<string> circlePositionPrefs = new List<string>();

    public string TouchBreakLevelPref = "TOUCH_LEVEL"; 
    public string GameLevelPref = "GAME_LEVEL";
    public string GamePointsPoolPrefValue = "GAME_POINTS_POOL_VALUE";
    public string GamePointsPoolPrefType = "GAME_POINTS_POOL_TYPE";
    public string GameIdlePoolPrefValue = "GAME_IDLE_POOL_VALUE";
    public string GameIdlePoolPrefType = "GAME_IDLE_POOL_TYPE";
    public string GamePointsPrefValue = "GAME_POINTS_VALUE";
    public string GamePointsPrefType = "GAME_POINTS_TYPE";
    /// <summary>
    /// The quit time is stored as a string holding a double. A float keeps about 7 significant
    /// digits, so a count of hundreds of millions of seconds would lose whole seconds.
    /// </summary>
    public string TimeWhenQuitPref = "TIME_ONQUIT";

    /// <summary>
    /// Lets Update start GetIdlePoints once per launch or resume. The reading happens before
    /// SaveGameRoutine's first save, which waits 3 seconds and then overwrites the quit time.
    /// </summary>
    private bool OpenIdlePoints = true;
    
    void Awake()
    {
        instance = this;

        // Needs LevelManager.instance to be assigned before this Awake runs.
        LevelManager.instance.level = PlayerPrefs.GetInt(GameLevelPref, 1);
    }

    void Start()
    {
        StartCoroutine(LevelLoadRoutine());
        StartCoroutine(SaveGameRoutine());
    }

    void Update()
    {
        if(OpenIdlePoints)
        {
            StartCoroutine(GetIdlePoints());
            OpenIdlePoints = false;
        }
    }

    /// <summary>
    /// Waits to the end of the first frame so the other managers' Start methods have run before
    /// their state is overwritten.
    /// </summary>
    IEnumerator LevelLoadRoutine()
    {
        //para que o load aconteça depois de tudo carregado
        yield return new WaitForEndOfFrame();

        PowerUpsManager.instance.LoadPowerUpsTimeLeft();

        //Arrumando PUNCH DE LEVEL
        TouchBreakerManager.instance.level = PlayerPrefs.GetInt(TouchBreakLevelPref, 1);

        //Arrumando pontos
        float pointValue = PlayerPrefs.GetFloat(GamePointsPrefValue, 0);
        int pointType = PlayerPrefs.GetInt(GamePointsPrefType, 0);
        Number pointsNumber = new Number(pointValue, pointType);
        // Restored values go through AddPoints, so they add onto whatever the pools already hold.
        PointsManager.instance.AddPoints(pointsNumber, false, false);

        float pointPoolValue = PlayerPrefs.GetFloat(GamePointsPoolPrefValue, 0);
        int pointPoolType = PlayerPrefs.GetInt(GamePointsPoolPrefType, 0);
        Number pointsPoolNumber = new Number(pointPoolValue, pointPoolType);
        PointsManager.instance.AddPoints(pointsPoolNumber, true, false);

        float pointIdlePoolValue = PlayerPrefs.GetFloat(GameIdlePoolPrefValue, 0);
        int pointIdlePoolType = PlayerPrefs.GetInt(GameIdlePoolPrefType, 0);
        Number IdlePoolNumber = new Number(pointIdlePoolValue, pointIdlePoolType);
        PointsManager.instance.AddPoints(IdlePoolNumber, true, true);

        //Arrumando level das bolas
        for (int i = 0; i < LevelManager.instance.ballLevels.Length; ++i)
        {
            LevelManager.instance.ballLevels[i] = PlayerPrefs.GetInt(ballsLevelPrefs[i], 0);
        }

        //Arrumando as bolas no lugar certo
        for (int i = 0; i < BallsContainer.instance.balls.Count; ++i)
        {
            Vector3 pos = stringToVector3(PlayerPrefs.GetString(ballsPositionPrefs[i], "(0,0,0)"));
            // The default has three items but only the first two are read, so the result is (0,0).
            Vector2 vel = stringToVector2(PlayerPrefs.GetString(ballsVelocityPrefs[i], "(0,0,0)"));
            BallsContainer.instance.balls[i].LoadBall(pos, vel);
        }

        //Arrumando os circles nos lugares certos
        for (int i = 0; i < CirclesManager.instance.circles.Count; ++i)
        {
            // A slot saved with type -1 marks an inactive circle. After Die() the same index is
            // read again, so the loop only moves on if circles gets shorter.
            HitCircle circle = CirclesManager.instance.circles[i];

            //valor do circle
            int valueType = PlayerPrefs.GetInt(circleValueTypePrefs[i], 0);
            float valueValue = PlayerPrefs.GetFloat(circleValuePrefs[i], 0);
            Number valueNumber = new Number(valueValue, valueType);
            // Value 0 with type 0 is the unsaved default, so the circle keeps its scene state.
            if (valueType == 0 && valueValue == 0)
            {
                //se for default nao faz nada. O cara fica do jeito q tiver.
            }
            else
            {
                circle.LoadCircle(false, valueNumber);
            }

            //posicao do circle
            Vector3 pos = stringToVector3(PlayerPrefs.GetString(circlePositionPrefs[i], "0,0,0"));
            // A zero position counts as unsaved and leaves the circle where it is.
            if (pos != Vector3.zero)
            {
                circle.transform.position = pos;
            }

            //checagem pra ver se o circle estah morto
            if (valueType == -1)
            {
                //checa de novo da prox vez
                --i;
                //desaparece
                circle.Die();
            }
        }
    }

    /// <summary>
    /// Accepts text with or without parentheses. For example, "(1.5, -2, 0)" becomes "1.5, -2, 0"
    /// and then the values 1.5, -2 and 0. Leading spaces are allowed by float.Parse. The text is
    /// read with a dot as the decimal separator, as Vector3.ToString writes it, whatever the
    /// device's locale. Fewer than three items throws.
    /// </summary>
    Vector3 stringToVector3(string str)
    {
        // Remove the parentheses
        if (str.StartsWith("(") && str.EndsWith(")"))
        {
            str = str.Substring(1, str.Length - 2);
        }

        // split the items
        string[] sArray = str.Split(',');

        // store as a Vector3
        Vector3 result = new Vector3(
            float.Parse(sArray[0], System.Globalization.CultureInfo.InvariantCulture),
            float.Parse(sArray[1], System.Globalization.CultureInfo.InvariantCulture),
            float.Parse(sArray[2], System.Globalization.CultureInfo.InvariantCulture));

        return result;
    }

    /// <summary>
    /// Same parsing as stringToVector3. Any items after the second are ignored.
    /// </summary>
    Vector2 stringToVector2(string str)
    {
        // Remove the parentheses
        if (str.StartsWith("(") && str.EndsWith(")"))
        {
            str = str.Substring(1, str.Length - 2);
        }

        // split the items
        string[] sArray = str.Split(',');

        // store as a Vector2
        Vector2 result = new Vector2(
            float.Parse(sArray[0], System.Globalization.CultureInfo.InvariantCulture),
            float.Parse(sArray[1], System.Globalization.CultureInfo.InvariantCulture));

        return result;
    }

    IEnumerator GetIdlePoints()
    {
        //pega tempo da quitTime
        double TimeWhenQuit = System.Convert.ToDouble(PlayerPrefs.GetString(TimeWhenQuitPref, "0"));
        double TimeNow = SecondsNow(System.DateTime.Now);
        double secondsPassed = TimeNow - TimeWhenQuit;

        // Booster time used offline is the smaller of the time away and the seconds left at exit.
        // With 120 seconds left, 300 seconds away gives 120 and 60 seconds away gives 60.
        double cashBoosterTimeElapsed = 0;
        double powerBoosterTimeElapsed = 0;

        //Vê quanto ainda resta do cashbooster
        if(PowerUpsManager.instance.cashBooster.secondsLeftOnExit > 0)
        {
            //se o tempo decorrido eh menor que o tempo restante, retorna só o tempo decorrido
            if(TimeElapsedSinceLastSession() < PowerUpsManager.instance.cashBooster.secondsLeftOnExit)
            {
                cashBoosterTimeElapsed = TimeElapsedSinceLastSession();
            }
            else
            {
                cashBoosterTimeElapsed = PowerUpsManager.instance.cashBooster.secondsLeftOnExit;
            }
        }

        if (PowerUpsManager.instance.powerBooster.secondsLeftOnExit > 0)
        {
            if (TimeElapsedSinceLastSession() < PowerUpsManager.instance.powerBooster.secondsLeftOnExit)
            {
                powerBoosterTimeElapsed = TimeElapsedSinceLastSession();
            }
            else
            {
                powerBoosterTimeElapsed = PowerUpsManager.instance.powerBooster.secondsLeftOnExit;
            }
        }

        // secondsPassed was taken before this wait. rewardDouble is read after it, so a value set
        // during the half second still counts.
        yield return new WaitForSeconds(0.5f);
       
        //caso o app tenho sido fechado pela primeira vez ou
        //abriu a tela de reward logo depois de ter fechado o jogo
        //nao faz nada
        if (TimeWhenQuit == 0)
        {
            // A quit time of 0 is the default, meaning no save has ever been made, so nothing is
            // paid.
            secondsPassed = 0;
        }
        else if (CollectMenu.rewardDouble == true)
        {
            Debug.Log("PointsManager: rewardDouble:true");
        }
        else
        {
            Debug.Log("PointsManager: rewardDouble:false, calling GiveIdlePoints");
            PointsManager.instance.GiveIdlePoints(secondsPassed, cashBoosterTimeElapsed, powerBoosterTimeElapsed);
        }
    }

    IEnumerator SaveGameRoutine()
    {      
        while (true)
        {
            yield return new WaitForSeconds(3);
            LevelSave();
        }
    }

    /// <summary>
    /// Also stamps the current time as the quit time. Any later session measures its time away from
    /// the last call here.
    /// </summary>
    public void LevelSave()
    {
        //Salvando level das bolas
        for (int i = 0; i < LevelManager.instance.ballLevels.Length; ++i)
        {
            PlayerPrefs.SetInt(ballsLevelPrefs[i], LevelManager.instance.ballLevels[i]);
        }

        //Salvando PUNCH
        PlayerPrefs.SetInt(TouchBreakLevelPref, TouchBreakerManager.instance.level);
        //Salvando Level
        PlayerPrefs.SetInt(GameLevelPref, LevelManager.instance.level);      
        //Salvando pontos
        PlayerPrefs.SetFloat(GamePointsPrefValue, PointsManager.instance.points.value);
        PlayerPrefs.SetInt(GamePointsPrefType, PointsManager.instance.points.valueType);

        PlayerPrefs.SetFloat(GamePointsPoolPrefValue, PointsManager.instance.collectPointsPool.value);
        PlayerPrefs.SetInt(GamePointsPoolPrefType, PointsManager.instance.collectPointsPool.valueType);

        PlayerPrefs.SetFloat(GameIdlePoolPrefValue, PointsManager.instance.idlePointsPool.value);
        PlayerPrefs.SetInt(GameIdlePoolPrefType, PointsManager.instance.idlePointsPool.valueType);

        //pega o horario agora em segundos
        PlayerPrefs.SetString(TimeWhenQuitPref, System.Convert.ToString(SecondsNow(System.DateTime.Now)));

        PowerUpsManager.instance.SavePowerUpsTimeLeft();

        //Salva a posicao das bolinhas
        for (int i = 0; i < ballsPositionPrefs.Count; ++i)
        {
            // Indexes balls by the key count, so balls must hold at least ballsPositionPrefs.Count
            // entries.
            PlayerPrefs.SetString(ballsPositionPrefs[i], BallsContainer.instance.balls[i].transform.position.ToString());
            PlayerPrefs.SetString(ballsVelocityPrefs[i], BallsContainer.instance.balls[i].rigid.velocity.ToString());
        }

        //Salva a posicao dos circles
        for (int i = 0; i < circlePositionPrefs.Count; ++i)
        {
            string pos = "(0,0,0)";
            float value = 0;
            int valueType = -1; //usa -1 como flag de circle inativo

            //checa se eh circle ativo, caso ela nao exista no save. 
            //Isso pode ocorrer qnd o jogador muda de uma versão que tem menos circles pra uma que tem mais.
            if (i < CirclesManager.instance.circles.Count)
            {
                HitCircle circle = CirclesManager.instance.circles[i];
                pos = circle.transform.position.ToString();
                value = circle.value.value;
                valueType = circle.value.valueType;
            }

            // Slots beyond the current circles still get written, with the -1 flag and a zero
            // position.
            PlayerPrefs.SetString(circlePositionPrefs[i], pos);
            PlayerPrefs.SetFloat(circleValuePrefs[i], value);
            PlayerPrefs.SetInt(circleValueTypePrefs[i], valueType);
        }      
    }


    void OnApplicationQuit()
    {
        LevelSave();
        OpenIdlePoints = true;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            //para as coroutines de save e de pegar os pontos. Ao voltar, reinicia o save, mas nao
            //pega os pontos idle se um anuncio estava sendo mostrado
            if (AdNetworksManager.instance.IsShowingInterstitial() || AdNetworksManager.instance.IsShowingRewardedVideo())
            {
                wasShowingAdBeforeExit = true;
            }
            // Saving before StopAllCoroutines records the pause moment. The save loop and any
            // pending GetIdlePoints then stop until the resume.
            LevelSave();
            StopAllCoroutines();          
        }
        else
        {
            StartCoroutine(SaveGameRoutine());
            if (!wasShowingAdBeforeExit)
            {
                //pega os pontos idle
                OpenIdlePoints = true;
            }
            wasShowingAdBeforeExit = false;
        }
    }

    public double TimeElapsedSinceLastSession()
    {
        double TimeWhenQuit = System.Convert.ToDouble(PlayerPrefs.GetString(TimeWhenQuitPref, "0"));
        double TimeNow = SecondsNow(System.DateTime.Now);
        double secondsPassed = TimeNow - TimeWhenQuit;
        return secondsPassed;
    }

    /// <summary>
    /// Seconds since a fixed day, counted in UTC so that a daylight-saving or time-zone change
    /// between save and load doesn't shift the time away.
    /// </summary>
    private double SecondsNow(System.DateTime time)
    {
        System.TimeSpan timeSpan = (time.ToUniversalTime() - new System.DateTime(2017, 10, 8));
        return timeSpan.TotalSeconds;
    }

}
