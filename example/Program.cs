// The host's part of the game: it builds the four scenes (prefabs and art are blank placeholders)
// and plays frames from typed input: up, down, left, right, jump or wait, then a frame count.
using UnityEngine;

// Frame one runs the old scene and then builds the menu; frame two gives its scripts Start and
// Update.
Cenas.Inicia("Menu Principal");
Console.WriteLine(Cenas.Estado());
string linha;
// ReadLine gives null at the end of input, which ends the loop.
while ((linha = Console.ReadLine()) != null)
{
	// Runs of spaces give no empty words; a blank line has no parts and is skipped.
	var partes = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (partes.Length == 0)
	{
		continue;
	}
	// A missing count plays one frame. A word other than the six keys acts as wait. A count that
	// is not a number throws and stops the program.
	Cenas.Joga(partes[0], partes.Length > 1 ? int.Parse(partes[1]) : 1);
	Console.WriteLine(Cenas.Estado());
}

public static class Cenas
{
	static Cenas()
	{
		Application.levels["Menu Principal"] = () =>
		{
			var titulo = new GameObject("Titulo");
			titulo.AddComponent<Renderer>();
			titulo.AddComponent<SetaCorTitulo>();
			var itens = new MenuItemScript[4];
			for (int k = 0; k < itens.Length; k++)
			{
				var item = new GameObject("Opcao" + k);
				// The tests reach each item's colour through this child, by the name "New Text".
				var texto = new GameObject("New Text");
				texto.AddComponent<Renderer>();
				texto.transform.parent = item.transform;
				itens[k] = item.AddComponent<MenuItemScript>();
			}
			new GameObject("Menu").AddComponent<MenuController>().menuItems = itens;
		};
		Application.levels["Jogo"] = () =>
		{
			var mapa = new GameObject("Mapa");
			mapa.transform.position = new Vector3(0, 0, -6.5f);
			var matriz = mapa.AddComponent<Matriz>();
			matriz.Bloco = Prefab("Bloco", true);
			matriz.BonusQ = Prefab("BonusQ", true);
			matriz.BonusB = Prefab("BonusB", true);
			matriz.BonusF = Prefab("BonusF", true);
			foreach (var nome in new[] { "texto_vidas", "texto_pontos", "texto_tempo" })
			{
				new GameObject(nome).AddComponent<GUIText>();
			}
			var jogador = new GameObject("Jogador");
			// This is the tests' Centro(0, 18, 0), the corner cell: 5 × 0 − 70 = −70 and 5 × 18 −
			// 46.5 = 43.5.
			jogador.transform.position = new Vector3(-70, 0, 43.5f);
			jogador.AddComponent<CharacterController>();
			var movimentacao = jogador.AddComponent<Movimentacao>();
			movimentacao.RotacaoObject = new GameObject("Rotacao");
			movimentacao.RotacaoObject.transform.parent = jogador.transform;
			movimentacao.Bomba = Prefab("Bomba", true);
			// The explosion prefab has no Collider, so the player's Move never reports hitting a
			// flame.
			movimentacao.Bomba.AddComponent<BombaExplode>().Explosao = Prefab("Explosao", false);
		};
		Application.levels["GameOver"] = () => new GameObject("GameOver").AddComponent<GameOver>();
		// Venceu reuses the GameOver script.
		Application.levels["Venceu"] = () => new GameObject("Venceu").AddComponent<GameOver>();
	}

	// A prefab stays outside the running scene.
	static GameObject Prefab(string nome, bool colisor)
	{
		var prefab = new GameObject(nome);
		if (colisor)
		{
			prefab.AddComponent<Collider>();
		}
		// Once off the scene list, the prefab gets no Start or Update, Move never reports it and
		// Find misses it. Instantiate puts its clones back in the scene.
		GameObject.scene.Remove(prefab);
		return prefab;
	}

	// Loads the scene at the end of a frame, then plays its first frame.
	public static void Inicia(string cena)
	{
		Application.LoadLevel(cena);
		// The first frame finishes the pending load. The second gives the new scripts Start and
		// then Update.
		Joga("wait", 2);
	}

	// Holds the key for that many frames; Jump goes down in the first.
	public static void Joga(string tecla, int quadros = 1)
	{
		Input.axes["Vertical"] = tecla == "up" ? 1 : tecla == "down" ? -1 : 0;
		Input.axes["Horizontal"] = tecla == "right" ? 1 : tecla == "left" ? -1 : 0;
		for (int k = 0; k < quadros; k++)
		{
			// Jump goes down only in the first frame, so "jump 5" is one press followed by four
			// idle frames.
			Input.buttonDown = tecla == "jump" && k == 0 ? "Jump" : null;
			Application.Frame();
		}
	}

	// What a player would see: the GUIText texts, the renderers' colours, where the player stands.
	public static string Estado()
	{
		// A renderer with a parent is shown under the parent's name, so menu texts read as Opcao0
		// to Opcao3.
		var vistos = GameObject.scene.SelectMany(g => g.components).Select(c => c switch
		{
			GUIText t => t.text,
			Renderer r => (r.transform.parent ?? r.transform).gameObject.name + " " + r.material.color,
			CharacterController j => j.gameObject.name + " em " + j.transform.position,
			_ => null
		});
		return "[" + Application.loadedLevelName + "] " + string.Join(" | ", vistos.Where(v => v != null));
	}
}
