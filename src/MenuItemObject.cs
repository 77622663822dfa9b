using UnityEngine;

/// <summary>
/// An item's icon object in the menus.
/// </summary>
public class MenuItemObject : MonoBehaviour
{
}
