/*
 * Drives a player character each frame. Axis input turns a rotation object to one of four facings
 * and moves a CharacterController. Pressing Jump drops a bomb snapped to a grid cell when the
 * component found on the "Mapa" object reports spare bombs. Touching objects named BonusF, BonusB
 * or BonusQ adds points and clears the grid cell, all through late-bound calls on that same
 * component. Start must run first so Script is set before Update or collisions use it.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Movimentacao : MonoBehaviour
{
	public Vector3 forca_movimento;
	public float velocidade = 15f;
	public float velocidade_rotacao = 50f;
	public int pontos = 0;
	public int vidas = 3;
	public GameObject RotacaoObject;
	public GameObject Bomba;
	public GameObject Mapa;
	public Component Script;
	public int X;
	public int Z;

	public void Start()
	{
		Mapa = GameObject.Find("Mapa");
    	// Script is fetched by type name, so each of its members is reached only through runtime
    	// invocation by name.
    	Script = Mapa.GetComponent("Matriz");
	}

    public void Update()
    {
    	if(Input.GetAxis("Vertical") < 0) {
    		var euler = RotacaoObject.transform.eulerAngles;
    		euler.y = 180;
    		RotacaoObject.transform.eulerAngles = euler;
    	}
    	if(Input.GetAxis("Vertical") > 0) {
    		var euler = RotacaoObject.transform.eulerAngles;
    		euler.y = 0;
    		RotacaoObject.transform.eulerAngles = euler;
    	}
    	
    	// The horizontal checks run after the vertical ones, so with both axes held the horizontal
    	// facing wins.
    	if(Input.GetAxis("Horizontal") < 0) {
    		var euler = RotacaoObject.transform.eulerAngles;
    		euler.y = 270;
    		RotacaoObject.transform.eulerAngles = euler;
    	}
    	if(Input.GetAxis("Horizontal") > 0) {
    		var euler = RotacaoObject.transform.eulerAngles;
    		euler.y = 90;
    		RotacaoObject.transform.eulerAngles = euler;
    	}


    	// Fires only on the frame Jump goes down, and only while RetornaBombas compares greater
    	// than RetornaBombasAtivas.
    	if(Input.GetButtonDown("Jump") 
    		&& RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan",
    			RuntimeServices.Invoke(Script, "RetornaBombas", new object[0]),
    			RuntimeServices.Invoke(Script, "RetornaBombasAtivas", new object[0])))) {	
			var posBomba = transform.position;

    		// Snaps world position to grid indices, e.g. x = -62.4 gives (-62.4+70)/5 = 1.52,
    		// rounded to 2.
    		posBomba.x = Mathf.Round((transform.position.x +70 )/5);
    		posBomba.z = Mathf.Round((transform.position.z +45 +1.5f)/5);
    		posBomba.y = 10;

    		// The indices are kept before being overwritten, because OcupaPosicao receives cell
    		// indices rather than world coordinates.
    		var X1 = posBomba.x;
    		var Z1 = posBomba.z;

    		Debug.Log("Bomba em: " + posBomba.x + " / " + posBomba.z);

    		// Converts the indices back to world coordinates, e.g. index 2 gives 2*5-70 = -60,
    		// placing the bomb on that cell.
    		posBomba.x = posBomba.x*5-70;
    		posBomba.z = posBomba.z*5-45-1.5f;
    		
    		var Bombinha = (GameObject)Instantiate(Bomba, posBomba,transform.rotation);
    		Bombinha.name = "Bomba" + posBomba.x + posBomba.z;
    		UnityRuntimeServices.Invoke(Script, "OcupaPosicao", new object[] { X1, Z1, 3, Bombinha }, typeof(MonoBehaviour));
    	}

        float X = Mathf.Round((transform.position.x + 70)/5);
        X = Mathf.Clamp(X, 0, 29);

        float Z = Mathf.Round((transform.position.z + 45 + 1.5f)/5);
        Z = Mathf.Clamp(Z, 0, 29);


        forca_movimento.z = Input.GetAxis("Vertical");
        forca_movimento.x = Input.GetAxis("Horizontal");
        forca_movimento.y = 0;
        forca_movimento *= velocidade;
        // Scaling by deltaTime makes velocidade a per-second speed; TransformDirection then turns
        // the local vector into world space using this object's rotation.
        forca_movimento *= Time.deltaTime;
        forca_movimento = transform.TransformDirection(forca_movimento);
        var move = (CharacterController)GetComponent("CharacterController");
        move.Move(forca_movimento);
    }

    public void OnControllerColliderHit(ControllerColliderHit quem)
    {
    	var Colidiu = quem.gameObject.name;

		var posBonus = transform.position;

    	// The cell comes from the player's position rather than the bonus object's, and is not
    	// clamped.
    	posBonus.x = Mathf.Round((transform.position.x +70 )/5);
    	posBonus.z = Mathf.Round((transform.position.z +45 +1.5f)/5);

    	Debug.Log("Player Colidiu: " + Colidiu);
    	if(Colidiu == "BonusF")
    	{
    		UnityRuntimeServices.Invoke(Script, "AddPontos", new object[] { 100 }, typeof(MonoBehaviour));
    		Destroy(quem.gameObject);
    		UnityRuntimeServices.Invoke(Script, "BonusForca", new object[0], typeof(MonoBehaviour));
    		UnityRuntimeServices.Invoke(Script, "OcupaPosicao", new object[] { posBonus.x, posBonus.z, 0 }, typeof(MonoBehaviour));
    	}
    	if(Colidiu == "BonusB")
    	{
    		UnityRuntimeServices.Invoke(Script, "AddPontos", new object[] { 150 }, typeof(MonoBehaviour));
    		Destroy(quem.gameObject);
    		UnityRuntimeServices.Invoke(Script, "BonusBomba", new object[0], typeof(MonoBehaviour));
    		UnityRuntimeServices.Invoke(Script, "OcupaPosicao", new object[] { posBonus.x, posBonus.z, 0 }, typeof(MonoBehaviour));
    	}
    	if(Colidiu == "BonusQ")
    	{
    		UnityRuntimeServices.Invoke(Script, "AddPontos", new object[] { 500 }, typeof(MonoBehaviour));
    		Destroy(quem.gameObject);
    		UnityRuntimeServices.Invoke(Script, "BonusForca", new object[0], typeof(MonoBehaviour));
    		UnityRuntimeServices.Invoke(Script, "OcupaPosicao", new object[] { posBonus.x, posBonus.z, 0 }, typeof(MonoBehaviour));
			// BonusQ also ends the level by loading the Venceu scene after its cell is cleared.
			Application.LoadLevel("Venceu");
    	}
    }
}
