/*
 * Drives the scenes that Cenas builds through typed-style input and checks what the assertions
 * show: menu highlight and loading, the map grid, the scoreboard, bombs, flames, bonuses and
 * walking. Every test starts with Cenas.Inicia, whose pending LoadLevel clears GameObject.scene
 * and the coroutines, but Time.time and Input stay as the last test left them.
 */
using UnityEngine;
using Xunit;

// The engine's state is global: the tests play one scene at a time, in this one class.
public class JogoTestes
{
	/// <summary>
	/// In the menu tests the highlighted item's text reads white and every other item reads black.
	/// </summary>
	static readonly Color branco = new Color(1, 1, 1, 1), preto = new Color(0, 0, 0, 1);

	/// <summary>
	/// Reads the colour of the "New Text" child that Cenas puts under each menu item.
	/// </summary>
	static Color Cor(MenuItemScript item) => item.transform.Find("New Text").gameObject.renderer.material.color;

	[Fact]
	public void MenuMoveODestaqueEDaAVoltaNasPontas()
	{
		Cenas.Inicia("Menu Principal");
		var itens = ((MenuController)GameObject.Find("Menu").GetComponent("MenuController")).menuItems;
		// Down moves the highlight from item 0 to item 1. Each later press is separated from the
		// last by 13 idle frames with the axes at zero.
		Cenas.Joga("down");
		Assert.Equal(new[] { preto, branco, preto, preto }, itens.Select(Cor));
		Cenas.Joga("wait", 13);
		Cenas.Joga("up");
		Cenas.Joga("wait", 13);
		// From item 1, two presses of up go 1, 0, then wrap to 3. The down at 501 wraps from 3
		// back to 0.
		Cenas.Joga("up");
		Assert.Equal(new[] { preto, preto, preto, branco }, itens.Select(Cor));
		Cenas.Joga("wait", 13);
		Cenas.Joga("down");
		Assert.Equal(new[] { branco, preto, preto, preto }, itens.Select(Cor));
	}

	[Fact]
	public void PuloCarregaOJogoSoNoPrimeiroItem()
	{
		Cenas.Inicia("Menu Principal");
		Cenas.Joga("down");
		Cenas.Joga("wait", 13);
		// Jump on item 1 keeps the menu. Because Frame handles a pending load at its own end, the
		// check right after Joga already sees the new name.
		Cenas.Joga("jump");
		Assert.Equal("Menu Principal", Application.loadedLevelName);
		Cenas.Joga("up");
		Cenas.Joga("wait", 13);
		Cenas.Joga("jump");
		Assert.Equal("Jogo", Application.loadedLevelName);
	}

	[Fact]
	public void TituloFicaPreto()
	{
		Cenas.Inicia("Menu Principal");
		Assert.Equal(preto, GameObject.Find("Titulo").renderer.material.color);
	}

	[Fact]
	public void PuloNoGameOverVoltaAoMenu()
	{
		Cenas.Inicia("GameOver");
		Cenas.Joga("jump");
		Assert.Equal("Menu Principal", Application.loadedLevelName);
	}

	static Matriz Mapa => (Matriz)GameObject.Find("Mapa").GetComponent("Matriz");

	/// <summary>
	/// Maps a cell to world space, for example cell (0, 18) gives (-70, y, 43.5), the player's
	/// start.
	/// </summary>
	static Vector3 Centro(int x, int z, float y) => new Vector3(5 * x - 70, y, 5 * z - 46.5f);

	/// <summary>
	/// A flame is a clone of the Explosao prefab at a cell centre raised to y = 10.
	/// </summary>
	static bool Chama(int x, int z) => GameObject.scene.Any(g => g.name == "Explosao(Clone)" && g.transform.position == Centro(x, z, 10));

	/// <summary>
	/// Prefabs are taken out of the scene, so this counts only instantiated bombs, whose cloned
	/// components include BombaExplode.
	/// </summary>
	static int Bombas => GameObject.scene.Count(g => g.GetComponent("BombaExplode") != null);

