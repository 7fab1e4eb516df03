/*
 * Plays the game scene, or the menu scene when the first argument is "menu", one standard-input
 * line at a time. After each line it prints a single status line, or a notice when Escenas.Jugar
 * rejects a word. The status line reports times, score, bars, positions, fires, the sounds
 * currently playing, and the end-of-game results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using GooglePlayGames;

// Juega una escena con lo que se escribe: una línea por tramo, y tras cada una, una línea de estado.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// With no argument, or any argument other than "menu", the game scene is built.
bool menu = args.FirstOrDefault() == "menu";
var coche = menu ? null : Escenas.Juego();
var cocheMenu = menu ? Escenas.Menu() : null;
for (string linea; (linea = Console.ReadLine()) != null;) {
	var desconocida = Escenas.Jugar(linea);
	if (desconocida != null)
		Console.WriteLine($"No conozco \"{desconocida}\": me salto la línea");
	else if (menu)
		Console.WriteLine($"camión {Lugar(cocheMenu.transform)} | sonidos: {Sonidos(("agua", cocheMenu.waterSound), ("turbo", cocheMenu.turboSound))} | gotas {Engine.scene.Count(g => g.tag == "Agua")}");
	else
		Console.WriteLine(Estado(coche));
}

static string Estado(CarController c) {
	var casas = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().casas;
	// Fires are children of the houses, so i is the index of the burning house. Each fire is
	// printed with its position and its barr2 x scale as a percentage.
	var fuegos = casas.SelectMany((casa, i) => casa.transform.Cast<Transform>().Select(f => $"casa {i} {Lugar(f)} {f.GetComponent<Fuego>().barr2.transform.localScale.x * 100:0}%"));
	var estado = $"tiempo {c.tiempoRestanteText.text} {c.tiempoRestanteText2.text} | puntos {c.scoreText1.text} | agua {c.water_barr.transform.localScale.y * 100:0}% turbo {c.turbo_barr.transform.localScale.y * 100:0}%"
		+ $" | camión {Lugar(c.transform)} | cámara {Lugar(GameObject.FindGameObjectWithTag("MainCamera").transform)} | fuegos: {string.Join(", ", fuegos)}"
		+ $" | sonidos: {Sonidos(("agua", c.waterSound), ("turbo", c.turboSound), ("fuego apagado", c.fireOff), ("objeto", c.itemSound))}";
	// The extra-time message is shown only while its alpha is above 0.
	if (c.extraTimeText1.color.a > 0)
		estado += " | " + c.extraTimeText1.text.Replace('\n', ' ');
	if (c.gameOverPanel.activeSelf)
		estado += $" | FIN: {c.textGameOver.text.Replace('\n', ' ')} | récord {c.textRecord.text} | marcador {PlayGamesPlatform.Instance.leaderboards.GetValueOrDefault("LEADERBOARD_ID_PLACEHOLDER")}";
	return estado;
}

// Only objects with a Rigidbody2D, which here means the trucks, report a facing. An x scale of -1
// reads as facing left.
static string Lugar(Transform t) => $"({t.position.x:0.0}, {t.position.y:0.0})" + (t.GetComponent<Rigidbody2D>() ? t.localScale.x < 0 ? " mira a la izquierda" : " mira a la derecha" : "");

// Only the names of sources that are playing are listed. With none playing, the result is an empty
// string.
static string Sonidos(params (string nombre, AudioSource fuente)[] sonidos) => string.Join(", ", sonidos.Where(s => s.fuente.isPlaying).Select(s => s.nombre));
