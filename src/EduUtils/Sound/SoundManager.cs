/*
 * Plays clips through one SoundManager per game. addSound only pairs a clip with a group name. The
 * first time a SoundClip plays, Play gives it its own AudioSource on a kept speaker object, and
 * later plays reuse that source. AudibleSound wraps the source for later checks and stops.
 */
using UnityEngine;

namespace EduUtils.Sound
{
    public class SoundClip
    {
        public AudioClip clip;
        public string group;
        public AudioSource source;

        public SoundClip(AudioClip clip, string group)
        {
            this.clip = clip;
            this.group = group;
        }
    }

    public class AudibleSound
    {
        private AudioSource source;

        public AudibleSound(AudioSource source)
        {
            this.source = source;
        }

        public bool isPlaying
        {
            // Gives false once the source is gone, for example after reset() destroys the speaker.
            get { return source != null && source.isPlaying; }
        }

        public void Play()
        {
            source.Play();
        }

        public void Stop()
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Plays each sound on its own AudioSource of one kept object. reset() drops the manager and
    /// its object, so each game starts with its own.
    /// </summary>
    public class SoundManager
    {
        private static SoundManager instance;
        private GameObject speaker;

        public static void reset()
        {
            // Destroying the speaker also removes every AudioSource that SoundClips still hold.
            // Unity then reports those sources as null, so each clip gets a new source on its next
            // Play.
            if (instance != null && instance.speaker != null)
                Object.Destroy(instance.speaker);
            instance = null;
        }

        public static SoundManager getInstance()
        {
            if (instance == null)
                instance = new SoundManager();
            return instance;
        }

        public SoundClip addSound(AudioClip clip, string group)
        {
            return new SoundClip(clip, group);
        }

        public AudibleSound Play(SoundClip sound)
        {
            if (speaker == null)
            {
                speaker = new GameObject("SoundManager");
                Object.DontDestroyOnLoad(speaker);
            }
            if (sound.source == null)
            {
                sound.source = speaker.AddComponent<AudioSource>();
                sound.source.clip = sound.clip;
            }
            // Playing an already playing source restarts it, so one clip never overlaps itself.
            sound.source.Play();
            return new AudibleSound(sound.source);
        }
    }
}
