/*
 * Moves and scales a layer to fake depth relative to the player. EstablishPosition records the
 * anchor position and applies the parallax preference through Setup, which shrinks the layer to 1
 * - Depth and enlarges its children to match. LateUpdate then shifts the layer by Depth times the
 * player's offset from that anchor. SetActive reapplies Setup to every layer it finds in the
 * scene, and in edit mode LateUpdate instead reassigns sprite sorting layers whenever the
 * descendant count changes.
 */
using Skyless.Assets.Code.Skyless.Game.Services;
using UnityEngine;
using Zenject;

public class ParallaxLayer : MonoBehaviour
{
    /// <summary>
    /// --------------
    /// Args
    /// --------------
    /// </summary> 
    public Color FogColor;
    /// <summary>
    /// Fraction of the player's movement that the layer follows, also used for its scale of 1 -
    /// Depth; 0.1 means 10% of the movement at a scale of 0.9.
    /// </summary>
    public float Depth = 0.1f;
    public string SortingLayer = string.Empty;
    public int SortingLayerIndex = -1;
    /// <summary>
    /// --------------
    /// Private Variables
    /// --------------
    /// </summary>
    Vector3 _initalPosition;
    int _lastChildCount;
    bool _paralaxActive;
    public bool hasSetup = false;

    [Inject]
    private ILocomotiveService _player;

    [Inject]
    private IPreferencesService _preferences;

    [Inject]
    private IGameState _gameState;

    /// <summary>
    /// --------------
    /// Functions
    /// --------------
    /// </summary>
    public void InitPosition()
    {
        EstablishPosition(transform.position);
    }

    public void EstablishPosition(Vector3 pos)
    {
        // Keeps the layer's own current z and takes only x and y from pos.
        _initalPosition = new Vector3(pos.x, pos.y, transform.position.z);
        Setup(_preferences.ParallaxEnabled);
    }

    void Setup(bool active)
    {
        _paralaxActive = active;
        // The flag is stored even in edit mode, but then no scaling happens and hasSetup keeps its
        // old value.
        if (!Application.isPlaying)
        {
            return;
        }

        float parallaxScale = 1 - Depth;

        float oldScale = transform.localScale.x;
        // If inactive set parallax-depth to be 1
        // If active set it to the parallax value
        if(!active)
            transform.localScale = Vector3.one;
        else
            transform.localScale = new Vector3(parallaxScale, parallaxScale, parallaxScale);

        // scale children the opposite way so they're the same size, relative to the layer's
        // previous scale so a repeated or undone setup does not compound it
        float childScale = oldScale / parallaxScale;
        // Example with Depth 0.1: from scale 1, turning on gives the layer 0.9 and multiplies the
        // children by 1/0.9; turning off from 0.9 gives the layer 1 and multiplies the children by
        // 0.9, which restores their size.
        if(!active)
            childScale = oldScale;

        for (int i = 0; i < transform.childCount; i++)
        {
            Vector3 scale = transform.GetChild(i).localScale;
            scale.Scale(new Vector3(childScale, childScale, childScale));
            transform.GetChild(i).localScale = scale;
        }
        hasSetup = true;
    }

    public static void SetActive(bool active)
    {
        // FindObjectsOfType returns only active objects, so disabled layers keep their previous
        // setup.
        ParallaxLayer[] layers = FindObjectsOfType<ParallaxLayer>();
        foreach (ParallaxLayer parallax in layers)
            parallax.Setup(active);
    }

    public static bool GetActive()
    {
        return true;
    }

    void LateUpdate()
    {
        // Returns before anything else, in edit mode as well, while the game is returning to the
        // title screen or when there is no player transform.
        if (_gameState.ReturningToTitleScreen.Value || _player.PlayerTransform == null)
        {
            return;
        }

        if (hasSetup)
        {
            if (!Application.isPlaying)
            {
                // Check for new children (since disabling Instancing de-parents them)
                int currentChildCount = ChildCount(transform);
                if (_lastChildCount != currentChildCount)
                {
                    SpriteRenderer[] renderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer r in renderers)
                        r.sortingLayerName = SortingLayer;
                }
                _lastChildCount = currentChildCount;
                return;
            }
            // Example: with Depth 0.1 and the player 10 units right of the anchor, the layer sits
            // 1 unit right; the z offset is scaled the same way.
            if (_paralaxActive)
                transform.position = (_player.PlayerTransform.position - _initalPosition) * Depth + _initalPosition;
            else
                transform.position = _initalPosition;
        }
    }

    /// <summary>
    /// Counts every descendant recursively, not just the direct children, so changes deep in the
    /// hierarchy are noticed.
    /// </summary>
    int ChildCount(Transform trans)
    {
        int childCount = trans.childCount;
        for (int i = 0; i < trans.childCount; i++)
        {
            childCount += ChildCount(trans.GetChild(i));
        }
        return childCount;
    }
}
