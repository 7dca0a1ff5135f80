/*
 * Drives the camera's background colour and a light-gradient sprite from paired palettes of
 * background and light colours. Start picks the first pair, or a test pair, and subscribes to
 * level and loop events. In daily play it switches to the tournament pair whose index
 * setColorIndex stored. Outside daily play, each new level advances the index cyclically and
 * restarts a blend that Update runs from the old colour to the new one. A completed loop whitens
 * the light, which Update then fades back, and the main menu overrides the camera colour.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BackgroundColorManager : MonoBehaviour
{
	Camera myCamera;

	public SpriteRenderer light;
    public GameObject BokehPrefab;
	/// <summary>
	/// Blend progress from oldBGColor to newBGColor; 1 means finished, and OnNewLevelReached resets
	/// it to 0 to start a new blend.
	/// </summary>
	float t = 1f;

	int colorIndex = 0;

	float lightUp = 0f;

	Color newBGColor, oldBGColor, currentBGColor;

    public int pRNGColorIndex = -1;

	Player player;

    public Image GameOverPanelBG;

    public Color MainMenuColor;

	float pointsSinceLastColorChange = 0f;

	/// <summary>
	/// Whiteness of the light gradient: 1 is fully white, and Update decays it to 0.
	/// </summary>
	float lightAlpha = NORM_LIGHT_ALPHA;
    const float NORM_LIGHT_ALPHA = 0.75f;

    public Color[] BackgroundColors;
	public Color[] LightGradientColors;

    public Color[] BackgroundColorsChineseNewYear;
    public Color[] LightGradientColorsChineseNewYear;

    public Color[] TournamentBackgroundColors;
    public Color[] TournamentLightGradientColors;
    

	public bool TestColorPair = false;
	public int TestIndex = 0;

    public GameObject backgroundLightGradientObject;
	void Awake()
	{
        
		pRNGColorIndex = -1;
	}

    void Start()
    {
		colorIndex = 0;
        if (TestColorPair)
        {
            colorIndex = TestIndex;
        }
		lightAlpha = 0f;
		pointsSinceLastColorChange = 0f;
        myCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

        EventManager.Instance.AddListener<GameEventType.NewLevelReached>(OnNewLevelReached); 

        EventManager.Instance.AddListener<GameEventType.CompletedLoopEvent>(OnCompletedLoop);

        player = GameObject.Find("Player").GetComponent<Player>();

        // The non-tournament colour pair is applied first; in daily play it is replaced just
        // below.
        newBGColor = oldBGColor = currentBGColor = BackgroundColorsChineseNewYear[colorIndex];
        myCamera.backgroundColor = currentBGColor;
        light.material.color = LightGradientColorsChineseNewYear[colorIndex];
        player.setOutlineColor(currentBGColor);

        // pRNGColorIndex stays -1 unless setColorIndex ran before Start, since Awake resets it;
        // then daily play takes the first tournament pair.
        if (GameManager.playingDaily)
        {

            // Out-of-range indices fall back to the first pair; for example, 7 with five
            // tournament colours becomes 0.
            if (pRNGColorIndex < 0)
            {
                pRNGColorIndex = 0;
            }
            if (pRNGColorIndex >= TournamentBackgroundColors.Length)
            {
                pRNGColorIndex = 0;
            }

            colorIndex = pRNGColorIndex;

            newBGColor = oldBGColor = currentBGColor = TournamentBackgroundColors[pRNGColorIndex];            
            myCamera.backgroundColor = currentBGColor;
            setLightWhiteness(0f);
            player.setOutlineColor(currentBGColor);
        }
    }

    /// <summary>
    /// Reads colorIndex from whichever palette is active, so each light array must be at least as
    /// long as the background array it is paired with.
    /// </summary>
    public Color getCurrentLightColor()
    {
        if (GameManager.playingDaily)
        {
            return TournamentLightGradientColors[colorIndex];
        }
        else
        {
            return LightGradientColorsChineseNewYear[colorIndex];

        }
    }
    public Color getCurrentBGColor()
    {
        if (GameManager.playingDaily)
        {
            return TournamentBackgroundColors[colorIndex];
        }
        else
        {
            return BackgroundColorsChineseNewYear[colorIndex];

        }
    }

    /// <summary>
    /// Only stores the index; it takes effect in Start. It must therefore be called after Awake,
    /// which resets it, and before Start. TestColorPair overrides the argument.
    /// </summary>
    public void setColorIndex(int index)
    {
        if (TestColorPair)
        {
            pRNGColorIndex = TestIndex;
        }
        else
        {
            pRNGColorIndex = index;
        }
    }

	void OnCompletedLoop(GameEventType.CompletedLoopEvent e)
	{
		lightAlpha = 1f;
	}

    /// <summary>
    /// The integer Range excludes its maximum, so each slot swaps with itself or a later slot. An
    /// empty array leaves the loop unrun.
    /// </summary>
    void reshuffle(int[] rgb)
    {
        // Knuth shuffle algorithm (or Fisher-Yates shuffle)
        for (int t = 0; t < rgb.Length; t++)
        {
            int tmp = rgb[t];
            int r = UnityEngine.Random.Range(t, rgb.Length);
            rgb[t] = rgb[r];
            rgb[r] = tmp;
        }
    }


	/// <summary>
	/// Daily play keeps a single tournament pair, so levels don't change colour there. With four
	/// colours the index goes 3, then 4, wrapping to 0.
	/// </summary>
	void OnNewLevelReached(GameEventType.NewLevelReached e)
	{
        if (GameManager.playingDaily)
        {
            return;
        }

        pointsSinceLastColorChange = 0f;
        colorIndex += 1;
        if (colorIndex >= BackgroundColorsChineseNewYear.Length)
        {
            colorIndex = 0;
        }

        newBGColor = BackgroundColorsChineseNewYear[colorIndex];
        // The game-over panel takes the new colour at once, while the camera blends toward it.
        GameOverPanelBG.color = newBGColor;
        setLightWhiteness(0f);
        t = 0.0f;
        lightUp = 1f;
        player.setOutlineColor(newBGColor);
    }

	/// <summary>
	/// Clamps to 0..1, then mixes the palette light colour with white; 0.25 gives 75% palette
	/// colour plus 25% white.
	/// </summary>
	void setLightWhiteness(float lightness)
	{
		if (lightness < 0f)
		{
			lightness = 0f;
		}
		else if (lightness > 1f)
		{
			lightness = 1f;
		}

        if (GameManager.playingDaily)
        {
            light.material.color = TournamentLightGradientColors[colorIndex] * (1f - lightness) + (Color.white * lightness);            
        }
        else
        {
            light.material.color = LightGradientColorsChineseNewYear[colorIndex] * (1f - lightness) + (Color.white * lightness);
        }
	}




    void Update()
    {

		if (lightAlpha > 0f)
		{
		    // This subtracts 0.01 per sixtieth of a second, so a fade from 1 lasts about 1.67
		    // seconds of real time and still runs when timeScale is 0.
		    lightAlpha -= .01f * Time.unscaledDeltaTime * 60f;
		    if (lightAlpha < 0f)
		    {
                lightAlpha = 0f;
		    }
		    setLightWhiteness(lightAlpha);

		    float scaleAmt = ExtensionMethods.convertToRange(lightAlpha, 0f, 1f, 75, 300);
		    backgroundLightGradientObject.transform.localScale = new Vector3(scaleAmt, scaleAmt, scaleAmt);
		    
		}
			

		if (GameManager.inMainMenu())
		{
            myCamera.backgroundColor = MainMenuColor;
		}
		else
		{
		    if (lightUp > 0f)
		    {
		        lightUp *= .95f;
		        // Starting from 1, multiplying by 0.95 each frame drops below 0.01 after about 90
		        // frames.
		        if (lightUp < .01f)
		        {
		            lightUp = 0f;
		        }

		        Color rgb = new Color(1f, 1f, 1f, .25f);
		        Color grayscaleAfterimage = new Color(1f, 1f, 1f, 1f);
		        float transparency = 30f;
		        float grayscaleTransparency = 60f;
		    }

            if (t < 1f)
            {
                // Scaled time times 3 makes the blend last about a third of a second. On
                // finishing, it snaps exactly to the new colour, which becomes the start of the
                // next blend.
                t += Time.deltaTime * 3f;
                if (t >= 1f)
                {
                    t = 1f;
                    myCamera.backgroundColor = newBGColor;
                    currentBGColor = newBGColor;
                    oldBGColor = newBGColor;
                }
                else
                {
                    // This is a linear mix; at t = 0.5 the old and new colours are weighted
                    // equally.
                    myCamera.backgroundColor = currentBGColor = (oldBGColor * (1 - t)) + ((newBGColor * t));
                }
            }
		}
	}
}
