/*
 * One row of the character select list: a saved character's name and slot; clicking it selects
 * that character.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterSelectListDataEntry : ListDataEntry, IPointerClickHandler
{
    [Header("Character Select Entry")]
    public CharacterSelectManager _charSelectManager;

    public void Init_CharacterSelectListDataEntry(CharacterSelectManager _manager, string _characterName, int _index)
    {
        _charSelectManager = _manager;
        _dataNameText.text = _characterName;
        _dataID = _index;
    }

    public void OnPointerClick(PointerEventData _eventData)
    {
        Select_Entry();
    }

    public void Select_Entry()
    {
        _charSelectManager._tempIndex = _dataID;
        ProfileDataManager._current.SelectedFileIndex = _dataID;
    }
}
