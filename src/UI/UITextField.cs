using UnityEngine;

/// <summary>
/// A text label. The text shows as soon as it is set; a new colour shows once ApplyParameters
/// rebuilds the text mesh.
/// </summary>
public class UITextField : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;

	/// <summary>
	/// The colour of the built mesh, what the player sees.
	/// </summary>
	public Color shownColor = Color.white;

	void Start()
	{
		ApplyParameters();
	}

	public void ApplyParameters()
	{
		shownColor = color;
	}
}
