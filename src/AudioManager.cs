/*
 * Keeps one persistent audio object. It builds an AudioSource for each configured Sound, plays
 * sounds by name, and mutes or unmutes all of them every frame from a UI toggle. Awake has to fill
 * each Sound's source before Play or Update can use it. When a second instance wakes, it hands its
 * toggle to the existing one and then destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;



[Serializable]
public class Sound
{
    /// <summary>
    /// Play finds a sound by matching this name exactly, and the first matching entry wins.
    /// </summary>
    public string name;
    public AudioClip clip;
    [Range(0f, 1f)]
    public float volume;
    [Range (0.1f, 3f)]
    public float pitch;
    public bool loop;
    public bool mute;


    [HideInInspector]
    public AudioSource source;
}

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    public static AudioManager instance;
    public Toggle sound;
    public bool soundEnabled = false;
    

    void Awake(){
        if(AudioManager.instance == null){
            instance = this;
        }else{ 
            // Gives the surviving instance this scene's toggle, so its Update reads the current
            // UI.
            instance.sound = sound;
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
        foreach(Sound s in sounds){
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.mute = s.mute;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
            // A spatial blend of 1 makes each source fully 3D.
            s.source.spatialBlend = 1f;
        }
        
    }

    void Start(){
        Play("MainTheme");
    }

    public void Play(string name){
        // Array.Find returns the first Sound whose name equals the argument.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        s.source.Play();
    }

    private void Update(){
        if(sound.isOn == true){
            soundEnabled = true;
            foreach(Sound s in sounds){
                
                s.source.mute = false;
            }
            
        }else{
            soundEnabled = false;
            foreach(Sound s in sounds){
                
                s.source.mute = true;
            }
        }
    }

}
