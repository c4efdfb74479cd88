/*
 * A component recording a skill asset, a rank and a parent Player or Creep; HideInInspector keeps
 * all four out of the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class SkillObject : MonoBehaviour
{
    [Header("Skill Object")]
    [HideInInspector] public ScriptableSkill _scriptSkill;
    [HideInInspector] public int _skillRank;

    [Space]
    [HideInInspector] public Player _parentPlayer;
    [HideInInspector] public Creep _parentCreep;
    public ParticleSystem[] _childParticleSystems;
    public SkillObjectStats _Stats;

    [Header("Repeating Skill")]
    public bool _isRepeating;
    public int _currentRepeatCount;
    public int _maxNumOfRepeats;

    public void Update_SkillObject(ScriptableSkill _setSkill, SkillRanking _setRank, string _casterName, string _casterTag, GameObject _caster, object _casterStats, bool _refresh)
    {
        _scriptSkill = _setSkill;
        _skillRank = System.Array.IndexOf(_setSkill._skillRanks, _setRank);
        _parentPlayer = _caster.GetComponent<Player>();
        _parentCreep = _caster.GetComponent<Creep>();
    }

    public void Start_ProjectileObject(Vector3 _position, Quaternion _rotation)
    {
        transform.position = _position;
        transform.rotation = _rotation;

        // its hitboxes strike for its caster
        foreach (CombatCollider _combatCollider in GetComponentsInChildren<CombatCollider>())
            _combatCollider._parentObject = _parentPlayer != null ? _parentPlayer.gameObject : _parentCreep.gameObject;
    }

    public void Early_EmitObject(int _castRank)
    {
        Instantiate(_scriptSkill._skillRanks[_castRank]._earlySkillObjectOutput._skillObject, transform.position, transform.rotation);
    }

    public void Cache_AllChildParticleSystems()
    {
        _childParticleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    public void Init_ObjectLifeSpan()
    {
        StartCoroutine(Handle_ObjectLifeSpan());
    }

    public System.Collections.IEnumerator Handle_ObjectLifeSpan()
    {
        yield return null;
        float _lifespan = 0f;
        foreach (SkillObjectBehavior _behavior in GetComponents<SkillObjectBehavior>())
            _lifespan = Mathf.Max(_lifespan, _behavior._maxLifespan);
        if (_lifespan <= 0f) yield break;
        yield return new WaitForSeconds(_lifespan);
        Cancel_Effect();
    }

    public void Cancel_Effect()
    {
        foreach (SkillObjectBehavior _behavior in GetComponents<SkillObjectBehavior>())
            _behavior.End_SkillBehavior();
        Destroy(gameObject);
    }
}
