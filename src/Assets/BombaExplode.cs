/*
 * Counts down a bomb's fuse, then spreads its blast in a plus shape over the grid kept by the
 * Matriz component on the "Mapa" object. Update turns the bomb's world position into a grid cell
 * and clears that cell. It then calls ExecutaExplosao for the centre and for each arm, one cell at
 * a time outward, up to Forca cells. ExecutaExplosao reads each cell's code through Matriz: it
 * shows a blast, removes code-2 objects, sets off code-3 bombs and pulls in the
 * Left/Right/Top/Bottom bounds so the rest of a blocked arm is skipped.
 */
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class BombaExplode : MonoBehaviour
{
    /// <summary>
    /// Fuse in seconds, 5 by default; the bomb goes off on the first Update where it is below zero.
    /// </summary>
    public float Tempo;
    public int Forca;
    public GameObject Explosao;
    public GameObject Mapa;
	public UnityEngine.Component Script;
	
	/// <summary>
	/// Allowed offsets per arm: reset to -Forca..Forca at detonation and pulled in when an arm is
	/// stopped.
	/// </summary>
	public int Left;
	public int Right;
	public int Top;
	public int Bottom;
	
	public  BombaExplode()
	{
        Tempo = 5f;
	}
	

	public virtual void Start()
	{
		Mapa = GameObject.Find(@"Mapa");
		Script = Mapa.GetComponent(@"Matriz");
	}
	

	/// <summary>
	/// Handles the cell at offset (i, j) from the bomb; apart from the centre call (0, 0), one of i
	/// and j is zero. Arms are walked outward, so once a bound is pulled in, farther cells on that
	/// arm return at these checks.
	/// </summary>
	public virtual void ExecutaExplosao(object i, int j)
	{
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, Left))) 
		{
			return;
		}
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", i, Right))) 
		{
			return;
		}
		if (j > Top) 
		{
			return;
		}
		if (j < Bottom) 
		{
			return;
		}
		Vector3 pos = transform.position;
		// Cells are 5 world units apart; y is fixed at 10 for the blast visual.
		pos.x = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", pos.x, RuntimeServices.InvokeBinaryOperator("op_Multiply", 5, i)));
		pos.z = pos.z + (5 * j);
		pos.y = 10;
		// Inverse of Matriz.VerificaItem's mapping, e.g. x = -55 gives round(15/5) = 3 and z =
		// -36.5 gives round(10/5) = 2.
		float posx = Mathf.Round((pos.x + 70) / 5);
		float posz = Mathf.Round(((pos.z + 45) + 1.5f) / 5);
		if (!(posx < 0) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", posx, UnityRuntimeServices.GetProperty(Script, @"Largura")))) 
		{
			if (!(posz < 0) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", posz, UnityRuntimeServices.GetProperty(Script, @"Altura")))) 
			{
				// Code 1 stops the arm with no visual; every other code, 2 and 3 included, gets a
				// blast visual.
				if (!RuntimeServices.EqualityOperator(RuntimeServices.Invoke(Script, @"RetornaPosicao", new object[] { posx, posz }), 1)) 
				{
					UnityEngine.Object.Instantiate(Explosao, pos, transform.rotation);
				}
				else 
				{
					// Only the bound of the arm being walked changes, since the other offset is
					// zero. Example: Forca 2 and code 1 at i = 1 sets Right = 1, so the call for i
					// = 2 returns at the top.
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, 0))) 
					{
						Left = RuntimeServices.UnboxInt32(i);
						Debug.Log(RuntimeServices.InvokeBinaryOperator("op_Addition", @"Left CenárioParede on", i));
					}
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", i, 0))) 
					{
						Right = RuntimeServices.UnboxInt32(i);
						Debug.Log(RuntimeServices.InvokeBinaryOperator("op_Addition", @"Right CenárioParede on", i));
					}
					if (j > 0) 
					{
						Top = j;
						Debug.Log(RuntimeServices.op_Addition(@"Top CenárioParede on", j));
					}
					if (j < 0) 
					{
						Bottom = j;
						Debug.Log(RuntimeServices.op_Addition(@"Bottom CenárioParede on", j));
					}
				}
				// Code 2 stops the arm after this cell. Writing 0 through OcupaPosicao makes
				// Matriz run VerificaItem, which scores the block and may drop a bonus here.
				if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(Script, @"RetornaPosicao", new object[] { posx, posz }), 2)) 
				{
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, 0))) 
					{
						Left = RuntimeServices.UnboxInt32(i);
						Debug.Log(RuntimeServices.InvokeBinaryOperator("op_Addition", @"Left Block on", i));
					}
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", i, 0))) 
					{
						Right = RuntimeServices.UnboxInt32(i);
						Debug.Log(RuntimeServices.InvokeBinaryOperator("op_Addition", @"Right Block on", i));
					}
					if (j > 0) 
					{
						Top = j;
						Debug.Log(RuntimeServices.op_Addition(@"Top Block on", j));
					}
					if (j < 0) 
					{
						Bottom = j;
						Debug.Log(RuntimeServices.op_Addition(@"Bottom Block on", j));
					}
					UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(RuntimeServices.Invoke(Script, @"RetornaObjeto", new object[] { posx, posz }), typeof (UnityEngine.Object)));
					UnityRuntimeServices.Invoke(Script, @"OcupaPosicao", new object[] { posx, posz, 0 }, typeof(MonoBehaviour));
					Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(@"Zerei Posicao:", posx), @" / "), posz));
				}
				// Queried again after the code-2 branch, so a cell just cleared to 0 is not taken
				// for a bomb.
				if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(Script, @"RetornaPosicao", new object[] { posx, posz }), 3)) 
				{
					GameObject outraBomba = (GameObject)UnityRuntimeServices.Invoke(Script, @"RetornaObjeto", new object[] { posx, posz }, typeof(MonoBehaviour));
					// Sets the other bomb's Tempo to 0, so it goes off on its own next Update;
					// this arm is not narrowed.
					UnityRuntimeServices.Invoke(outraBomba.GetComponent(@"BombaExplode"), @"Explode", new object[0], typeof(MonoBehaviour));
				}
			}
			else 
			{
				// z is off the grid: the arm stops as at a wall; the branch below does the same
				// when x is off the grid.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, 0))) 
				{
					Left = RuntimeServices.UnboxInt32(i);
					Debug.Log(RuntimeServices.InvokeBinaryOperator("op_Addition", @"Left EndBlock on", i));
				}
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", i, 0))) 
				{
					Right = RuntimeServices.UnboxInt32(i);
					Debug.Log(RuntimeServices.InvokeBinaryOperator("op_Addition", @"Right EndBlock on", i));
				}
				if (j > 0) 
				{
					Top = j;
					Debug.Log(RuntimeServices.op_Addition(@"Top EndBlock on", j));
				}
				if (j < 0) 
				{
					Bottom = j;
					Debug.Log(RuntimeServices.op_Addition(@"Bottom EndBlock on", j));
				}
			}
		}
		else 
		{
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, 0))) 
			{
				Left = RuntimeServices.UnboxInt32(i);
				Debug.Log(RuntimeServices.InvokeBinaryOperator("op_Addition", @"Left EndBlock on", i));
			}
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", i, 0))) 
			{
				Right = RuntimeServices.UnboxInt32(i);
				Debug.Log(RuntimeServices.InvokeBinaryOperator("op_Addition", @"Right EndBlock on", i));
			}
			if (j > 0) 
			{
				Top = j;
				Debug.Log(RuntimeServices.op_Addition(@"Top EndBlock on", j));
			}
			if (j < 0) 
			{
				Bottom = j;
				Debug.Log(RuntimeServices.op_Addition(@"Bottom EndBlock on", j));
			}
		}
	}
	

	public virtual void Update()
	{
		Tempo -= UnityEngine.Time.deltaTime;
		if (!(Tempo >= 0)) 
		{
			// Bounds reset at each detonation, e.g. Forca 2 gives Left -2, Right 2, Top 2, Bottom
			// -2.
			Forca = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(Script, @"Forca"));
			Left = 0 - Forca;
			Right = Forca;
			Top = Forca;
			Bottom = 0 - Forca;
			float xbomba = Mathf.Round((transform.position.x + 70) / 5);
			float zbomba = Mathf.Round(((transform.position.z + 45) + 1.5f) / 5);
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(@"Libera em : ", xbomba), @" / "), zbomba));
			int i = 0;
			int j = 0;
			if (!(xbomba < 0) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", xbomba, UnityRuntimeServices.GetProperty(Script, @"Largura")))
				&& !(zbomba < 0) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", zbomba, UnityRuntimeServices.GetProperty(Script, @"Altura")))) 
			{
				// Clears the bomb's own cell; if it held code 3, Matriz lowers BombasAtivas.
				UnityRuntimeServices.Invoke(Script, @"OcupaPosicao", new object[] { xbomba, zbomba, 0, null }, typeof(MonoBehaviour));
				Debug.Log(@"Libero Espaco");
			}
			else 
			{
				// A bomb outside the grid is removed with no blast.
				UnityEngine.Object.Destroy(gameObject);
				return;
			}
			// Centre first, then each arm from the bomb outward; this order is what lets a
			// narrowed bound cut off the rest of the arm.
			ExecutaExplosao(0, 0);
			for (i = 1; i <= Forca;++i) 
			{
				ExecutaExplosao(i, 0);
			}
			for (i = 1; i <= Forca;++i) 
			{
				ExecutaExplosao(0 - i, 0);
			}
			for (j = 1; j <= Forca;++j) 
			{
				ExecutaExplosao(0, j);
			}
			for (j = 1; j <= Forca;++j) 
			{
				ExecutaExplosao(0, 0 - j);
			}
			UnityEngine.Object.Destroy(gameObject);
		}
	}
	

	public virtual void Explode()
	{
		Debug.Log(@"Outra Bomba Explodiu eu");
		// Called by another bomb's blast; Tempo drops below zero once this bomb's Update subtracts
		// deltaTime.
		Tempo = 0;
	}
}
