/*
 * Moves an object along a list of points, stepping each frame toward the point at _currentIndex.
 * The points come from the inspector or from the object's children. Indices set through
 * CurrentIndex are clamped into range, and an optional NetTrigger or a wall collision decides when
 * it moves and when it advances. Movement audio switches between a looping clip and a one-shot end
 * clip as the moving flag changes.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class LerpPosition : MonoBehaviour
{
    public NetworkTransformUnreliable _netTransform;
    [Header("Lerp Transform")]
    [SerializeField]private float _lerpSpeed;
    [SerializeField]private bool _isSmoothLerp;
    [SerializeField]private bool _autoMove;
    [SerializeField]private bool _switchIndexOnWallCollide;
    public bool _isMoving;

    [Header("Trigger Relation")]
    [SerializeField] private NetTrigger _interactTrigger;

    [Header("Position Points")]
    [SerializeField]private int _startingIndex;
    [SerializeField]private bool _collectChildPoints;
    [SerializeField]private List<Transform> _positionIndex = new List<Transform>();
    public int _currentIndex;
    /// <summary>
    /// Setting CurrentIndex clamps instead of throwing: with 3 points, 5 becomes 2 and -1 becomes
    /// 0.
    /// </summary>
    public int CurrentIndex { get { return _currentIndex; } set { Apply_PositionIndex(value); } }

    [Header("Audio")]
    [SerializeField]private AudioSource _aSrc;
    [SerializeField]private AudioClip _beginMove;
    [SerializeField]private AudioClip _moveLoop;
    [SerializeField]private AudioClip _endMove;

    public AudioSource[] _audioCache;

    public void Awake()
    {
        _netTransform = GetComponentInParent<NetworkTransformUnreliable>();
    }

    public void Start()
    {
        Init_ExtractPositionIndex();
    }

    public void Init_ExtractPositionIndex()
    {
        if(_collectChildPoints)
        {
            // Direct children replace the inspector list, in hierarchy order; deeper descendants
            // are not included.
            _positionIndex = new List<Transform>();

            foreach(Transform _t in transform)
            {
                _positionIndex.Add(_t);
            }
        }

        Apply_PositionIndex(_startingIndex);
    }

    public void Apply_PositionIndex(int _index)
    {
        // With an empty list Count - 1 is -1, so any index leaves _currentIndex at -1; the empty
        // check in Update keeps that value from being used.
        if(_index > _positionIndex.Count - 1)
        {
            _currentIndex = _positionIndex.Count - 1;
            return;
        }
        else if(_index < 0)
        {
            _currentIndex = 0;
            return;
        }

        _currentIndex = _index;
    }

    public void Next_PositionIndex()
    {
        // Stops at the last point rather than wrapping, even though the gizmo draws the path as a
        // closed loop.
        if(_currentIndex + 1 <= _positionIndex.Count - 1)
        {
            _currentIndex++;
        }
    }

    public void Set_LerpSpeed(float _speed)
    {
        _lerpSpeed = _speed;      
    }

    public void Update()
    {
        if (_positionIndex.Count <= 0)
            return;

        // When the parent NetworkTransformUnreliable syncs client to server, movement needs
        // _isMoving or _autoMove; in the other direction it always runs.
        if(_netTransform.syncDirection == SyncDirection.ClientToServer)
        {
            if(_isMoving || _autoMove)
                Handle_MoveToPosition();
        }
        else
        {
            Handle_MoveToPosition();
        }
    }

    public void Handle_MoveToPosition()
    {
        // A linked trigger overwrites _isMoving every frame, so the flag mirrors the trigger's
        // state.
        if(_interactTrigger != null)
        {
            if(_interactTrigger._isTriggered)
            {
                _isMoving = true;
            }
            else
            {
                _isMoving = false;
            }
        }

        //SmoothSpeed
        float _sSpeed = _lerpSpeed * Time.deltaTime;

        //Init New Position
        Vector3 _newPos;

        //Check if using Smooth lerp
        if(_isSmoothLerp)
        {
            // Lerp covers a fraction of the remaining gap and slows near the point, while
            // MoveTowards covers a fixed distance without overshooting; at speed 2 and 0.02 s per
            // frame, Lerp moves 4% of the gap and MoveTowards moves 0.04 units.
            _newPos = Vector3.Lerp(transform.position, _positionIndex[_currentIndex].position, _sSpeed);
        }
        else
        {
            _newPos = Vector3.MoveTowards(transform.position, _positionIndex[_currentIndex].position, _sSpeed);
        }

        if(_aSrc != null)
        {
            if (_isMoving && !_aSrc.isPlaying)
            {
                _aSrc.clip = _moveLoop;
                _aSrc.loop = true;
                _aSrc.Play();
            }
            else if (!_isMoving && _aSrc.isPlaying && _aSrc.clip != _endMove)
            {
                _aSrc.loop = false;
                _aSrc.clip = _endMove;
                _aSrc.Play();
                
               
                if(_audioCache != null)
                {
                    if(_audioCache.Length > 0)
                    {
                        for(int i=0;i<_audioCache.Length;i++)
                        {
                            _audioCache[i].gameObject.SetActive(false);
                        }
                    }                  
                }
                
            }
        }

        transform.position = _newPos;
    }

    public void OnCollisionEnter(Collision collision)
    {
        if(_switchIndexOnWallCollide)
        {
            if(_isMoving)
            {
                foreach(ContactPoint _con in collision.contacts)
                {
                    // Contacts whose normal points mostly upward are skipped, so only side
                    // contacts count as walls.
                    if (_con.normal.y > 0.1f)
                        continue;

                    // Only colliders on layer 16 advance the index.
                    if(_con.otherCollider.gameObject.layer == 16)
                    {
                        Next_PositionIndex();

                        if(_aSrc != null)
                        {
                            
                            if(_audioCache != null)
                            {
                                if (_audioCache.Length > 0)
                                {
                                    for (int i = 0; i < _audioCache.Length; i++)
                                    {
                                        _audioCache[i].gameObject.SetActive(false);
                                    }
                                }
                            }
                            
                            _aSrc.loop = false;
                        }
                            
                        break; // a wall met moves it on one point, however many contacts it has
                    }
                    
                }
                
            }
        }
    }

    public void OnDrawGizmos()
    {
        if (_positionIndex.Count <= 0)
            return;

        for(int i = 0; i < _positionIndex.Count; i++)
        {
            if(i + 1 <= _positionIndex.Count - 1)
            {
                Gizmos.DrawLine(_positionIndex[i].position, _positionIndex[i + 1].position);
            }
            else
            {
                Gizmos.DrawLine(_positionIndex[i].position, _positionIndex[0].position);
            }
        }
    }
}
