/*
 * Wraps a SkeletonAnimation so that starting an animation also schedules its configured sounds.
 * Play and AddAnimation find the first soundAniamtionList entry with a matching name, start one
 * delayed coroutine for each sound, and then pass the call on to the Spine animation state. Awake
 * fills SpineAnimation from the required component.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SkeletonAnimation))]
public class SpineControler : MonoBehaviour
{
    public SkeletonAnimation SpineAnimation;
    public List<AnimationList> soundAniamtionList;
    private void Awake()
    {
        SpineAnimation = GetComponent<SkeletonAnimation>();
    }

    [System.Serializable]
    public struct AnimationList
    {
        public string spineAnimationName;
        public List<SoundList> soundList;
    }
    [System.Serializable]
    public struct SoundList
    {
        public string SoundName;
        /// <summary>
        /// Seconds passed to DelayTime.DelayToDo; isMusic chooses playMusic over playSound.
        /// </summary>
        public float DelayTime;
        public bool isMusic;
    }
    public Spine.TrackEntry Play(int trackIndex, string animationName, bool loop)
    {
        foreach (AnimationList aniSound in soundAniamtionList)
        {
            if (aniSound.spineAnimationName.Equals(animationName))
            {
                foreach (SoundList sound in aniSound.soundList)
                {
                    // Each closure captures its own iteration's sound, so every scheduled action
                    // plays its own clip.
                    System.Action act = () =>
                    {
                        if (sound.isMusic)
                        {
                            // Names missing from the list are skipped.
                            if (AudioPlayer.musicNames.Contains(sound.SoundName))
                            {
                                AudioPlayer.instance.playMusic(AudioPlayer.musicNames.IndexOf(sound.SoundName));
                            }
                        }
                        else
                        {
                            if (AudioPlayer.soundNames.Contains(sound.SoundName))
                            {
                                AudioPlayer.instance.playSound(AudioPlayer.soundNames.IndexOf(sound.SoundName));
                            }
                        }
                    };
                    // The delay counts from this call; the delay argument of AddAnimation is not
                    // added to it.
                    StartCoroutine(DelayTime.DelayToDo(act, sound.DelayTime));
                }
                // Only the first entry with a matching name supplies sounds.
                break;
            }
        }

        // SetAnimation replaces whatever is playing on the track at once.
        return SpineAnimation.state.SetAnimation(trackIndex, animationName, loop);
    }

    public Spine.TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay = 0)
    {
        foreach (AnimationList aniSound in soundAniamtionList)
        {
            if (aniSound.spineAnimationName.Equals(animationName))
            {
                foreach (SoundList sound in aniSound.soundList)
                {
                    System.Action act = () =>
                    {
                        if (sound.isMusic)
                        {
                            int index = AudioPlayer.soundNames.IndexOf(sound.SoundName);
                            if (index > -1)
                            {
                                AudioPlayer.instance.playMusic(index);
                            }
                        }
                        else
                        {
                            int index = AudioPlayer.soundNames.IndexOf(sound.SoundName);
                            if (index > -1)
                            {
                                AudioPlayer.instance.playSound(index);
                            }
                        }
                    };
                    StartCoroutine(DelayTime.DelayToDo(act, sound.DelayTime));
                }
                break;
            }
        }
        // AddAnimation queues the animation after the track's current entry, with the given delay.
        return SpineAnimation.state.AddAnimation(trackIndex, animationName, loop, delay);
    }

}
