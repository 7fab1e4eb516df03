/*
 * xUnit makes a new instance for each test, so the field initializer loads a fresh game scene
 * every time. Tests drive that scene through Escenas.Jugar and read the fields the scene wired up.
 * PlayerPrefs lives in a file and PlayGamesPlatform.Instance is static, so both outlast a single
 * test. Tests that depend on them set them first.
 */
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

// Cada prueba carga la escena del ejemplo y la juega con su entrada y los fotogramas del motor.
public class Trabajos {
	readonly CarController coche = Escenas.Juego();

	/// <summary>
	/// The drop template is not in the scene, so only live drops are counted.
	/// </summary>
	static int Gotas => Engine.scene.Count(g => g.tag == "Agua");
	static Transform[] Fuegos => GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().casas
		.SelectMany(casa => casa.transform.Cast<Transform>()).ToArray();

	/// <summary>
	/// Steps one 0.02 s frame at a time with fire1 held, stopping on the first frame where the
	/// shown score is no longer "0".
	/// </summary>
	void ApagarElFuego() {
		while (coche.scoreText1.text == "0") Escenas.Jugar("0.02 fire1");
	}

	[Fact]
	public void ConduceYMiraHaciaDondeVa() {
		Escenas.Jugar("1 right");
		Assert.True(coche.transform.position.x > 5 && coche.transform.localScale.x == 1);
		Assert.True(coche.gotasRespawn.transform.position.x > coche.transform.position.x);
		Escenas.Jugar("2 left");
		Assert.True(coche.transform.position.x < -5 && coche.transform.localScale.x == -1);
		Assert.True(coche.gotasRespawn.transform.position.x < coche.transform.position.x);
		Escenas.Jugar("1 up");
		Assert.True(coche.transform.position.y > 5);
		Escenas.Jugar("2 down");
		Assert.True(coche.transform.position.y < -5);
	}

	[Fact]
	public void RociaHastaVaciarElDeposito() {
		Escenas.Jugar("0.1 fire1");
		// 0.1 s is 5 frames, giving one drop per frame. Each drop takes 0.0013 off the tank, so
		// the bar reads 0.9935.
		Assert.Equal(5, Gotas);
		Assert.All(Engine.scene.Where(g => g.tag == "Agua"), g => Assert.True(g.transform.position.x > coche.gotasRespawn.transform.position.x));
		Assert.Equal(1 - 5 * 0.0013f, coche.water_barr.transform.localScale.y, 0.0001);
		// At 0.0013 a drop, a full tank lasts about 769 frames, roughly 15.4 s, so 16.1 s empties
		// it. One more second must then add no drops.
		Escenas.Jugar("16 fire1");
		int gotas = Gotas;
		Escenas.Jugar("1 fire1");
		Assert.Equal(0, coche.water_barr.transform.localScale.y);
		Assert.True(Gotas <= gotas && !coche.waterSound.isPlaying);
	}

	[Fact]
	public void ElTurboCorreMasYGastaSuBarra() {
		Escenas.Jugar("1 right");
		float normal = coche.transform.position.x;
		Escenas.Jugar("1 right fire2");
		// The boosted second must cover more than 1.5 times the distance of the first second,
		// which started from rest.
		Assert.True(coche.transform.position.x - normal > 1.5f * normal);
		// One second is 50 frames, at 0.003 of turbo each.
		Assert.Equal(1 - 50 * 0.003f, coche.turbo_barr.transform.localScale.y, 0.0001);
	}

	// Las gotas que llegan mientras se apaga no lo cuentan otra vez.
	[Fact]
	public void UnFuegoApagadoSumaPuntoYTiempoYEnciendeOtro() {
		ApagarElFuego();
		Assert.StartsWith("¡¡Genial!!", coche.extraTimeText1.text);
		// The times are in fixed-width MM:SS text, so an ordinal string comparison orders them
		// like the times themselves.
		Assert.True(coche.extraTimeText1.color.a > 0 && string.Compare(coche.tiempoRestanteText.text, "02:05") > 0);
		Escenas.Jugar("1 fire1");
		Assert.Equal("1", coche.scoreText1.text);
		Assert.Empty(Fuegos);
		// No fire is present 1.4 s after the score changes, and a new one is present by 1.6 s,
		// sitting exactly on its house.
		Escenas.Jugar("0.4");
		Assert.Empty(Fuegos);
		Escenas.Jugar("0.2");
		Assert.Equal(Fuegos.Single().parent.position, Fuegos.Single().position);
	}

