/*
 * Sets the colour of a menu entry's "New Text" child through its renderer material's _Color: black
 * at Start and when deselected, white when selected.
 */
using UnityEngine;

[System.Serializable]
public class MenuItemScript : MonoBehaviour
{
	public UnityEngine.Color branco;
	public UnityEngine.Color preto;

	public  MenuItemScript()
	{
		// Both colours are fully opaque.
		branco = new UnityEngine.Color(1, 1, 1, 1);
		preto = new UnityEngine.Color(0, 0, 0, 1);
	}
	public virtual void Start()
	{
		gameObject.transform.Find(@"New Text").gameObject.renderer.material.SetColor(@"_Color", preto);
	}
	

	public virtual void OnSelected(bool on)
	{
		if (on) 
		{
			gameObject.transform.Find(@"New Text").gameObject.renderer.material.SetColor(@"_Color", branco);
		}
		else 
		{
			Debug.Log(@"1");
			gameObject.transform.Find(@"New Text").gameObject.renderer.material.SetColor(@"_Color", preto);
		}
	}
}
