using UnityEngine;
public class ColorChooser : MonoBehaviour {

	public Material[] possibleColors;
	public Renderer[] objectsToModify;
	int index;
	/// <summary>
	/// Stays on until SetColor is called, after which later enables keep the chosen paint.
	/// </summary>
	bool randomizeColor = true;

	/* Get returns the current color index, Set actually sets the color */
	public int CurrentColor
	{
		get {return index;}
		set {OnColorChange(value);}
	}

	/* Sets the color if randomizeColor is true */
	void OnEnable()
	{
		if(randomizeColor)
		{
			// The upper bound is exclusive, giving 0 to Length-1.
			OnColorChange(Random.Range(0,possibleColors.Length));
		}
	}
	//Sets color without randomizing
	public void SetColor(int color)
	{SetColor(possibleColors[color]);}
	//Sets color without randomizing
	public void SetColor(Material material)
	{
		// The index is left unchanged, so CurrentColor still reports the earlier choice.
		randomizeColor = false;
		for(int i = 0; i < objectsToModify.Length; i++)
		{
			objectsToModify[i].material = material;
		}
	}

	//Like the CurrentColor, except no ref just index
	public void OnColorChange(int color)
	{
		// Randomizing stays on, so the next enable repaints randomly.
		for(int i = 0; i < objectsToModify.Length; i++)
		{
			objectsToModify[i].material = possibleColors[color];
		}
		index = color;
	}
}
