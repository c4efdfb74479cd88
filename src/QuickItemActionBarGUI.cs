using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class QuickItemActionBarGUI : MonoBehaviour
{
    // Singleton
    public static QuickItemActionBarGUI _current = null;


    // custom properties
    public QuickItemSlot[] _quickItemSlots;


    public void Awake()
    {
        _current = this;
    }

    // Start is called before the first frame update
    public void Start()
    {
        Load_SavedQuickSlotItems();
    }

    // Update is called once per frame
    public void Update()
    {
        // iterate quick item actionbar slots
        for (int i = 0; i < _quickItemSlots.Length; ++i)
        {
            _quickItemSlots[i].Iterate_ItemHandleInfo();
        }
    }

    public void Load_SavedQuickSlotItems()
    {
    }
}
