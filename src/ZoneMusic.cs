/*
 * Starts boss music when an object tagged Player enters this object's 2D trigger, choosing the
 * track name from musicType.
 */
using UnityEngine;

public class ZoneMusic : MonoBehaviour
{
    public enum MusicType
    {
        MUSIC_BOSS_1,
        MUSIC_BOSS_2
    }

    public MusicType musicType;

	void Start()
    {
		
	}
	

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.CompareTag("Player"))
        {
            // A value matching neither case plays nothing, since the switch has no default.
            switch(musicType)
            {
                case MusicType.MUSIC_BOSS_1: AudioList.PlayMusic("Souls_music_Boss-A"); break;
                case MusicType.MUSIC_BOSS_2: AudioList.PlayMusic("Souls_music_Boss-A"); break;
            }
        }
    }
}
