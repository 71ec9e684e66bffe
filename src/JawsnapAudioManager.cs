/*
 * Plays the jawsnap clip when one is assigned and the linked agent is not dying; the clip check
 * comes first, so AgentController is read only when a clip is set.
 */
using Skyless.Assets.Code.Skyless.Audio.Monobehaviors;
using UnityEngine;

public class JawsnapAudioManager : MonoBehaviour
{
    public RandomClip JawsnapRandomClip;
    
    public AgentController AgentController;

    public void PlayJawsnap()
    {
        if (JawsnapRandomClip != null && !AgentController.Dying)
        {
            JawsnapRandomClip.PlayRandom();
        }
    }
}
