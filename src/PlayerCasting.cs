using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class PlayerCasting : NetworkBehaviour   
{

    #region Initial Parameters

    public Player _player;
    public PlayerMove _pMove;
    public PlayerCombat _pCombat;
    public PlayerTargeting _pTargeting;
    public PlayerInventory _pInventory;
    public PlayerVisual _pVisual;
    public PlayerStats _pStats;
    public StatusEntity _pStatus;

    #endregion

    #region Player Skill Casters

    [Header("Player Caster Loadout")]
    public List<SkillLibrarySlot> _skillLibrary;
    public List<SkillStruct> _playerSkillStructs;
    public List<string> _bonusSkillTags;
    // connect to caster slots
    public SkillLoadOutSlot[] _skillLoadoutSlots;

    [Header("Recall Skill")]
    public ScriptableSkill _recallSkill;
    public float _recallCurrentCooldown;
    public float _recallCooldown;

    #endregion


    #region Cast Parameters

    [Header("Player Caster Runtime")]
    // cached currently selected skill from loadout slot
    public ScriptableSkill _currentCastSkill;
    public int _currentCoolDownIndex;
    public int _currentCastRank;
    public float _castTimer;
    public bool _isCasting;
    public float _lockControlBuffer;
    public float _castTimerMod;
    public bool _isQueuedSkill;
    public float _castEndBuffer;
    public float _commandBuffer;
    public KeyCode _cachedInput;
    public bool _ignoreCost;
    public bool _locatingPassives;
    public bool _earlySkillObjectEmitted;
    public bool _initCastInterruptInput;
    public bool _castInput;
    public int _maximumJumpsModifier;
    public GameObject _effect_EquipmentUse;
    public PlayerCharacterPrimaryState _primaryState;
    public PlayerCharacterSecondaryState _secondaryState;

    #endregion

    #region Passive / Persisting Skill Objects

    [Header("Runtime Passive Objects")]
    public List<GameObject> _passiveSkillObjects;
    public SkillObject _cachedProjectileObj;
    public Dictionary<int, GameObject> _activeSkillObjects = new Dictionary<int, GameObject>();

    #endregion

    #region Casting Effect

    [Header("Casting Effect")]
    // cached reference
    public PlayerCastEffect _playerCastEffect;    

    #endregion

    #region Cooldown Timers

    [Header("Skill Cooldown")]
    // set from class result template
    public float _globalCooldown;
    public float _cooldownTimer;
    public bool _underGlobalCooldown;
    // collection of second float values that cross reference each skill scroll available
    // this is set from class result tier;
    public float[] _skillCoolDowns;
    #endregion

    public void Awake()
    {
        _player = GetComponent<Player>();
        _pMove = GetComponent<PlayerMove>();
        _pCombat = GetComponent<PlayerCombat>();
        _pTargeting = GetComponent<PlayerTargeting>();
        _pInventory = GetComponent<PlayerInventory>();
        _pVisual = GetComponent<PlayerVisual>();
        _pStats = GetComponent<PlayerStats>();
        _pStatus = GetComponent<StatusEntity>();
        _playerCastEffect = GetComponentInChildren<PlayerCastEffect>();
        _globalCooldown = GameManager._current._statLogics._skillGlobalCooldown;

        // the action bar's slots, the interrupt slot (9) and the recall slot (10), each with its cooldown
        if (_skillLoadoutSlots.Length < 11)
        {
            _skillLoadoutSlots = new SkillLoadOutSlot[11];
            for (int i = 0; i < _skillLoadoutSlots.Length; i++)
                (_skillLoadoutSlots[i] = new SkillLoadOutSlot()).EmptySlot(_skillLoadoutSlots[i]);
            _skillLoadoutSlots[10]._scriptSkill = _recallSkill;
        }
        _skillCoolDowns = new float[_skillLoadoutSlots.Length];
    }

    public void Update()
    {
        if (isLocalPlayer)
        {
            // the action bar's key pressed this frame (recall's is the action bar's); during a cast only the cast's
            // own key counts, and interrupts it
            for (int i = 0; i < 10; i++)
                if (Get_SlotKey(i) != KeyCode.None && Input.GetKeyDown(Get_SlotKey(i)) && !_player._inChat && (!_isCasting || i == _currentCoolDownIndex))
                    _cachedInput = Get_SlotKey(i);

            Handle_CastingControl();
            Client_SkillControl();
        }

        Handle_ChannelCasting();
        Handle_GlobalCoolDown();
    }

    #region Local Player Init Control

    // on the local player when instance starts
    [ClientCallback]
    public void Init_QuerySkillStructs()
    {
        Cmd_QuerySkillStructs(_playerSkillStructs.ToArray());
    }

    // send query to server
    [Command]
    public void Cmd_QuerySkillStructs(SkillStruct[] _skillStructs)
    {
        Rpc_QuerySkillStructs(_skillStructs);
    }

    [ClientRpc]
    //all NIDs
    public void Rpc_QuerySkillStructs(SkillStruct[] _skillStructs)
    {
        // init passive objects for all nids in local scene
        Init_PassiveObjectCache(_skillStructs);
    }

    #endregion

    #region Caster Passives

    // function to clear out all passive objects registered when new set is initiated
    public void Clear_PassiveObjects()
    {
        if(_passiveSkillObjects.Count > 0)
        {
            for (int i = 0; i < _passiveSkillObjects.Count; i++)
            {
                Destroy(_passiveSkillObjects[i]);
            }

            _passiveSkillObjects.Clear();
        }

        // and the buffs they gave
        _pStats._statusBuffs.Clear();
        _pStats.Apply_StatCalculations();
    }

    public void Init_PassiveObjectCache(SkillStruct[] _skillStructs)
    {
        

        StartCoroutine(Set_PassiveSkillEffects(_skillStructs));
    }

    // set passive effects onto caster when instance enters a scene
    public IEnumerator Set_PassiveSkillEffects(SkillStruct[] _skillStructs)
    {
        // yield on the award delay
        yield return new WaitForSeconds(0.3f);


        // clear any out
        Clear_PassiveObjects();

        for (int i = 0; i < _skillStructs.Length; i++)
        {
            ScriptableSkill _passiveSkill = GameManager._current.LocateSkill(_skillStructs[i]._skillName);
            {
                if (_passiveSkill)
                {
                    var skillSlot = _skillStructs[i];
                    if (skillSlot._rank < _passiveSkill._skillRanks.Length)
                    {
                        // is a valid skill script
                        if (!_passiveSkill)
                            break;

                        if (_passiveSkill != null)
                        {
                            // set as passive spell effect
                            if (_passiveSkill._skillControlType == SkillControlType.Passive)
                            {
                                // this is cached on the client for proper ownership
                                _cachedProjectileObj = Instantiate(_passiveSkill._skillRanks[skillSlot._rank]._skillObjectOutput._skillObject).GetComponent<SkillObject>();
                                // track the log
                                _cachedProjectileObj._skillRank = skillSlot._rank;
                                _cachedProjectileObj._parentPlayer = _player;
                                // cache into passive tracking
                                _passiveSkillObjects.Add(_cachedProjectileObj.gameObject);
                                // set local player as its parent instead of server reference
                                _cachedProjectileObj.transform.SetParent(this.transform);
                                // internal func to initiate object
                                // parameters should be excutable if script exists
                                _cachedProjectileObj._scriptSkill = _passiveSkill;
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Server & Local Control Systems

    // called separate from player control so that we can find the stats from launch
    [TargetRpc]
    // calld from casting manager 
    public void Target_InitSkillLibrary(string _raceTag, string _classTag, int _classTier)
    {
        // load references in internal func
        Init_SkillLibrary(Resources.Load<ScriptablePlayerRace>("Races/" + _raceTag), Resources.Load<ScriptablePlayerBaseClass>("Classes/" + _classTag), _classTier);
    }

    [ClientCallback]
    public void Init_SkillLibrary(ScriptablePlayerRace _scriptRace, ScriptablePlayerBaseClass _scriptBaseClass, int _classTier)
    {
        _skillLibrary.Clear();

        // iterate through the base slots of the script race
        for (int i = 0; i < _scriptRace._racialSkills.Length; i++)
        {
            // the scriptable skills here already have the default rank
            _skillLibrary.Add(new SkillLibrarySlot { _skillTag = _scriptRace._racialSkills[i]._skillName, _scriptSkill = _scriptRace._racialSkills[i], _skillTier = SkillTier.NOVICE });
        }


        // iterate through the base slots of the base class (a player without a class has none)
        for (int i = 0; _scriptBaseClass != null && i < _scriptBaseClass._playerClassTiers[_classTier]._classTierSkills.Length; i++)
        {
            // the scriptable skills here already have the default rank
            _skillLibrary.Add(new SkillLibrarySlot { _skillTag = _scriptBaseClass._playerClassTiers[_classTier]._classTierSkills[i]._skillName, _scriptSkill = _scriptBaseClass._playerClassTiers[_classTier]._classTierSkills[i], _skillTier = (SkillTier)_classTier });
        }

        // then the skills the player learned (from scrolls) that neither gives
        foreach (SkillStruct _learned in _playerSkillStructs)
            if (!_skillLibrary.Exists(x => x._skillTag == _learned._skillName) && GameManager._current.LocateSkill(_learned._skillName) is ScriptableSkill _learnedSkill)
                _skillLibrary.Add(new SkillLibrarySlot { _skillTag = _learned._skillName, _scriptSkill = _learnedSkill, _skillTier = SkillTier.NOVICE });
    }

    [TargetRpc]
    // called from server to target all new characters of their skill data
    public void Target_New_SkillsProfile()
    {
        Debug.Log("Received Skill Storage.");
        // find initial parameters based off of results
        var _pdm = ProfileDataManager._current;

        // reset the library
        _playerSkillStructs.Clear();

        // iterate through all new data entries
        for (int i = 0; i < _pdm._characterFile._skillsProfile._setSkillsProfile.Length; i++)
        {
            // cache new entry
            SkillStruct _newSkillStruct = new SkillStruct();

            // add the skill slots
            {
                // query the database with the server call
                _newSkillStruct._skillName = _pdm._characterFile._skillsProfile._setSkillsProfile[i]._skillName;
                // set the rank from the profile
                _newSkillStruct._rank = _pdm._characterFile._skillsProfile._setSkillsProfile[i]._rank;
            }

            // add to the cache
            _playerSkillStructs.Add(_newSkillStruct);
        }
        Debug.Log("Added Skill Structures & Cached.");
    }

    [ClientCallback]
    public void Upgrade_SkillRank(int _index)
    {
        // iterate in parent skill
        {
            // an empty slot, or one whose skill is not learned, has no rank to raise
            if (_skillLoadoutSlots[_index]._skillStructIndex < 0)
                return;

            // get the current rank
            int _currentRank = _playerSkillStructs[_skillLoadoutSlots[_index]._skillStructIndex]._rank;

            // find the data skill object
            var _foundSkill = GameManager._current.LocateSkill(_skillLoadoutSlots[_index]._scriptSkill._skillName);

            // a skill point buys the next rank, while the skill has one
            if (_pStats._currentSkillPoints <= 0 || _currentRank + 1 >= _foundSkill._skillRanks.Length)
                return;
            _pStats._currentSkillPoints--;

            // set the current rank into the data object
            _playerSkillStructs[_skillLoadoutSlots[_index]._skillStructIndex]._rank += 1;

        
        }
    }

    // used in the character storing manager to clear out upgrades
    [ClientCallback]
    public void Clear_SkillStructRanks()
    {
        for (int l = 0; l < _playerSkillStructs.Count; l++)
        {
            {
                _playerSkillStructs[l]._rank = 0;
                _playerSkillStructs[l]._skillName = null;
            }
        }
    }

    [ClientCallback]
    public void Clear_SkillLoadout()
    {
        for (int i = 0; i < _skillLoadoutSlots.Length; i++)
        {
            _skillLoadoutSlots[i].EmptySlot(_skillLoadoutSlots[i]);
        }
    }

    // on this player client instance, check titles against ones they have levels in
    [ClientCallback]
    public void Client_IterateLoadoutSlots()
    {
        // null out any slots that the client doesn't have
        for (int j = 0; j < _skillLoadoutSlots.Length; j++)
        {
            // if this caster has a level ups for the particular class bonus skill name
            if (_skillLoadoutSlots[j]._skillStructIndex < 0 || _playerSkillStructs[_skillLoadoutSlots[j]._skillStructIndex]._rank == 0)
            {
                //...null out the reference
                // re set the reference to the base and get the color zeroed out
                _skillLoadoutSlots[j]._scriptSkill = null;
                _skillLoadoutSlots[j].EmptySlot(_skillLoadoutSlots[j]);
            }
        }
    }

    [ClientCallback]
    public void Client_SkillControl()
    {   
        if(_cachedInput == KeyCode.P && _skillLoadoutSlots[9]._scriptSkill)
        {
            var go = GameObject.Find(_skillLoadoutSlots[9]._scriptSkill._skillName + " " + GetComponent<NetworkIdentity>().netId);
            if(go)
                go.GetComponent<SkillObject>().Cancel_Effect();
        }

        // iterate through this caster loadout
        for (int i = 0; i < _skillLoadoutSlots.Length; i++)
        {
            // if there is a spell
            if (_skillLoadoutSlots[i]._scriptSkill)
            {
                // if we found a match with the cast input
                if(_cachedInput == Get_SlotKey(i))
                {
                    // if this skill is already casing, queue the next skill
                    if(_isCasting && _currentCastSkill != _skillLoadoutSlots[i]._scriptSkill)
                    {
                       
                        StartCoroutine(Queue_SkillCast_Local(i, _playerSkillStructs[_skillLoadoutSlots[i]._skillStructIndex], false));
                    }
                    else
                    {
                        Client_SelectSkill(i);
                    }
                }
            }
        }
        // to allow query of next skill
        Reset_CastInput();
    }

    [ClientCallback]
    public void Reset_CastInput()
    {
        _cachedInput = KeyCode.None;
    }

    [ClientCallback]
    public void Client_SelectSkill(int _index)
    {
        // local player is already casting a skill
        if (_isCasting)
            return;

        if (_skillLoadoutSlots[_index]._scriptSkill)
        {
            _currentCoolDownIndex = _index;
            // init all the settings from the target skill given the index
            Client_InitCastParams(_skillLoadoutSlots[_index]._scriptSkill._skillName);
        }
        else
        {
            // no skill found in slot
            return;
        }

        // cache index into local params
        _currentCoolDownIndex = _index;

        // handle cast input request
        // is there a valid spell selected to cast?
        if (_currentCastSkill != null)
            _castInput = true;
    }

    // used to queue up skills quickly
    public IEnumerator Queue_SkillCast_Local(int _index, SkillStruct _foundSkillStruct, bool _wepSwapQueued)
    {
        int _attemptsLeft = 10;
        while (_attemptsLeft >= 0)
        {
            _attemptsLeft--;
            Client_SelectSkill(_index);
            // selected: its cast is on its way, the queue is done
            if (_castInput)
                yield break;
            yield return new WaitForSeconds(.1f);
        }
    }

    #endregion

    #region Recall Skill

    [ClientCallback]
    public void Client_SelectRecallSkill()
    {
        // local player is already casting a skill
        if (_isCasting)
            return;

        // not ready to use yet
        if (_recallCurrentCooldown > 0)
            return;

        // init parameters
        _currentCoolDownIndex = 10;
        Client_InitCastParams(_recallSkill._skillName);

        // cache index into local params
        _currentCoolDownIndex = 10;

        // handle cast input request
        // is there a valid spell selected to cast?
        if (_currentCastSkill != null)
            _castInput = true;
    }

    #endregion

    #region Start Casting

    // from the currently selected skill, init the cast params
    [ClientCallback]
    public void Client_InitCastParams(string _skillName)
    {
        // search a valid skill from target name
        ScriptableSkill _foundSkill = GameManager._current.LocateSkill(_skillName);
        if (_foundSkill == null)
        {
            Debug.Log("Skill Null ");
            return;
        }

        // double check reference exists
        if (_playerCastEffect == null)
            return;

        // init the effect, for the effect when it spawns in over the network, they must know its
        // current state for initial player color, range damage,penetration.. ect range setting
        _playerCastEffect.Init_CasterEffect(_foundSkill);

        _currentCastRank = Get_SlotRank(_currentCoolDownIndex);
        _currentCastSkill = null;

        // if ready to cast skill
        if (Check_ConditionToCast())
        {
            _currentCastSkill = _foundSkill;

            // if this skill is already under global cooldown
            if (_underGlobalCooldown)
                // force the global cooldown off
                _underGlobalCooldown = false;

            // pass skill name to server and then send to all other clients to call normal firing function
            Cmd_InitSkill(_skillName, 3, _currentCoolDownIndex);
        }
    }

    // check the player if they are able to cast this spell
    [ClientCallback]
    public bool Check_ConditionToCast()
    {
        // search a valid skill from target name
        ScriptableSkill _foundSkill = _playerCastEffect._currentSkill;
        if (_foundSkill == null)
           return false;

        // check cooldown amount
        for (int i = 0; i < _skillLoadoutSlots.Length; i++)
        {
            // find this skill set
            if (_skillLoadoutSlots[i]._scriptSkill ==_foundSkill)
            {
                // check cooldown advanced reached
                if(_skillCoolDowns[i] > 0)
                {
                    return false;
                }
            }
        }

        // the skill's own checks: its weapon, and the stamina and mana its rank costs
        if (_foundSkill.Cannot_CastSkill(_foundSkill._skillRanks[_currentCastRank], _pStatus))
            return false;

        // we are able to cast
        return true;
    }

    // A finished cast's self condition, applied by the server to the caster.
    [Command]
    public void Cmd_ApplySelfCondition(string _skillName, int _rank)
    {
        GameManager._current.LocateSkill(_skillName)._skillRanks[_rank]._selfConditionOutput.Apply_ConditionToEntity(_pStatus);
    }

    // cache references on the cast skill, so that it can be instasiated /casted by all other instances
    [Command]
    public void Cmd_InitSkill(string _skillName, int _rank, int _cooldownIndex)
    {
        // the server's copy casts the skill and slot that the client chose, at the rank learned for the slot
        _currentCastSkill = GameManager._current.LocateSkill(_skillName);
        _currentCoolDownIndex = _cooldownIndex;
        _currentCastRank = Get_SlotRank(_cooldownIndex);

        // send to all other connections
        Rpc_InitSkill(_skillName, _currentCastRank, _cooldownIndex);
    }

    [ClientRpc]
    // all NIDs, caching the skill name, so that you can query the database of all possible skill options
    public void Rpc_InitSkill(string _skillName, int _rank, int _cooldownIndex)
    {
        // each client's copy takes the caster's slot and rank
        _currentCoolDownIndex = _cooldownIndex;
        _currentCastRank = _rank;

        // search a valid skill from target name
        ScriptableSkill _foundSkill = GameManager._current.LocateSkill(_skillName);

        // basic troubleshouting
        if (_foundSkill == null)
            return;

        // set the global cooldown time, this is listened to by the ability slots and the actual skill itself
        _cooldownTimer = _globalCooldown;

        // set skill slot cooldown
        Set_Cooldown(_currentCoolDownIndex, _foundSkill._skillRanks[_currentCastRank]._coolDown);

        // find this rank
        {
            if (_skillLoadoutSlots[_currentCoolDownIndex]._scriptSkill)
            {
                if (_foundSkill == _skillLoadoutSlots[_currentCoolDownIndex]._scriptSkill && _skillLoadoutSlots[_currentCoolDownIndex]._skillStructIndex >= 0)
                {
                    _currentCastRank = _playerSkillStructs[_skillLoadoutSlots[_currentCoolDownIndex]._skillStructIndex]._rank;
                }
            }
        }

        // if we cast the health spell make the recall unable to cast again
        if (_foundSkill._skillName == "Heal_0")
        {
            _recallCurrentCooldown = _recallCooldown;
        }
    }

    #endregion

    #region Global & Per Slot Cooldowns

    // handle the global cooldown from queried server timer
    public void Handle_GlobalCoolDown()
    {
        // reduce 
        if(_cooldownTimer > 0)
        {
            if (_isCasting)
                return;

            _underGlobalCooldown = true;
            _cooldownTimer -= Time.deltaTime;
        }

        if (_recallCurrentCooldown > 0)
            _recallCurrentCooldown -= Time.deltaTime;

        // not casting anything 
        if (_cooldownTimer <= 0)
        {
            if (_recallCurrentCooldown >= _recallCooldown)
            {
                _underGlobalCooldown = false;
                _recallCurrentCooldown = _recallCooldown;
            }
           
        }
    }

    public void Set_Cooldown(int _index, float _timeAmount)
    {
        _skillCoolDowns[_index] = _timeAmount;
        StartCoroutine(Init_SetCooldown(_index, _timeAmount));
    }

    public IEnumerator Init_SetCooldown(int _index, float _timeAmount)
    {
        yield return new WaitForSeconds(_timeAmount);
        _skillCoolDowns[_index] = 0;
    }
    #endregion

    #region Handle Spell Casting

    public void Handle_ChannelCasting()
    {
        // a skill without a cast time is done casting as soon as it is cast
        if (_isCasting && _currentCastSkill != null && _currentCastSkill._skillRanks[_currentCastRank]._castTime == 0)
            _isCasting = false;

        // dont fire a new skill unless we have no cast time, or are casting
        if (_currentCastSkill == null || _currentCastSkill._skillRanks[_currentCastRank]._castTime == 0 || !_isCasting)
        {
            return;
        }

        // track timer
        if (_castTimer >= 0)
            _castTimer -= Time.deltaTime;

        // on cast end
        if (_castTimer <= 0)
        {
            // handle end
            _cachedProjectileObj.Cancel_Effect();

            // the cast's self condition (recall's carries the player to town) takes hold as it ends
            if (isLocalPlayer && _currentCastSkill._skillRanks[_currentCastRank]._selfConditionOutput != null)
                Cmd_ApplySelfCondition(_currentCastSkill._skillName, _currentCastRank);

            // out of casting state
            _isCasting = false;

            // reset input for the skill to queue up next frame
            _castInput = false;
        }
    }

    [Command]
    // called in all cast skills, a function on the target skill to do extra handling in skill init.
    //  this is a command, because we need it to go out to all other ownerships since we modify the skill slots on other players
    public void Cmd_SpawnEarlySkillObj()
    {
        Rpc_SpawnEarlySkillObj(_currentCastRank);
    }

    [ClientRpc]
    public void Rpc_SpawnEarlySkillObj(int _castRank)
    {
        _cachedProjectileObj.Early_EmitObject(_castRank);
    }

    [ClientCallback]
    // determine whether the cast input buttons are pressed
    public void Handle_CastingControl()
    {
        // interrupt current cast if another has been canceled out
        // cache into previous input mouse zero
        if (_skillLoadoutSlots[9]._scriptSkill)
        {
            if (Input.GetKeyDown(Get_SlotKey(9)))
            {
                // set input flag true
                _initCastInterruptInput = true;
            }
        }

        // cache into previous input mouse zero
        if (Input.GetKeyDown(_cachedInput))
        {
            // set input flag true
            _initCastInterruptInput = true;
        }

        // handle the request to cancel at the top of the main control loop, so there is no fighting over the use of isCasting
        if (_initCastInterruptInput)
        {
            // if this player issues the cancel command for this instance
            Cmd_InitCastInterrupt();

            // reset the bool condition to stop spamming the already under frame
            _initCastInterruptInput = false;
        }

        // set this value to here so that we can buffer the last skill press, since we
        // interrupt mouse zero and call to modify the cast param here
        if (_currentCastSkill != null)
        {   
            // players base attack can't be canceled skills can
            if (_currentCastSkill._skillName != "Base_Attack")
            {
                // cache into previous input mouse zero
                if (Input.GetKeyDown(_cachedInput))
                {
                    // if skill instance has exited
                    if (_isCasting)
                    {
                        _playerCastEffect.Play_InterruptEffect();
                        // set input flag true
                        _initCastInterruptInput = true;
                    }
                }
            }
        }


        // set the ready flag false before we check to see whether it has parent function been allowed to cast the new skill
        if (_castInput)
        {
            // manage move speed mods
            // keep this above the dominant skill reset and the isCasting bool so its
            // only really set true when the player is hitting it
            _pMove.Init_CastingMoveMod(_currentCastSkill._movementSpeedDecrease);

            Cmd_CastInit();

            // to wait for next input
            _castInput = false;
        }
    }

    [Command]
    // request from the casting player to cancel the current cast
    public void Cmd_InitCastInterrupt()
    {
        Server_InterruptCast();
    }

    [ServerCallback]
    public void Server_InterruptCast()
    {
        // send the interrupt to all clients
        Rpc_InterruptCast();
    }

    [ClientRpc]
    public void Rpc_InterruptCast()
    {
        // the cast's object goes with it
        if (_isCasting && _cachedProjectileObj != null)
            _cachedProjectileObj.Cancel_Effect();

        // out of casting state
        _isCasting = false;

        // reset input for the next skill
        _castInput = false;
    }

    [Command]
    // this happens everytime the player inits a cast, we need to override the existing projectile object to pass the spell effecs
    // governing the cast into the updated instantiated object
    public void Cmd_CastInit()
    {
        // sned this cast attempt off to the server to process
        Server_CastSkill();
    }

    [ServerCallback]
    // command to override existing cooldown projectile
    public void Server_CastSkill()
    {
        // set a flag if this cast instance is ignoring resource cost
        _ignoreCost = false;

        // assume this is a new skill cast and we should be bothered with the caster has passives mods
        _locatingPassives = false;

        SkillObject _foundObject = null;
        SkillObject _foundSkillObject = null;

        var _nid = GetComponent<NetworkIdentity>();
        if (_nid)
        {
            foreach (var go in _activeSkillObjects)
            {
                // a skill object that is gone is passed over
                if (!go.Value)
                    continue;
                if (go.Value.GetComponent<SkillObject>())
                {

                    if (go.Value.GetComponent<SkillObject>()._scriptSkill != null)
                    {
                        if (go.Value.GetComponent<SkillObject>()._parentPlayer == _player)
                        {
                            if (go.Value.GetComponent<SkillObject>())
                            {
                                if (go.Value.GetComponent<SkillObject>()._scriptSkill == _skillLoadoutSlots[_currentCoolDownIndex]._scriptSkill)
                                {
                                    _foundSkillObject = go.Value.GetComponent<SkillObject>();
                                    _foundObject = go.Value.GetComponent<SkillObject>();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        if(_foundSkillObject)
        {
            // if this is a repeating skill and we haven't reached the max
            if (_foundObject._isRepeating && _foundObject._currentRepeatCount <= _foundObject._maxNumOfRepeats)
            {
                Rpc_CastSkill(_skillLoadoutSlots[_currentCoolDownIndex]._scriptSkill._skillName, _currentCastRank, _currentCoolDownIndex);
                // this is an update during a repeating skill
                return;
            }
            else
            {
                // interruption on the cast when we are in the middle of repeating and get an interrupt input
                if (_foundObject._isRepeating)
                    // interrupt data rides
                    Rpc_InterruptCast();

                // we have exceeded the repeat max if this is a repeating skill
            }
        }
        
      

        // check resource cost of skill here
        // define the projected resource
        float _projectedResource = _pStatus._currentMana - Mathf.CeilToInt(_currentCastSkill._skillRanks[_currentCastRank]._manaCost);
        if (_projectedResource < 0)
        {
            _projectedResource = ((Mathf.Abs(_projectedResource) - Mathf.Abs(_pStatus._currentMana)) + Mathf.Abs(_projectedResource)) - ((Mathf.Abs(_projectedResource) - Mathf.Abs(_pStatus._currentMana)) - Mathf.Abs(_projectedResource));
            _projectedResource = 0;

            // pass instead a debuff and have this spell do 1% damage
            _ignoreCost = true;
        }
        else
        {
            _ignoreCost = false;
        }

        // apply all cost, "all or nothing"  resource skills such as meteor strike
        // must execute here
        if (_ignoreCost)
        {
            // take it all
            _pStatus._currentMana -= _pStatus._currentMana;
        }
        else
        {
            // only take base cost
            _pStatus._currentMana = (int)_projectedResource;
        }

        // give a visual indicator that cooldown is in action
        Set_Cooldown(_currentCoolDownIndex, _currentCastSkill._skillRanks[_currentCastRank]._coolDown);

        // sned the server cast request to al clients
        Rpc_CastSkill(_skillLoadoutSlots[_currentCoolDownIndex]._scriptSkill._skillName, _currentCastRank, _currentCoolDownIndex);
    }

    [ClientRpc]
    // this happens when the slot is acitvated
    public void Rpc_CastSkill(string _skillName, int _rankValue, int _cooldownIndex)
    {
        var _nid = GetComponent<NetworkIdentity>();
        if (_nid)
        {
            foreach (var go in _activeSkillObjects)
            {
                // a skill object that is gone is passed over
                if (!go.Value)
                    continue;
                if (go.Value.GetComponent<SkillObject>())
                {
                    if(go.Value.GetComponent<SkillObject>()._scriptSkill._skillName == _skillName)
                    {
                        var _foundSkillObject = go.Value.GetComponent<SkillObject>();
                        var _foundObject = go.Value.GetComponent<SkillObject>();
                        if(_foundSkillObject)
                        {
                            // this is a repeating skill
                            if(_foundObject._isRepeating)
                            {
                                // record we have a repeat
                                _foundObject._currentRepeatCount++;
                                return;
                            }
                            else
                            {
                                Destroy(_foundObject.gameObject);
                            }
                        }
                      
                    }
                }
            }

            // search a valid skill from target name
            ScriptableSkill _foundSkill = GameManager._current.LocateSkill(_skillName);
            // spawn new object here instead of in the command, and layer the cast time in below to create a casting/channeling object type
            // cache spawn structure
            var _spawned = Instantiate(_foundSkill._skillRanks[_rankValue]._skillObjectOutput._skillObject).GetComponent<SkillObject>();
            // find it's appropriate parent and connect the skill

            _cachedProjectileObj = _spawned;
            _activeSkillObjects[_spawned.GetInstanceID()] = _spawned.gameObject;
            // assign skillOwner reference
            _cachedProjectileObj.Update_SkillObject(_foundSkill, _foundSkill._skillRanks[_rankValue], name, tag, transform.gameObject, null, false);

            // set initial mod values
            // casting mods
            _pMove.Init_CastingMoveMod(_foundSkill._movementSpeedDecrease);
            _cachedProjectileObj.Start_ProjectileObject(transform.position, transform.rotation);

            // pass skill information into the cached cooldowns for the slot .. the timer on the caster is locked by the frame exacution condition above, but individual slots should be allowed to get these requests
            // for slot lock off of
            _skillCoolDowns[_cooldownIndex] = _foundSkill._skillRanks[_rankValue]._coolDown;

            // the cast lasts the rank's cast time
            _castTimer = _foundSkill._skillRanks[_rankValue]._castTime;

            // set the global cooldown time, this is listened to by the ability slots and the actual skill itself
            _cooldownTimer = _globalCooldown;

            // until this skill has ended
            _isCasting = true;

            // flag off the lock system
            _underGlobalCooldown = false;
        }

    }

    #endregion

    #region Reset Player Abilities

    public void Reset_CastConditions()
    {

    }

    // the rank learned for the slot's skill (the recall skill's is its first)
    public int Get_SlotRank(int _index)
    {
        SkillLoadOutSlot _slot = _skillLoadoutSlots[_index];
        return _slot._skillStructIndex >= 0 ? _playerSkillStructs[_slot._skillStructIndex]._rank : 1;
    }

    public KeyCode Get_SlotKey(int _index)
    {
        InputControlManager _input = InputControlManager.current;
        switch (_index)
        {
            case 0: return _input.actionBar_0;
            case 1: return _input.actionBar_1;
            case 2: return _input.actionBar_2;
            case 3: return _input.actionBar_3;
            case 4: return _input.actionBar_4;
            case 5: return _input.actionBar_5;
            case 10: return _input._recall;
            default: return KeyCode.None;
        }
    }

    [Command]
    public void CmdUpdate_AssignedSkill(bool _assign, string _skillName, int _slotIndex)
    {
        SkillLoadOutSlot _slot = _skillLoadoutSlots[_slotIndex];
        int _structIndex = _playerSkillStructs.FindIndex(x => x._skillName == _skillName);
        if (_assign)
        {
            _slot._loadoutTag = _skillName;
            _slot._scriptSkill = GameManager._current.LocateSkill(_skillName);
            _slot._skillStructIndex = _structIndex;
        }
        else
            _slot.EmptySlot(_slot);

        // a skill that the slot held before is out of the loadout
        foreach (SkillStruct _held in _playerSkillStructs.FindAll(x => x._isAppliedToLoadout && x._loadoutIndex == _slotIndex))
        {
            _held._isAppliedToLoadout = false;
            _held._loadoutIndex = -1;
        }

        if (_structIndex < 0) return;
        _playerSkillStructs[_structIndex]._isAppliedToLoadout = _assign;
        _playerSkillStructs[_structIndex]._loadoutIndex = _assign ? _slotIndex : -1;
    }

    [Command]
    public void CmdInteract_NetworkedTargetAbility(SkillIndicatorObject _skillIndicator, SkillControlType _iType, string _abilityName, Vector3 _position, Vector3 _scale, Quaternion _rotation)
    {
        if (GameManager._current.LocateSkill(_abilityName) == null) return;
        Rpc_CastSkill(_abilityName, _currentCastRank, _currentCoolDownIndex);
        _cachedProjectileObj.transform.position = _position;
        _cachedProjectileObj.transform.rotation = _rotation;
    }

    [Command]
    public void CmdProcess_PlayerSkillInput(string _skillName, int _rankValue)
    {
        GameManager._current.LocateSkill(_skillName).Init_SkillBehavior(_pStatus, _rankValue);
    }

    public void Set_CharacterPrimaryState(PlayerCharacterPrimaryState _state)
    {
        _primaryState = _state;
    }

    public void Set_CharacterSecondaryState(PlayerCharacterSecondaryState _state)
    {
        _secondaryState = _state;
    }

    public void Set_CharacterMovementState(MovementLockType _lockType)
    {
        _pMove._movementLockType = _lockType;
    }

    public void Start_Coroutine_AirTimeWait(ScriptableSkill _skill)
    {
        StartCoroutine(Init_AirTimeWait(_skill));
    }

    public IEnumerator Init_AirTimeWait(ScriptableSkill _skill)
    {
        yield return new WaitForSeconds(_skill._airTimeLockBuffer);
        _pMove._airTimeLockBuffer = 0f;
    }

    #endregion

}
