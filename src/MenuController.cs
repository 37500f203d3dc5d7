/*
 * Keeps the menu volume in step with its UI and starts the game. Awake fills the slider from the
 * saved volume. Every physics step copies the slider value onto each AudioSource of the
 * AudioManager found in Start, or sets them to zero while the sound toggle is off. StartGame saves
 * the volume, fades out and loads the gameplay scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public static MenuController instance;
    public GameObject background;
    public Slider soundSlider;
    public Animator anim;
    public Toggle SoundToggle;
    public Image black;
    AudioSource[] audioSources;

    void Awake()
    {
        soundSlider.value = PlayerPrefs.GetFloat("volume", 20);
        // Only the first MenuController stays as instance; a later copy destroys its whole
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    private float time;
    public float scrollingSpeed =2;


    private void FixedUpdate()
    {
        if(!SoundToggle.isOn)
        {
            foreach (var item in audioSources)
            {
                item.volume = 0;
            }
        }
        else
        {
            foreach (var item in audioSources)
            {
                item.volume = soundSlider.value;
            }
        }
        
    }
    void Start()
    {
        audioSources = FindObjectOfType<AudioManager>().GetComponents<AudioSource>();

    }

    public void Exp()
    {
    }
    public void StartGame()
    {
        PlayerPrefs.SetFloat("volume", soundSlider.value);
        StartCoroutine(Fading());
    }
    IEnumerator Fading()
    {
        anim.SetTrigger("FadeIn");

        

        // The scene changes only once the fade animation has raised the overlay's alpha to 0.93.
        yield return new WaitUntil(() => black.color.a >= 0.93);
        SceneManager.LoadScene("GamePlay");
    }
}
