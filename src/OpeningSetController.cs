#pragma warning disable

using UnityEngine;

/// <summary>
/// script for the HEN NINJA HOUSE, OPENING SET, also has the random animated props attached
/// </summary>
public class OpeningSetController : MonoBehaviour {
    private const float fHenPropSpawnXAxis = 0.8f;
    private const float fHenPropSpawnZAxis = 0.4f;

    /// <summary>
    /// particle to play when sharpening knife every x sec
    /// </summary>
    public GameObject sharpenKnifeEffect;

    /// <summary>
    /// hierarcy : AnimatorStateMachine
    /// animator for anim_HenNinjaHouse_OpeningSet.anim
    /// </summary>
    private Animator aOpeningSet;

    /// <summary>
    /// transform is created to hold all prop hens
    /// </summary>
    private Transform henPropsParent;

    /// <summary>
    /// similar to EnemyController, we load and spawn props hens and play their idle animations
    /// </summary>
    private GameObject propHen;

    /// <summary>
    /// how many prop hens to spawn
    /// depends on device quality level
    /// </summary>
    private GameObject[] propHenClones;
    private Animator[] aPropHenClones;
    private int propHenClonesCount;

    /// <summary>
    /// array containing all animation type props
    /// </summary>
    private Animation[] aAnimatedProps;

    private bool animationSetState;

    #region other scripts
    private SoundController hSoundController;
    private GameController hGameController;
    private MenuScript hMenuScript;
    private SpecialOccasionsController hSpecialOccasionsController;
    #endregion

    #region monobehaviour start, init
    private void Start()
    {
        hSoundController = GameObject.Find("SoundManager").GetComponent<SoundController>();
        
        hGameController = GameObject.Find("Player").GetComponent<GameController>();

        hMenuScript = GameObject.Find("GUIGroup/MenuGroup").GetComponent<MenuScript>();

        hSpecialOccasionsController = GameObject.Find("Player").GetComponent<SpecialOccasionsController>();

        aOpeningSet = GetComponent<Animator>();

        animationSetState = true;

        // The quality level is cast straight to a count. A level of 0 or lower spawns no hens and
        // leaves the hen arrays null.
        propHenClonesCount = (int)hGameController.getDeviceQualityLevel();

        // we instantiate atleast 1 prop hen
        if(propHenClonesCount > 0)
        {
            henPropsParent = transform.Find("Prop_Hens");

            propHen = (GameObject)Resources.Load("Props/Chicken_OpeningSet", typeof(GameObject));

            propHenClones = new GameObject[propHenClonesCount];
            aPropHenClones = new Animator[propHenClonesCount];

            for(int i=0; i< propHenClonesCount; i++)
            {
                propHenClones[i] = Instantiate(propHen);
                propHenClones[i].transform.parent = henPropsParent;
                // Random.Range(max, min) with the arguments reversed still returns a value between
                // them, so hens land within ±0.8 on X and ±0.4 on Z.
                propHenClones[i].transform.localPosition = new Vector3(Random.Range(fHenPropSpawnXAxis, -fHenPropSpawnXAxis), 0.0f, 
                                                                        Random.Range(fHenPropSpawnZAxis, -fHenPropSpawnZAxis));
                // Int overload, so the yaw is a whole number of degrees from 0 to 179.
                propHenClones[i].transform.localEulerAngles = new Vector3(0.0f, (float)Random.Range(0, 180), 0.0f);
                aPropHenClones[i] = propHenClones[i].GetComponent<Animator>();
                // The hens cycle through Idle_01, Idle_02 and Idle_03 by index. For example, hen 4
                // plays Idle_02.
                aPropHenClones[i].Play("Idle_0"+((i%3)+1).ToString());
            }
        }

        aAnimatedProps = new Animation[1];
        aAnimatedProps[0] = transform.Find("AirConditioner/airconditioner_blades").GetComponent<Animation>();
        
        // play kasai miny radio animation
        transform.Find("KasaiShop/Kasai_Shop_RadioAnim").GetComponent<Animator>().StartPlayback();
        // Playback with a negative speed makes the radio Animator run backwards.
        transform.Find("KasaiShop/Kasai_Shop_RadioAnim").GetComponent<Animator>().speed = -1.0f;

        // Init does nothing here because animationSetState was already set to true above.
        // toggleAnimationSet only acts when the state changes.
        Init();
    }

    private void Init()
    {
        toggleAnimationSet(true);
    }

    /// <summary>
    /// called from InGameController after launching animation is done
    /// </summary>
    public void Restart()
    {
        Init();
    }
    #endregion

    #region animation functions
    public void launchGame()
    {
        aOpeningSet.SetTrigger("launchGame");
    }

    /// <summary>
    /// playing particle effect KnifeSharpenEffect
    /// and sometimes OpeningSet idle sound fx
    /// </summary>
    void playKnifeSharpenEffect()
    {
        // Knife effects and sounds are produced only while the opening-set menu is current.
        if (hMenuScript.getCurrentMenu() == Menus.MainMenu)
        {


            GameObject hKnifeSharpenEffect = Instantiate(sharpenKnifeEffect);
            hKnifeSharpenEffect.transform.parent = transform;
            hKnifeSharpenEffect.transform.localPosition = new Vector3(0.14f, 1.58f, 0.65f);
            hSoundController.playEnemySound(EnemySounds.KnifeSharpen);

            // Range(0,15) yields 0 to 14, so the idle sound is tried about 1 time in 15 and is
            // skipped while it is already playing.
            if (Random.Range(0, 15) == 1 && !hSoundController.isEnemySoundPlaying(EnemySounds.OpeningSet_Idle))
            {
                hSoundController.playEnemySound(EnemySounds.OpeningSet_Idle);
            }

        }
    }

    public void playEnemyOpeningDialogue()
    {
        hSoundController.playEnemySound(EnemySounds.OpeningDialogue);
    }
    #endregion

    #region public functions
    /// <summary>
    /// toggle animations in the hen ninja house based on quality level
    /// </summary>
    /// <param name="state">SET TO false when loading any menu EXCEPT start/opening menu</param>
    public void toggleAnimationSet(bool state)
    {
        // A guard so that repeated calls with the same state do not restart the animations.
        if (animationSetState != state)
        {
            animationSetState = state;

            aOpeningSet.enabled = state;
            // Deactivating this GameObject also stops its own Update and coroutines until it is
            // reactivated.
            gameObject.SetActive(state);
            if (state == true)
            {
                aOpeningSet.Play("idle_01");
            }

            for (int i = 0; i < propHenClonesCount; i++)
            {
                aPropHenClones[i].enabled = state;
                if (state == true)
                {
                    // Int Range(1,4) picks from Idle_01 to Idle_03.
                    aPropHenClones[i].Play("Idle_0" + Random.Range(1, 4).ToString());
                }
            }

            for (int i = 0; i < aAnimatedProps.Length; i++)
            {
                aAnimatedProps[i].enabled = state;
                if (state == true)
                {
                    aAnimatedProps[i].Play();
                }
            }
        }
        
    }
    #endregion
}
