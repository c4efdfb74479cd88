/*
 * When a player-layer collider enters, destroys the map instance's previous visual override and
 * spawns _overrideVisuals at the trigger's position in its place. On exit it only drops the
 * reference, so the last spawned object stays in the scene.
 */
using UnityEngine;

public class MapVisualOverrideTrigger : MonoBehaviour
{
    [SerializeField] public MapInstance _setMapInstance;
    [SerializeField] public MapInstanceVisuals _overrideVisuals;
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == GameManager._current._playerCharacterLayer)
        {
            if(_setMapInstance != null)
            {
                if (_setMapInstance._setOverrideVisuals != null)
                    _setMapInstance._setOverrideVisuals = null;
            }

            _setMapInstance._setOverrideVisuals = _overrideVisuals;
            _setMapInstance._useOverrideVisuals = true;
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == GameManager._current._playerCharacterLayer)
        {
            _setMapInstance._useOverrideVisuals = false;
        }
    }
}
