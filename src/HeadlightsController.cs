/*
 * Turns the animation set on while this trigger overlaps an object whose HaloBehaviour has
 * LightFlicker set, and off again when such an object leaves.
 */
using UnityEngine;
using Skyless.Assets.Code.Skyless.Game.Helpers;

public class HeadlightsController : MonoBehaviour
{

    public RandomAnimationSet Animation;

    public void OnTriggerEnter2D(Collider2D coll)
    {
        var halo = coll.GetComponent<HaloBehaviour>();
        if ( halo != null && halo.LightFlicker)
        {
            Animation.Enabled = true;
        }
    }

    public void OnTriggerExit2D(Collider2D coll)
    {
        var halo = coll.GetComponent<HaloBehaviour>();
        if (halo != null && halo.LightFlicker)
        {
            Animation.Enabled = false;
        }
    }
}