	[Fact]
	public void ElTiempoExtraNuncaBajaDeDiezYSeOculta() {
		Escenas.Jugar("25");
		ApagarElFuego();
		Assert.StartsWith("¡¡Mas rapido!!\nTiempo extra:\n+10 seg", coche.extraTimeText1.text);
		Assert.Equal("01:45", coche.tiempoRestanteText.text);
		// The message is still visible after 3.1 s and hidden by 3.3 s.
		Escenas.Jugar("3.1");
		Assert.True(coche.extraTimeText1.color.a > 0);
		Escenas.Jugar("0.2");
		Assert.Equal(0, coche.extraTimeText1.color.a);
	}

	[Fact]
	public void RecogerAguaYTurboSumaCincuentaHastaCien() {
		Escenas.Jugar("16 fire1 fire2");
		// With 0 seconds no frame runs, so only the pickups change the bars, each adding 0.5. The
		// next line then shows both bars capped at 1.
		Escenas.Jugar("0 water turbo");
		Assert.Equal(0.5f, coche.water_barr.transform.localScale.y);
		Assert.Equal(0.5f, coche.turbo_barr.transform.localScale.y);
		Assert.True(coche.itemSound.isPlaying);
		Escenas.Jugar("0 water water turbo turbo");
		Assert.Equal(1, coche.water_barr.transform.localScale.y);
		Assert.Equal(1, coche.turbo_barr.transform.localScale.y);
	}

	[Fact]
	public void AlAcabarseElTiempoGuardaElRecordYLoPublica() {
		PlayerPrefs.SetInt("Record", 0);
		PlayGamesPlatform.Instance.leaderboards.Clear();
		ApagarElFuego();
		Escenas.Jugar("160");
		Escenas.Jugar("1 right");
		// With timeScale at 0, FixedUpdate and physics are skipped, so holding right no longer
		// moves the truck.
		Assert.True(Time.timeScale == 0 && coche.transform.position.x == 0 && coche.gameOverPanel.activeSelf);
		Assert.Equal("Has apagado\n1 fuegos", coche.textGameOver.text);
		Assert.Equal("00:00 00:00", coche.tiempoRestanteText.text + " " + coche.tiempoRestanteText2.text);
		Assert.Equal("1", coche.textRecord.text);
		Assert.Equal(1, PlayerPrefs.GetInt("Record", 0));
		Assert.Equal(1, PlayGamesPlatform.Instance.leaderboards["LEADERBOARD_ID_PLACEHOLDER"]);
		// El fin de partida se hace una sola vez: no se vuelve a publicar.
		PlayGamesPlatform.Instance.leaderboards.Clear();
		Escenas.Jugar("1");
		Assert.Empty(PlayGamesPlatform.Instance.leaderboards);
	}

	[Fact]
	public void ElRecordSoloSube() {
		PlayerPrefs.SetInt("Record", 5);
		// 130 s pass with no fire put out, so the stored record of 5 must stay.
		Escenas.Jugar("130");
		Assert.Equal("5", coche.textRecord.text);
		Assert.Equal(5, PlayerPrefs.GetInt("Record", 0));
	}

	[Fact]
	public void LaCamaraSigueAlCamion() {
		Escenas.Jugar("2 right up");
		// An extra second with no input lets the camera settle within 0.1 of the truck.
		Escenas.Jugar("1");
		var camara = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
		Assert.Equal(coche.transform.position.x, camara.x, 0.1);
		Assert.Equal(coche.transform.position.y, camara.y, 0.1);
	}

	[Fact]
	public void ElCamionDelMenuConduceYRociaSolo() {
		// Loading the menu drops the game scene built by the field. 50 drops in one second is one
		// drop per frame.
		var menu = Escenas.Menu();
		Escenas.Jugar("1");
		Assert.True(menu.transform.position.x > 0 && menu.waterSound.isPlaying);
		Assert.Equal(50, Gotas);
	}

	[Fact]
	public void ElJugadorEntraAlEmpezar() {
		((PlayGamesLocalUser)PlayGamesPlatform.Instance.localUser).authenticated = false;
		Escenas.Jugar("0.02");
		Assert.True(Social.localUser.authenticated);
	}
}
