/*
 * Loads the "Menu Principal" scene on the frame the Jump button is first pressed.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class GameOver : MonoBehaviour
{
	public  GameOver()
	{
	}
	

	public virtual void Update()
	{
		if (UnityEngine.Input.GetButtonDown(@"Jump")) 
		{
			UnityEngine.Application.LoadLevel(@"Menu Principal");
		}
	}
}
