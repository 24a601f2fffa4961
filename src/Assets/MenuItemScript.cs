using UnityEngine;

[System.Serializable]
public class MenuItemScript : MonoBehaviour
{
	public UnityEngine.Color branco;
	public UnityEngine.Color preto;

	public  MenuItemScript()
	{
		branco = new UnityEngine.Color(((float)(1)), ((float)(1)), ((float)(1)), ((float)(1)));
		preto = new UnityEngine.Color(((float)(0)), ((float)(0)), ((float)(0)), ((float)(1)));
	}
	public virtual void Start()
	{
		((Component)(((Component)(gameObject.transform.Find(@"New Text"))))).gameObject.renderer.material.SetColor(@"_Color", preto);
	}
	

	public virtual void OnSelected(bool on)
	{
		if (on) 
		{
			((Component)(((Component)(gameObject.transform.Find(@"New Text"))))).gameObject.renderer.material.SetColor(@"_Color", branco);
		}
		else 
		{
			Debug.Log(@"1");
			((Component)(((Component)(gameObject.transform.Find(@"New Text"))))).gameObject.renderer.material.SetColor(@"_Color", preto);
		}
	}
}
