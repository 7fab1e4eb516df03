/*
 * Builds the game scene or the menu scene entirely in code, then drives either one from text
 * lines. Juego and Menu each start with Engine.LoadScene, which drops whatever scene came before,
 * so only the last one built is live. Both scenes share the setup in Comunes. Jugar parses one
 * line, sets the cross-platform axes, applies any pickups to the Player truck, and then runs the
 * engine for the given seconds.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

// Las dos escenas del juego, montadas en código como las tendrían sus archivos de escena.
public static class Escenas {
	/// <summary>
	/// The only words accepted after the seconds. Any other word is handed back and the whole line
	/// is skipped.
	/// </summary>
	static readonly string[] palabras = { "left", "right", "up", "down", "fire1", "fire2", "water", "turbo" };

	public static CarController Juego() {
		Engine.LoadScene();
		var coche = Objeto(tag: "Player").AddComponent<CarController>();
		// The game truck is full size, while the menu truck is scaled to 0.3.
		Comunes(coche.gameObject, 1, out coche.carRB, out coche.gotasRespawn, out coche.olive, out coche.waterSound, out coche.turboSound);
		// Comunes has just created the object tagged MainCamera, so this lookup depends on that
		// call coming first.
		GameObject.FindGameObjectWithTag("MainCamera").AddComponent<CameraFollow2D>().target = coche.transform;
		coche.tiempoRestanteText = Texto();
		coche.tiempoRestanteText2 = Texto();
		coche.extraTimeText1 = Texto();
		coche.extraTimeText2 = Texto();
		coche.scoreText1 = Texto("0");
		coche.scoreText2 = Texto("0");
		coche.gameOverPanel = Objeto();
		coche.textGameOver = Texto("", coche.gameOverPanel.transform);
		coche.textRecord = Texto("", coche.gameOverPanel.transform);
		// The panel is hidden only after its two texts are parented to it.
		coche.gameOverPanel.SetActive(false);
		coche.water_barr = Objeto();
		coche.turbo_barr = Objeto();
		coche.fireOff = Objeto().AddComponent<AudioSource>();
		coche.itemSound = Objeto().AddComponent<AudioSource>();

		var control = Objeto(tag: "GameController").AddComponent<GameController>();
		// Thirty houses sit in a grid of six columns, 8 apart from x = 4, with rows 6 apart going
		// down. For example, i = 7 gives (12, -6).
		control.casas = Enumerable.Range(0, 30).Select(i => Objeto(null, 4 + 8 * (i % 6), -6 * (i / 6))).ToArray();
		var fuego = Objeto().AddComponent<Fuego>();
		var llamas = fuego.gameObject.AddComponent<Collider2D>();
		// A trigger of radius 1.5 overlaps a drop, whose radius is 0.1, once their centres are
		// closer than 1.6.
		llamas.radius = 1.5f;
		llamas.isTrigger = true;
		fuego.barr2 = Objeto(fuego.transform, 0, 1.5f);
		// Taking the fire out of the scene leaves it as a template, so only the copies made from
		// it receive frames.
		control.fuego = Engine.Prefab(fuego.gameObject);
		// La escena empieza con la primera casa ardiendo; GameController solo enciende las siguientes.
		UnityEngine.Object.Instantiate(control.fuego, control.casas[0].transform.position, Quaternion.identity, control.casas[0].transform);
		return coche;
	}

	public static CarControllerMenu Menu() {
		Engine.LoadScene();
		var coche = Objeto().AddComponent<CarControllerMenu>();
		Comunes(coche.gameObject, 0.3f, out coche.carRB, out coche.gotasRespawn, out coche.olive, out coche.waterSound, out coche.turboSound);
		return coche;
	}

	// Una línea de entrada: segundos, y lo que se pulsa o se coge en ellos. Devuelve la palabra que no conoce, o null.
	public static string Jugar(string linea) {
		var p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A blank line has no words and gives back an empty string. A first word that is not a
		// number, such as "abc" in "abc right", is given back as is.
		if (p.Length == 0 || !float.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var segundos))
			return p.FirstOrDefault() ?? "";
		// Every word is checked before any input is set, so a rejected line changes nothing.
		var desconocida = p.Skip(1).FirstOrDefault(w => !palabras.Contains(w));
		if (desconocida != null) return desconocida;
		// Every line sets all four axes, so a key not named is released. A line with both "right"
		// and "left" gives 1 - 1 = 0.
		CrossPlatformInputManager.SetAxis("Horizontal", Pulsa(p, "right") - Pulsa(p, "left"));
		CrossPlatformInputManager.SetAxis("Vertical", Pulsa(p, "up") - Pulsa(p, "down"));
		CrossPlatformInputManager.SetAxis("Fire1", Pulsa(p, "fire1"));
		CrossPlatformInputManager.SetAxis("Fire2", Pulsa(p, "fire2"));
		// En el juego, como las recogidas de la escena; el menú no tiene camión Player.
		var coche = GameObject.FindGameObjectWithTag("Player")?.GetComponent<CarController>();
		// Each repeated word counts, so "water water" fills twice. In the menu no Player truck is
		// found, so no word passes the filter.
		foreach (var w in p.Where(w => coche && (w == "water" || w == "turbo"))) {
			if (w == "water") coche.SumWater(); else coche.SumTurbo();
			coche.PlayItemSound();
		}
		// With 0 seconds no frame runs, but the pickups above have already been applied.
		Engine.RunFrames(segundos);
		return null;
	}

	static float Pulsa(string[] p, string palabra) => p.Contains(palabra) ? 1 : 0;

	static void Comunes(GameObject camion, float escala, out Rigidbody2D carRB, out GameObject gotasRespawn, out GameObject olive, out AudioSource waterSound, out AudioSource turboSound) {
		camion.transform.localScale = new Vector3(escala, escala, escala);
		carRB = camion.AddComponent<Rigidbody2D>();
		carRB.gravityScale = 0;
		carRB.drag = 6;
		// The spawn point is a child of the truck, so it follows the truck and mirrors with it
		// when the truck's x scale turns negative.
		gotasRespawn = Objeto(camion.transform, 1.2f, 0.3f);
		// The drop template is taken out of the scene, so it is never counted among the drops
		// tagged Agua.
		olive = Engine.Prefab(Objeto(tag: "Agua"));
		olive.AddComponent<Rigidbody2D>();
		olive.AddComponent<Collider2D>().radius = 0.1f;
		waterSound = Objeto().AddComponent<AudioSource>();
		turboSound = Objeto().AddComponent<AudioSource>();
		waterSound.loop = turboSound.loop = true;
		var camara = Objeto(tag: "MainCamera");
		// The camera stands 10 units behind the plane of play.
		camara.transform.localPosition = new Vector3(0, 0, -10);
		camara.AddComponent<Camera>();
		Objeto().AddComponent<GooglePlayConection>();
	}

	static GameObject Objeto(Transform padre = null, float x = 0, float y = 0, string tag = "Untagged") {
		var objeto = new GameObject { tag = tag };
		// The parent is set before the position, so x and y are relative to that parent.
		objeto.transform.parent = padre;
		objeto.transform.localPosition = new Vector3(x, y, 0);
		return objeto;
	}

	static Text Texto(string texto = "", Transform padre = null) {
		var t = Objeto(padre).AddComponent<Text>();
		t.text = texto;
		return t;
	}
}