	[Fact]
	public void MatrizMontaPilaresEsconderijosE161Blocos()
	{
		Cenas.Inicia("Jogo");
		var m = Mapa;
		int blocos = 0;
		for (int x = 0; x < m.Largura; x++)
		{
			for (int z = 0; z < m.Altura; z++)
			{
				// A cell with both coordinates odd must hold 1.
				Assert.True(x % 2 == 0 || z % 2 == 0 || m.RetornaPosicao(x, z) == 1);
				if (m.RetornaPosicao(x, z) == 2)
				{
					var bloco = m.RetornaObjeto(x, z);
					Assert.StartsWith("Obstaculo", bloco.name);
					Assert.Same(m.transform, bloco.transform.parent);
					Assert.Equal(Centro(x, z, 0), bloco.transform.position);
					Assert.Contains(bloco, GameObject.scene);
					blocos++;
				}
			}
		}
		Assert.Equal(161, blocos);
		// The start cell and its two neighbours read -1.
		Assert.Equal(new[] { -1, -1, -1 }, new[] { m.RetornaPosicao(0, 18), m.RetornaPosicao(1, 18), m.RetornaPosicao(0, 17) });
	}

	[Fact]
	public void PlacarMostraVidasPontosETempo()
	{
		Cenas.Inicia("Jogo");
		// Inicia's 2 frames plus these 50, at 0.02 s each, pass 1.04 s of game time.
		Cenas.Joga("wait", 50);
		var textos = new[] { "texto_vidas", "texto_pontos", "texto_tempo" }.Select(t => GameObject.Find(t).guiText.text);
		Assert.Equal(new[] { "Vidas: 1", "Pontos: 0", "Tempo: 2:59" }, textos);
	}

	[Fact]
	public void FimDoTempoCarregaGameOver()
	{
		Cenas.Inicia("Jogo");
		Mapa.Minutos = 0;
		// One 0.02 s frame uses up the 0.01 s left.
		Mapa.Segundos = 0.01f;
		Cenas.Joga("wait");
		Assert.Equal("GameOver", Application.loadedLevelName);
	}

	[Fact]
	public void PuloPoeBombaNaCasaDoJogadorAteOLimite()
	{
		Cenas.Inicia("Jogo");
		var m = Mapa;
		Cenas.Joga("jump");
		Assert.Equal((3, 1, 1), (m.RetornaPosicao(0, 18), m.BombasAtivas, Bombas));
		Cenas.Joga("down", 17);
		Cenas.Joga("jump");
		// A second jump on the same cell adds no bomb, so the count stays at two.
		Cenas.Joga("jump");
		Assert.Equal((3, 2, 2), (m.RetornaPosicao(0, 17), m.BombasAtivas, Bombas));
	}

	// Puts the player on the free cell left of a block and drops a bomb there; returns the block's cell.
	static (int, int) BombaJuntoAUmBloco(Matriz m)
	{
		// Scans columns from 1, so cell i - 1 always exists.
		var (x, z) = (from i in Enumerable.Range(1, m.Largura - 1) from k in Enumerable.Range(0, m.Altura)
			where m.RetornaPosicao(i, k) == 2 && m.RetornaPosicao(i - 1, k) == 0 select (i, k)).First();
		GameObject.Find("Jogador").transform.position = Centro(x - 1, z, 0);
		Cenas.Joga("jump");
		return (x, z);
	}

	[Fact]
	public void ExplosaoDestroiOBlocoNoAlcanceEParaNele()
	{
		Cenas.Inicia("Jogo");
		var m = Mapa;
		m.Items = 0;
		// This snapshot of the grid lets the score be checked against the blocks actually cleared,
		// at 30 points each.
		var antes = (int[])m.c.Clone();
		var (x, z) = BombaJuntoAUmBloco(m);
		var bloco = m.RetornaObjeto(x, z);
		// 255 frames at 0.02 s give 5.1 s.
		Cenas.Joga("wait", 255);
		Assert.Equal(0, m.RetornaPosicao(x, z));
		Assert.DoesNotContain(bloco, GameObject.scene);
		Assert.True(Chama(x, z));
		Assert.False(Chama(x + 1, z));
		Assert.Equal(30 * antes.Where((c, i) => c == 2 && m.c[i] == 0).Count(), m.Pontos);
	}

