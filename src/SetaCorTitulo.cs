/*
 * Paints this object's material black through its _Color property once, at start.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class SetaCorTitulo : MonoBehaviour
{
	public Color preto = new Color (0, 0 ,0 ,1);

    public void Start()
    {
    	gameObject.renderer.material.SetColor ("_Color", preto);
    }
}
