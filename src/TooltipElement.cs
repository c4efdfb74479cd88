/*
 * Base tooltip panel holding the shared name, subtitle, description and icon fields; it shows the
 * panel after _tooltipTime seconds, while subclasses override Update to follow the cursor and
 * Disable_ToolTip to hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TooltipElement : MonoBehaviour {
    [Header("Tooltip Element")]
    [SerializeField] public MenuElement _toolTipMenuElement;
    public Text _toolTipName;
    public Text _toolTipSubName;
    public Text _toolTipDescription;
    public Image _toolTipIcon;
    [SerializeField] public Vector3 _toolTipAnchorCursor;

    [SerializeField] public float _tooltipTime;

    #region - MANAGE TOOLTIP ELEMENT PARAMETERS -
    public void Enable_ToolTip() {
        // Each call starts its own delayed show; the subclasses' Disable_ToolTip stops them.
        StartCoroutine(Init_TooltipDisplay());
    } 
    
    //This will be overriden with respect to the tooltip
    public virtual void Disable_ToolTip() { }

    public virtual void Update() { }
    public void Set_TooltipAnchorPos(Vector3 _newPos) {
        this.gameObject.transform.position = _newPos;
    }

    public IEnumerator Init_TooltipDisplay() {
        // WaitForSeconds uses scaled time, so a time scale of 0 holds the tooltip back.
        yield return new WaitForSeconds(_tooltipTime);

        // Calling Update once positions the panel before it appears.
        Update();
        _toolTipMenuElement.EnableElement(true);
    }
    #endregion
}
