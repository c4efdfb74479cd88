using UnityEngine;
using Mirror;
using UnityEngine.UI;

public class ActionBarManager : MonoBehaviour
{
    public static ActionBarManager _current;

    public Player _player;
    public PlayerCasting _pCast;
    public PlayerCombat _pCombat;
    public PlayerInventory _pInventory;
    public PlayerMove _pMove;
    public StatusEntity _statusEntity;

    [Header("Actionbar Manager")]
    public RectTransform[] _actionSlotTransforms;
    [SerializeField] public ActionSlot[] _actionSlots;
    [SerializeField] public GameObject _castBarObject;
    [SerializeField] public Image _castBarImage;
    [SerializeField] public Text _castBarTag;
    public Sprite _emptySkillIcon;

    public Color _defaultIconColor;
    public Color _inactiveIconColor;
    public float castBarMaxFill;

    [Header("Tooltip Config")]
    [SerializeField] public Vector3 _skillToolTipAnchor;

    public int _currentHighlightedSlotIndex;
    public bool _isHighlightingSlot;

    [Header("Audio")]
    [SerializeField] public AudioSource _aSrc;
    [SerializeField] public AudioClip _actionSlotPress;
    [SerializeField] public AudioClip _actionSlotCancel;


    public void Awake()
    {
        _current = this;
    }
    public void LateUpdate()
    {
        // the bar is the local player's
        if (Player._mainPlayer == null)
            return;

        if (_player != Player._mainPlayer)
        {
            _player = Player._mainPlayer;
            _pCast = _player._pCasting;
            _pCombat = _player._pCombat;
            _pInventory = _player._pInventory;
            _pMove = _player._pMove;
            _statusEntity = _player._statusEntity;
        }

        Handle_Actionkeys();
    }
    public void Glow_ActionBarIcon(int _index)
    {
        
    }
    public void Handle_Actionkeys()
    {
        if (!_player._inChat && Input.GetKeyDown(InputControlManager.current._recall))
            _pCast.Client_SelectRecallSkill();
    }
    public void OnActionkeyPress(int index)
    {
    
    }
    public void OnClick_ActionSlot(int _index)
    {

    }
    public void Init_ClearSlot(int _index)
    {

    }
    public void Handle_GlobalCoolDownDisplay()
    {

    }
    public void Handle_CastBar()
    {
        
    }
    public void Init_SkillToolTip(int _index)
    {

    }
    public void Disable_SkillToolTip()
    {

    }
    public void Handle_ActionSlotDisplay(ActionSlot _actionSlot, int i)
    {

    }
    public void Handle_ActionSlotState(int i)
    {

    }
}
