/*
 * Holds the parts of one buff entry. Awake takes this transform as the entry and finds its
 * multiplier text, time text, item image and fill image by child name, exposing them as public
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_BuffView : MonoBehaviour
{
    [HideInInspector]
    public Transform _buffItem;
    [HideInInspector]
    public Text _buffItemMainText;
    [HideInInspector]
    public Text _buffItemTimeText;
    [HideInInspector]
    public Image _itemImage;
    [HideInInspector]
    public Image _itemImagefill;

    private void Awake()
    {
        _buffItem = transform;
        _buffItemMainText = _buffItem.Find("MultipleText").GetComponent<Text>();
        _buffItemTimeText = _buffItem.Find("Time").GetComponent<Text>();
        _itemImage = _buffItem.Find("Item").GetComponent<Image>();
        _itemImagefill = _buffItem.Find("ImageFill").GetComponent<Image>();
    }
}
