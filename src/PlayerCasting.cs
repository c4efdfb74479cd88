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

    #endregion

    #region Passive / Persisting Skill Objects

    [Header("Runtime Passive Objects")]
    public List<GameObject> _passiveSkillObjects;
    public ProjectileObject _cachedProjectileObj;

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
        
    }

    public void Update()
    {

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
            for (int h = 0; h < _skillStructs[i]._skillSlots.Length; h++)
            {
                if (_skillStructs[i]._skillSlots[h]._scriptSkill)
                {
                    var skillSlot = _skillStructs[i]._skillSlots[h];
                    for (int x = 0; x < skillSlot._scriptSkill._skillEffects.Length; x++)
                    {
                        // is a valid skill script
                        if (!skillSlot._scriptSkill)
                            break;

                        if (skillSlot._scriptSkill != null)
                        {
                            // set as passive spell effect
                            if (skillSlot._scriptSkill._skillEffects[x]._isPassiveEffect)
                            {
                                // this is cached on the client for proper ownership
                                _cachedProjectileObj = Instantiate(skillSlot._scriptSkill._skillEffects[x]._projectileObject);
                                // track the log
                                _cachedProjectileObj._skillRank = skillSlot._rank;
                                _cachedProjectileObj._skillOwner = this.gameObject;
                                // cache into passive tracking
                                _passiveSkillObjects.Add(_cachedProjectileObj.gameObject);
                                // set local player as its parent instead of server reference
                                _cachedProjectileObj.transform.SetParent(this.transform);
                                // internal func to initiate object
                                // parameters should be excutable if script exists
                                _cachedProjectileObj.Init_ProjectileeObject();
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
        // iterate through the base slots of the script race
        for (int i = 0; i < _scriptRace._skillLibrary.Length; i++)
        {
            // the scriptable skills here already have the default rank
            _skillLibrary.Add(_scriptRace._skillLibrary[i]);
        }


        // iterate through the base slots of the base class
        for (int i = 0; i < _scriptBaseClass._classTiers[_classTier]._skillLibrary.Length; i++)
        {
            // the scriptable skills here already have the default rank
            _skillLibrary.Add(_scriptBaseClass._classTiers[_classTier]._skillLibrary[i]);
        }
    }

    [TargetRpc]
    // called from server to target all new characters of their skill data
    public void Target_New_SkillsProfile()
    {
        Debug.Log(LogUtils.InitString("3") + "Received Skill Storage.");
        // find initial parameters based off of results
        var _pdm = _player.clientManager.gameObject.GetComponent<ProfileDataManager>();

        // reset the library
        _playerSkillStructs.Clear();

        // iterate through all new data entries
        for (int i = 0; i < 20; i++)
        {
            // cache new entry
            SkillStruct _newSkillStruct = new SkillStruct();

            // add the skill slots
            for (int m = 0; m < 6; m++)
            {
                _newSkillStruct._skillSlots[m] = new SkillSlot();
                // query the database with the server call
                _newSkillStruct._skillSlots[m]._scriptSkill = ScriptableSkill.Find_SkillInDatabase(_pdm._skillScrolls[i]._skillTags[m]);
                // set the rank from the profile
                _newSkillStruct._skillSlots[m]._rank = _pdm._skillScrolls[i]._skillRanks[m];
            }

            // add to the cache
            _playerSkillStructs.Add(_newSkillStruct);
        }
        Debug.Log(LogUtils.InitString("3") + "Added Skill Structures & Cached.");
    }

    [ClientCallback]
    public void Upgrade_SkillRank(int _index)
    {
        // iterate in parent skill
        for (int i = 0; i < _skillLoadoutSlots[_index]._skillStruct._skillSlots.Length; i++)
        {

            // get the current rank
            int _currentRank = _skillLoadoutSlots[_index]._skillStruct._skillSlots[i]._rank;

            // find the data skill object
            var _foundSS = GameManager.Instance.scriptManager.Find_ScriptableSkill(_skillLoadoutSlots[_index]._skillStruct._skillSlots[i]._scriptSkill._skillTag);

            // get the next rank
            var _nextRankSpot = _foundSS._skillRanks[_currentRank];

            // set the current rank into the data object
            _skillLoadoutSlots[_index]._skillStruct._skillSlots[i]._rank += 1;

            // set the new base values into our live object
            _skillLoadoutSlots[_index]._scriptSkill._basePower = _nextRankSpot._basePower;
            _skillLoadoutSlots[_index]._scriptSkill._baseCooldown = _nextRankSpot._baseCooldown;
            _skillLoadoutSlots[_index]._scriptSkill._baseResource = _nextRankSpot._baseResource;
            _skillLoadoutSlots[_index]._scriptSkill._baseVelocity = _nextRankSpot._baseVelocity;
        
        }
    }

    // used in the character storing manager to clear out upgrades
    [ClientCallback]
    public void Clear_SkillStructRanks()
    {
        for (int l = 0; l < 20; l++)
        {
            for (int i = 0; i < _playerSkillStructs[l]._skillSlots.Length; i++)
            {
                _playerSkillStructs[l]._skillSlots[i]._rank = 0;
                _playerSkillStructs[l]._skillSlots[i]._scriptSkill = null;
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
            if (_skillLoadoutSlots[j]._skillStruct._skillSlots[0]._rank == 0)
            {
                //...null out the reference
                _skillLoadoutSlots[j]._skillStruct._skillSlots[0]._scriptSkill = null;
                _skillLoadoutSlots[j]._skillStruct._skillSlots[0]._rank = 0;
                // re set the reference to the base and get the color zeroed out
                _skillLoadoutSlots[j]._scriptSkill = null;
                _skillLoadoutSlots[j].EmptySlot(_skillLoadoutSlots[j]);
            }
        }
    }

    [ClientCallback]
    public void Client_SkillControl()
    {   
        if(_cachedInput == KeyCode.P)
        {
            var go = GameObject.Find(_skillLoadoutSlots[9]._skillStruct._skillSlots[0]._scriptSkill._skillTag + " " + GetComponent<NetworkIdentity>().netId);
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
                if(_cachedInput == _skillLoadoutSlots[i]._scriptSkill._associatedKey)
                {
                    // if this skill is already casing, queue the next skill
                    if(_isCasting && _currentCastSkill != _skillLoadoutSlots[i]._scriptSkill)
                    {
                       
                        StartCoroutine(Queue_SkillCast_Local(i, _skillLoadoutSlots[i]._skillStruct, false));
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

        if (_skillLoadoutSlots[_index]._skillStruct._skillSlots[0]._scriptSkill)
        {
            // init all the settings from the target skill given the index
            Client_InitCastParams(_skillLoadoutSlots[_index]._skillStruct._skillSlots[0]._scriptSkill._skillTag);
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
        // find the correct caster out of the loadout
        ScriptableSkillCaster _foundCaster = _skillLoadoutSlots[_index]._scriptCaster;

        // do not exceed the max but uses
        if(_foundCaster)
        if (_currentCastSkill == _foundCaster._cachedUseSkill)
            if (_foundCaster._casterUseCount >= _foundCaster._castUseMax)
                yield break;

        int ATTEMPT_TO_CAST = 10;
        while (ATTEMPT_TO_CAST >= 0)
        {
            ATTEMPT_TO_CAST--;
            Client_SelectSkill(_index);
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
        if (_recallCurrentCooldown <= PlayerModule.Instance.cdRecall)
            return;

        // init parameters
        Client_InitCastParams(_recallSkill._skillTag);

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
        ScriptableSkill _foundSkill = GameManager.Instance.scriptManager.Find_ScriptableSkill(_skillName);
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

        // if ready to cast skill
        if (Check_ConditionToCast())
        {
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
        ScriptableSkill _foundSkill = GameManager.Instance.scriptManager.Find_ScriptableSkill(_playerCastEffect._name.text);
        if (_foundSkill == null)
           return false;

        // check cooldown amount
        for (int i = 0; i < _skillLoadoutSlots.Length; i++)
        {
            // find this skill set
            if (_skillLoadoutSlots[i]._skillStruct._skillSlots[0]._scriptSkill ==_foundSkill)
            {
                // check cooldown advanced reached
                if(_skillCoolDowns[i] <= _globalCooldown)
                {
                    return false;
                }
            }
        }

        // we are able to cast
        return true;
    }

    // cache references on the cast skill, so that it can be instasiated /casted by all other instances
    [Command]
    public void Cmd_InitSkill(string _skillName, int _rank, int _cooldownIndex)
    {
        // send to all other connections
        Rpc_InitSkill(_skillName);
    }

    [ClientRpc]
    // all NIDs, caching the skill name, so that you can query the database of all possible skill options
    public void Rpc_InitSkill(string _skillName)
    {
        // search a valid skill from target name
        ScriptableSkill _foundSkill = GameManager.Instance.scriptManager.Find_ScriptableSkill(_skillName);

        // basic troubleshouting
        if (_foundSkill == null)
            return;

        // set the global cooldown time, this is listened to by the ability slots and the actual skill itself
        _cooldownTimer = _globalCooldown;

        // set skill slot cooldown
        Set_Cooldown(_currentCoolDownIndex, _foundSkill._skillCooldown);

        // find this rank
        for (int i = 0; i < _skillLoadoutSlots[_currentCoolDownIndex]._skillStruct._skillSlots.Length; i++)
        {
            if (_skillLoadoutSlots[_currentCoolDownIndex]._skillStruct._skillSlots[i]._scriptSkill)
            {
                if (_foundSkill._skillTag == _skillLoadoutSlots[_currentCoolDownIndex]._skillStruct._skillSlots[i]._scriptSkill._skillTag)
                {
                    _currentCastRank = _skillLoadoutSlots[_currentCoolDownIndex]._skillStruct._skillSlots[i]._rank;
                }
            }
        }

        // if we cast the health spell make the recall unable to cast again
        if (_skillLoadoutSlots[_currentCoolDownIndex]._skillStruct._skillSlots[0]._scriptSkill._skillTag == "Heal_0")
        {
            _recallCurrentCooldown = PlayerModule.Instance.cdRecall;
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
            _cooldownTimer -= 0.01f * Time.deltaTime;
        }

        // not casting anything 
        if (_cooldownTimer <= 0)
        {
            if (_recallCurrentCooldown >= PlayerModule.Instance.cdRecall)
            {
                _underGlobalCooldown = false;
                _recallCurrentCooldown = PlayerModule.Instance.cdRecall;
            }
           
        }
    }

    public void Set_Cooldown(int _index, float _timeAmount)
    {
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
        // dont fire a new skill unless we have no cast time, or are casting
        if (_currentCastSkill == null || _currentCastSkill._castTime == 0 || !_isCasting)
        {
            return;
        }

        // track timer
        if (_castTimer >= 0)
            _castTimer -= 0.01f * Time.deltaTime;

        // on cast end
        if (_castTimer <= 0)
        {
            // handle end
            _cachedProjectileObj.Projectile_End();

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
        Rpc_SpawnEarlySkillObj(_currentCoolDownIndex);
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
            if (Input.GetKeyDown(_skillLoadoutSlots[9]._scriptSkill._associatedKey))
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
            if (_currentCastSkill._skillTag != "Base_Attack")
            {
                // cache into previous input mouse zero
                if (Input.GetKeyDown(_cachedInput))
                {
                    // if skill instance has exited
                    if (_isCasting)
                    {
                        _playerCastEffect.Cancel_CastEffect();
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
            _pMove.Init_CastingMoveMod(_cachedProjectileObj._skillEffect._mods._targetStat,
                _cachedProjectileObj._skillEffect._mods._targetAmount,
                _cachedProjectileObj._skillEffect._mods._modSpeed);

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

        ProjectileObject _foundObject = null;
        SkillObject _foundSkillObject = null;

        var _nid = GetComponent<NetworkIdentity>();
        if (_nid)
        {
            foreach (var go in NetworkIdentity.spawned)
            {
                if (go.Value.GetComponent<ProjectileObject>())
                {

                    if (go.Value.GetComponent<ProjectileObject>()._skillEffect != null)
                    {
                        if (go.Value.GetComponent<ProjectileObject>()._targetNID == _player.myIndex)
                        {
                            if (go.Value.GetComponent<SkillObject>())
                            {
                                if (go.Value.GetComponent<SkillObject>()._scriptSkill._skillTag == _skillLoadoutSlots[_currentCoolDownIndex]._skillStruct._skillSlots[0]._scriptSkill._skillTag)
                                {
                                    _foundSkillObject = go.Value.GetComponent<SkillObject>();
                                    _foundObject = go.Value.GetComponent<ProjectileObject>();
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
            if (_foundObject._skillEffect._isRepeating && _foundObject._currentRepeatCount <= _foundObject._maxNumOfRepeats)
            {
                Rpc_CastSkill(_skillLoadoutSlots[_currentCoolDownIndex]._skillStruct._skillSlots[0]._scriptSkill._skillTag, 0, _currentCoolDownIndex);
                // this is an update during a repeating skill
                return;
            }
            else
            {
                // interruption on the cast when we are in the middle of repeating and get an interrupt input
                if (_foundObject._skillEffect._isRepeating)
                    // interrupt data rides
                    Rpc_InterruptCast();

                // we have exceeded the repeat max if this is a repeating skill
            }
        }
        
      

        // check resource cost of skill here
        // define the projected resource
        float _projectedResource = _player._resourceAmount - Mathf.CeilToInt(_currentCastSkill._baseResource);
        if (_projectedResource < 0)
        {
            _projectedResource = ((Mathf.Abs(_projectedResource) - Mathf.Abs(_player._resourceAmount)) + Mathf.Abs(_projectedResource)) - ((Mathf.Abs(_projectedResource) - Mathf.Abs(_player._resourceAmount)) - Mathf.Abs(_projectedResource));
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
            _player._resourceAmount -= _player._resourceAmount;
        }
        else
        {
            // only take base cost
            _player._resourceAmount = _projectedResource;
        }

        // give a visual indicator that cooldown is in action
        Set_Cooldown(_currentCoolDownIndex, _currentCastSkill._skillCooldown);

        // sned the server cast request to al clients
        Rpc_CastSkill(_skillLoadoutSlots[_currentCoolDownIndex]._skillStruct._skillSlots[0]._scriptSkill._skillTag, 0, _currentCoolDownIndex);
    }

    [ClientRpc]
    // this happens when the slot is acitvated
    public void Rpc_CastSkill(string _skillName, int _rankValue, int _cooldownIndex)
    {
        var _nid = GetComponent<NetworkIdentity>();
        if (_nid)
        {
            foreach (var go in NetworkIdentity.spawned)
            {
                if (go.Value.GetComponent<SkillObject>())
                {
                    if(go.Value.GetComponent<SkillObject>()._scriptSkill._skillTag == _skillName)
                    {
                        var _foundSkillObject = go.Value.GetComponent<SkillObject>();
                        var _foundObject = go.Value.GetComponent<ProjectileObject>();
                        if(_foundSkillObject)
                        {
                            // this is a repeating skill
                            if(_foundObject._skillEffect._isRepeating)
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
            ScriptableSkill _foundSkill = GameManager.Instance.scriptManager.Find_ScriptableSkill(_skillName);
            // spawn new object here instead of in the command, and layer the cast time in below to create a casting/channeling object type
            // cache spawn structure
            var _spawned = Instantiate(_foundSkill._spawnObject);
            // find it's appropriate parent and connect the skill
            _spawned._spawnTransform = GameObject.Find(LookupID.Query_SkillCasterID(_nid.ToString())).transform;

            _cachedProjectileObj = _spawned._spawnTransform.GetComponentInChildren<ProjectileObject>();
            // assign skillOwner reference
            _cachedProjectileObj.Init_Projectile(transform.gameObject);

            // set initial mod values
            // casting mods
            _pMove.Init_CastingMoveMod(_cachedProjectileObj._skillEffect._mods._targetStat, _cachedProjectileObj._skillEffect._mods._targetAmount, _cachedProjectileObj._skillEffect._mods._modSpeed);
            _cachedProjectileObj.Start_ProjectileObject(transform.position, transform.rotation);

            // pass skill information into the cached cooldowns for the slot .. the timer on the caster is locked by the frame exacution condition above, but individual slots should be allowed to get these requests
            // for slot lock off of
            _skillCoolDowns[_cooldownIndex] = 0;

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

    #endregion

}
