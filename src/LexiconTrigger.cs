/*
 * An invisible sphere trigger that sends a lexicon entry to the server when the local player walks
 * in. Awake uses the object's name when no entry text is set and removes any renderer. Entries
 * fire either once only or at most every five seconds, and the editor gizmo shows only while the
 * trigger can still fire.
 */
using Steamworks;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class LexiconTrigger : MonoBehaviour
{
    [SerializeField, TextArea(4, 10)]private string _lexiconInfo;
    [SerializeField]private bool _onlyTriggerOnce;
    public bool _wasTriggered;

    public readonly float _triggerBuffer = 5;
    public float _currentBuffer;

    public void Awake()
    {
        if(string.IsNullOrEmpty(_lexiconInfo))
        {
            _lexiconInfo = gameObject.name;
        }

        if(GetComponent<Renderer>() != null)
        {
            Destroy(GetComponent<Renderer>());
        }
    }

    public void Update()
    {
        if(_currentBuffer > 0)
        {
            _currentBuffer -= Time.deltaTime;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("Player"))
            return;

        if (_onlyTriggerOnce && _wasTriggered)
            return;

        if (_currentBuffer > 0)
            return;

        Player _p = other.GetComponentInParent<Player>();

        if(_p != null)
        {         
            // another player's entry is its own machine's to show, and uses none of this one's
            if(_p.isLocalPlayer)
            {
                _p.Cmd_UpdateLexicon(_lexiconInfo);

                _wasTriggered = true;
                _currentBuffer = _triggerBuffer;
            }
        }
    }

    public void OnDrawGizmos()
    {
        if (_onlyTriggerOnce && _wasTriggered)
            return;

        if (_currentBuffer > 0)
            return;

        Gizmos.color = new Color(0, 1, 0, 0.5f);
        // The gizmo radius is fixed at 2.5 and does not follow the SphereCollider's radius.
        Gizmos.DrawWireSphere(transform.position, 2.5f);
    }
}
