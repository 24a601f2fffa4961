using UnityEngine;
using Xunit;

// The engine's state is global: the tests play one scene at a time, in this one class.
public class JogoTestes
{
	static readonly Color branco = new Color(1, 1, 1, 1), preto = new Color(0, 0, 0, 1);

	static Color Cor(MenuItemScript item) => item.transform.Find("New Text").gameObject.renderer.material.color;

	[Fact]
	public void MenuMoveODestaqueEDaAVoltaNasPontas()
	{
		Cenas.Inicia("Menu Principal");
		var itens = ((MenuController)GameObject.Find("Menu").GetComponent("MenuController")).menuItems;
		Cenas.Joga("down");
		Assert.Equal(new[] { preto, branco, preto, preto }, itens.Select(Cor));
		Cenas.Joga("wait", 13);
		Cenas.Joga("up");
		Cenas.Joga("wait", 13);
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
}