	[Fact]
	public void ExplosaoParaNoPilarENaBordaEDetonaOutraBomba()
	{
		Cenas.Inicia("Jogo");
		var m = Mapa;
		Cenas.Joga("jump");
		Cenas.Joga("down", 17);
		Cenas.Joga("jump");
		// The first bomb goes off; the second, in its reach, 11 frames before its own time.
		Cenas.Joga("wait", 240);
		Assert.Equal((0, 0, 0, 0), (Bombas, m.BombasAtivas, m.RetornaPosicao(0, 18), m.RetornaPosicao(0, 17)));
		Assert.True(Chama(1, 18) && Chama(0, 16));
		// Cell (1, 17) has both coordinates odd, and (2, 17) lies behind it.
		Assert.False(Chama(1, 17) || Chama(2, 17));
		// No flame lies past the grid's edge at x = -70 or z = 43.5.
		Assert.DoesNotContain(GameObject.scene, g => g.name == "Explosao(Clone)" && (g.transform.position.x < -70 || g.transform.position.z > 43.5f));
	}

	[Fact]
	public void BlocoDestruidoComMenosDe30ObstaculosDeixaOQueijo()
	{
		Cenas.Inicia("Jogo");
		var m = Mapa;
		m.Obstaculos = 10;
		m.Items = 0;
		var antes = (int[])m.c.Clone();
		var (x, z) = BombaJuntoAUmBloco(m);
		Cenas.Joga("wait", 255);
		Assert.Contains(GameObject.scene, g => g.name == "BonusQ" && g.transform.position == Centro(x, z, 10));
		// The cheese keeps its cell, and its block counts once.
		Assert.Equal((7, "BonusQ"), (m.RetornaPosicao(x, z), m.RetornaObjeto(x, z)?.name));
		Assert.Equal(30 * antes.Where((c, i) => c == 2 && m.c[i] != 2).Count(), m.Pontos);
	}

	// Places the bonus just below the player, who walks into it.
	static void Pega(GameObject prefab, string nome)
	{
		// Two units below on z is within CharacterController.Move's 2.5 reach after one down
		// frame, and the clone copies the prefab's Collider.
		var perto = GameObject.Find("Jogador").transform.position + new Vector3(0, 10, -2);
		UnityEngine.Object.Instantiate(prefab, perto, Quaternion.identity).name = nome;
		Cenas.Joga("down");
		Assert.Null(GameObject.Find(nome));
	}

	[Fact]
	public void JogadorPegaOsBonusEOQueijoVence()
	{
		Cenas.Inicia("Jogo");
		var m = Mapa;
		Pega(m.BonusF, "BonusF");
		// From these values, BonusF adds 100 points and BonusB adds 150 points and one bomb.
		// BonusQ adds 500 points and loads Venceu.
		Assert.Equal((100, 3, 2), (m.Pontos, m.Forca, m.Bomba));
		Pega(m.BonusB, "BonusB");
		Assert.Equal((250, 3, 3), (m.Pontos, m.Forca, m.Bomba));
		Pega(m.BonusQ, "BonusQ");
		Assert.Equal((750, 4, "Venceu"), (m.Pontos, m.Forca, Application.loadedLevelName));
	}

	[Fact]
	public void JogadorAndaEViraParaOndeVai()
	{
		Cenas.Inicia("Jogo");
		var jogador = GameObject.Find("Jogador").transform;
		var rotacao = jogador.Find("Rotacao");
		foreach (var (tecla, dx, dz, angulo) in new[] { ("down", 0, -1, 180), ("right", 1, 0, 90), ("up", 0, 1, 0), ("left", -1, 0, 270) })
		{
			var antes = jogador.position;
			Cenas.Joga(tecla);
			// Vector3 defines only + and a float *, so subtracting is written as adding antes *
			// -1.
			var passo = jogador.position + antes * -1;
			Assert.Equal((dx, dz, angulo), (MathF.Sign(passo.x), MathF.Sign(passo.z), (int)rotacao.eulerAngles.y));
			Cenas.Joga("wait");
			// The turn is kept after a frame with no key held.
			Assert.Equal(angulo, rotacao.eulerAngles.y);
		}
	}
}
