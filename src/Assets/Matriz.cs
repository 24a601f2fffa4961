/*
 * Holds the level grid as two parallel column-major arrays, c for a code per cell and Objetos for
 * the GameObject there, both indexed X * Altura + Z. Start sizes and zeroes them, marks fixed
 * cells in CarregaMapa, then scatters blocks in CriaObstaculo. OcupaPosicao keeps BombasAtivas in
 * step with code-3 cells and, when a code-2 cell is overwritten, calls VerificaItem. Update
 * refreshes the lives, points and time texts and loads the GameOver scene when time runs out.
 */
using UnityEngine;



using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class Matriz : MonoBehaviour
{
	public int Largura;
	public int Altura;
	public int Quantidade;
	public int MaxWidth;
	public int MinWidth;
	public int MaxHeight;
	public int MinHeight;
	public GameObject Bloco;
	public GameObject BonusQ;
	public GameObject BonusB;
	public GameObject BonusF;
	/// <summary>
	/// Codes written here: 0 empty, 1 at odd/odd cells, 2 block, 3 counted in BombasAtivas, 6 and 7
	/// bonuses, -1 at three corner cells.
	/// </summary>
	public int[] c;
	public GameObject[] Objetos;
	public int Pontos;
	public int Vidas;
	public int Bomba;
	public int Forca;
	public int Items;
	public int BombasAtivas;
	public int Obstaculos;
	public int Minutos;
	public float Segundos;
	


	public GameObject texto_vidas;
	public GameObject texto_pontos;
	public GameObject texto_tempo;



	public  Matriz()
	{
		Largura = 29;
		Altura = 19;
		Quantidade = 160;
		MaxWidth = Largura;
		MinWidth = -14;
		MaxHeight = Altura;
		MinHeight = -8;
		Vidas = 1;
		Bomba = 2;
		Forca = 2;
		Items = 10;
		Obstaculos = Quantidade;
		Minutos = 3;
	}
	

	public virtual void Start()
	{
		texto_vidas = GameObject.Find(@"texto_vidas");
		texto_pontos = GameObject.Find(@"texto_pontos");
		texto_tempo = GameObject.Find(@"texto_tempo");
		// 29 * 19 = 551 cells with the defaults; cell (3, 2) is index 3 * 19 + 2 = 59.
		c = new int[Largura * Altura];
		Objetos = new GameObject[Largura * Altura];
		for (int coluna = 0; coluna < Largura; ++coluna) 
		{
			for (int linha = 0; linha < Altura; ++linha) 
			{
				c[coluna * Altura + linha] = 0;
			}
		}
		CarregaMapa();
		CriaObstaculo();
	}
	

	public virtual void CarregaMapa()
	{
		// Code -1 keeps CriaObstaculo off these cells, since it only places on code 0.
		OcupaPosicao(0, 18, -1);
		OcupaPosicao(1, 18, -1);
		OcupaPosicao(0, 17, -1);
		for (int cont1 = 0; cont1 < Largura; ++cont1) 
		{
			for (int cont2 = 0; cont2 < Altura; ++cont2) 
			{
				// Odd column and odd row, e.g. (1,1) or (3,1): 14 * 9 = 126 cells with the
				// defaults.
				if (cont1 % 2 == 1 && cont2 % 2 == 1) 
				{
					OcupaPosicao(cont1, cont2, 1);
				}
			}
		}
	}
	

	public virtual void CriaObstaculo()
	{
		int auxx = 0;
		int auxz = 0;
		// indice runs 0 through Quantidade inclusive, so 161 blocks for 160. The retry loop needs
		// a free cell; with defaults 551 - 3 - 126 = 422 start free.
		for (int indice = 0; indice <= Quantidade;++indice) 
		{
			float x = Mathf.Floor(UnityEngine.Random.value * MaxWidth);
			float z = Mathf.Floor(UnityEngine.Random.value * MaxHeight);
			while(RetornaPosicao((int)(x), (int)(z)) != 0) 
			{
				x = Mathf.Floor(UnityEngine.Random.value * MaxWidth);
				z = Mathf.Floor(UnityEngine.Random.value * MaxHeight);
			}
			auxx = (int)(x);
			auxz = (int)(z);
			// Cell to world, e.g. x = 3 gives (3 - 14) * 5 = -55, matching X * 5 - 70 in
			// VerificaItem.
			x += MinWidth;
			z += MinHeight;
			x *= 5;
			z *= 5;
			z += transform.position.z;
			Vector3 pos = new Vector3(x, 0, z);
			Quaternion rot = UnityEngine.Quaternion.identity;
			GameObject ob = (GameObject)UnityEngine.Object.Instantiate(Bloco, pos, rot);
			ob.transform.parent = transform;
			ob.name = RuntimeServices.op_Addition(@"Obstaculo", indice);
			OcupaPosicao(auxx, auxz, 2, ob);
		}
	}
	

	public virtual void OcupaPosicao(int X, int Z, int valor)
	{
		if (valor > 2) 
		{
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(@"Posicao: ", X * Altura + Z), @" Tipo :"), valor));
		}
		// The old code is read before the write, so replacing 3 with 0 lowers BombasAtivas by one,
		// while 3 over 3 leaves it unchanged.
		int anterior = c[X * Altura + Z];
		if (c[X * Altura + Z] == 3) 
		{
			BombasAtivas--;
		}
		c[X * Altura + Z] = valor;
		Objetos[X * Altura + Z] = null;
		if (valor == 3) 
		{
			BombasAtivas++;
		}
		if (anterior == 2) 
		{
			// If VerificaItem writes this cell again, it no longer holds 2, so there is no further
			// call.
			VerificaItem(X, Z);
		}
	}
	

	public virtual void OcupaPosicao(int X, int Z, int valor, GameObject Objeto)
	{
		if (valor > 2) 
		{
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(@"Posicao: ", X * Altura + Z), @" Tipo :"), valor));
		}
		int anterior = c[X * Altura + Z];
		if (c[X * Altura + Z] == 3) 
		{
			BombasAtivas--;
		}
		c[X * Altura + Z] = valor;
		Objetos[X * Altura + Z] = Objeto;
		if (valor == 3) 
		{
			BombasAtivas++;
		}
		if (anterior == 2) 
		{
			VerificaItem(X, Z);
		}
	}
	

	public virtual int RetornaPosicao(int X, int Z)
	{
		// Expects X in [0, Largura) and Z in [0, Altura); the index is not checked here.
		return c[X * Altura + Z];
	}
	

	public virtual GameObject RetornaObjeto(int X, int Z)
	{
		return Objetos[X * Altura + Z];
	}
	

	public virtual void VerificaItem(int X, int Z)
	{
		Obstaculos--;
		Pontos += 30;
		Vector3 pos = default(UnityEngine.Vector3);
		pos.y = 10;
		pos.x = X * 5 - 70;
		pos.z = (Z * 5 - 45) - 1.5f;
		Quaternion rot = UnityEngine.Quaternion.identity;
		// After this Obstaculos is 0 and further decrements make it negative, so BonusQ is placed
		// at most once.
		if (Obstaculos < 30 && Obstaculos > 0) 
		{
			Obstaculos = 0;
			GameObject ob = (GameObject)UnityEngine.Object.Instantiate(BonusQ, pos, rot);
			ob.name = @"BonusQ";
			OcupaPosicao(X, Z, 7, ob);
		}
		// About a 7% chance per block while Items remain, split evenly between BonusB and BonusF.
		if (!(UnityEngine.Random.value <= 0.93f) && Items > 0) 
		{
			Items--;
			GameObject ob = null;
			if (!(UnityEngine.Random.value <= 0.5f)) 
			{
				ob = ((GameObject)(UnityEngine.Object.Instantiate(BonusB, pos, rot)));
				ob.name = @"BonusB";
			}
			else 
			{
				ob = ((GameObject)(UnityEngine.Object.Instantiate(BonusF, pos, rot)));
				ob.name = @"BonusF";
			}
			OcupaPosicao(X, Z, 6, ob);
		}
	}
	

	public virtual void BonusForca()
	{
		Forca++;
	}
	

	public virtual void BonusBomba()
	{
		Bomba++;
	}
	

	public virtual int RetornaBombas()
	{
		return Bomba;
	}
	

	public virtual int RetornaBombasAtivas()
	{
		return BombasAtivas;
	}
	

	public virtual void AddPontos(int valor)
	{
		Pontos += valor;
	}
	

	public virtual int RetornaPontos()
	{
		return Pontos;
	}
	

	public virtual void Update()
	{
		texto_vidas.guiText.text = RuntimeServices.op_Addition(@"Vidas: ", (Vidas).ToString());
		texto_pontos.guiText.text = RuntimeServices.op_Addition(@"Pontos: ", (Pontos).ToString());
		Segundos -= UnityEngine.Time.deltaTime;
		// Segundos starts at 0, so the first frame moves Minutos from 3 to 2 and refills 60
		// seconds.
		if (!(Segundos >= 0)) 
		{
			Minutos--;
			Segundos = 60;
		}
		string SegSTR = RuntimeServices.op_Addition(string.Empty, Mathf.Round(Segundos));
		if (!(Segundos >= 10)) 
		{
			SegSTR = RuntimeServices.op_Addition(@"0", Mathf.Round(Segundos));
		}
		if (Minutos < 0) 
		{
			UnityEngine.Application.LoadLevel(@"GameOver");
		}
		texto_tempo.guiText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(@"Tempo: ", Minutos), @":"), SegSTR);
	}
}
