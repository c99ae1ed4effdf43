using UnityEngine;

/// <summary>
/// Data of one roof tile ("tak"): its id in gameControl's list, what it is worth, who holds it and
/// whether a spider trap waits on it.
/// </summary>
public class tile : MonoBehaviour
{
	/// <summary>
	/// Index in gameControl's rooftiles list; gameControl numbers the tiles 0..n-1 in Awake.
	/// </summary>
	public int id;
	/// <summary>
	/// Property value counted for the player who holds the tile. gameControl raises 0 to 1.
	/// </summary>
	public int propertyValue;
	/// <summary>
	/// The owner's colour as text (Color.ToString()), or string.Empty while nobody owns the tile.
	/// </summary>
	public string controlledBy = string.Empty;
	/// <summary>
	/// A spider trap lies on the tile.
	/// </summary>
	public bool mine;
}
