/*
 * Loads three clips from Resources and plays them through this object's AudioSource via a static
 * string-keyed method that any script can call. The static fields are only set in Start, so
 * PlaySound depends on this component's Start having run first.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    [SerializeField] float walkingSpeed;

    static float walkingSpeedStatic;

    public static AudioClip jinglebellsSound, walkingSound, snowballHitSound;
    static AudioSource audioSrc;

    void Start()
    {
        jinglebellsSound = Resources.Load<AudioClip>("Audio/jingle_bells");
        walkingSound = Resources.Load<AudioClip>("Audio/snow_walking");
        snowballHitSound = Resources.Load<AudioClip>("Audio/snowball");

        audioSrc = GetComponent<AudioSource>();
        walkingSpeedStatic = walkingSpeed;
    }

    public static void PlaySound(string clip)
    {
        // An unrecognised clip name does nothing.
        switch (clip)
        {
            case "jingle":
                audioSrc.PlayOneShot(jinglebellsSound);
                break;

            case "walk":
                // Walking is skipped while the source plays anything, so repeated calls don't
                // stack footsteps; "stop" ends every one-shot on the source.
                if (!audioSrc.isPlaying)
                {
                    audioSrc.PlayOneShot(walkingSound);
                }

                break;
            
            case "snowball":
                audioSrc.PlayOneShot(snowballHitSound);
                break;
            
            case "stop":
                audioSrc.Stop();
                break;
        }
    }
}
