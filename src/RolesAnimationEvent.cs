/*
 * Receives animation events from role models: the two pose-completion events go to the select-car
 * form when one exists, and the two name-based events play a sound or music clip.
 */
using UnityEngine;
using Logic;

class RolesAnimationEvent : MonoBehaviour
{
    public void StandAniOver()
    {
        if(UISelectCarForm.Instance != null)
        {
            UISelectCarForm.Instance.StandAniOver();
        }
    }
    public void DoPoseOver()
    {
        if(UISelectCarForm.Instance != null)
        {
            UISelectCarForm.Instance.DoPoseOver();
        }
    }

    public void 播放音效(string soundName)
    {
        int idx = AudioPlayer.soundNames.IndexOf(soundName);
        if(idx > -1)
        {
            AudioPlayer.instance.playSound(idx);
        }
    }

    /// <summary>
    /// The name is looked up in soundNames; a name not found there is ignored.
    /// </summary>
    public void 播放音乐(string musicName)
    {
        int idx = AudioPlayer.soundNames.IndexOf(musicName);
        if(idx > -1)
        {
            AudioPlayer.instance.playMusic(idx);
        }
    }

}
