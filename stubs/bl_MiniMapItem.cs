// Stand-in for the minimap package's item: there is no minimap, only the mark that its icon is hidden.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public bool hidden;

    public void HideItem()
    {
        hidden = true;
    }
}
