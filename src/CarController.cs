using UnityEngine;
using UnityEngine.UI;

using UnityStandardAssets.CrossPlatformInput;

using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class CarController : MonoBehaviour {
	public GameObject olive;
	private GameObject olive2;

	/// <summary>
	/// aceitunaDirectionSide is always 1 or -1; MoveCar sets it from the facing, and it signs the
	/// horizontal shot force.
	/// </summary>
	private int score, aceitunaDirectionSide = 1;
	/// <summary>
	/// timeExtra counts down from the last fire put out, and SumExtraTime awards what is left. For
	/// example, a fire put out 25 s after a reset to 40 adds 15 s. The first fire counts from 34.
	/// </summary>
	private float timeLeft = 125.0f, timeExtra = 34f;
	private float cantidadAgua = 100.0f, cantidadTurbo = 100.0f;
	private float carVelocity = 60f; //Velocidad del coche

	private bool gameOver;

	public Rigidbody2D carRB; //Componente del coche

	public GameObject gotasRespawn;
	public Text tiempoRestanteText; //Texto para mostrar el tiempo restante
	public Text tiempoRestanteText2; //Texto para mostrar el tiempo restante clon
	public Text extraTimeText1; //Texto para mostrar tiempo extra
	public Text extraTimeText2; //Texto para mostrar tiempo extra
	public Text scoreText1; //Texto para mostrar la puntuación actual
	public Text scoreText2; //Texto para mostrar la puntuación actual clon
	public Text textGameOver; //Texto de fin de partida
	public Text textRecord; //Texto para mostrar el record

	public GameObject water_barr; //Barrra de agua
	public GameObject turbo_barr; //Barrra de turbo
	public AudioSource fireOff; //Sonido de apagar fuego
	public AudioSource itemSound; //Sonido de coger coso
	public AudioSource waterSound; //Sonido del agua
	public AudioSource turboSound; //Sonido del turbo

	public GameObject gameOverPanel; //Panel de GameOver

	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if (gameOver) //El fin de partida se hace una sola vez
		{
			return;
		}
		timeLeft -= Time.deltaTime;
		timeExtra -= Time.deltaTime;
		ShowTime();
		if (timeLeft <= 0f) //Cuando se acaba el tiempo
		{
			// Setting timeScale to 0 freezes physics and the deltaTime-based timers; each
			// controller's Start sets it back to 1.
			Time.timeScale = 0;
			turboSound.Stop();
			waterSound.Stop();
			gameOverPanel.SetActive(true);
			gameOver = true;
			textGameOver.text = "Has apagado\n" + score.ToString() + " fuegos";
			// This replaces ShowTime's output, since timeLeft has already gone to zero or below by
			// now.
			tiempoRestanteText.text = "00:00";
			tiempoRestanteText2.text = "00:00";

			// The record is only ever raised. With no saved value it starts at 0.
			if (PlayerPrefs.GetInt("Record", 0) < score)
			{
				PlayerPrefs.SetInt("Record", score);
			}
			textRecord.text = PlayerPrefs.GetInt("Record", 0).ToString();

			if (Social.localUser.authenticated)
			{
				Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => { });
			}
			else
			{
				// When not signed in, the score is reported only if this sign-in succeeds;
				// otherwise it is dropped.
				PlayGamesPlatform.Instance.Authenticate((bool success) =>
				{
					if (success)
					{
						Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", (bool success2) => { });
					}
				}, true);
			}
		}
	}

	void FixedUpdate()
	{
		MoveCar(); //Movimiento del coche

		// Each drop costs 0.13, so a full tank of 100 lasts about 770 physics steps with Fire1
		// held.
		if (cantidadAgua > 0) //Si hay agua lanza el disparo de agua
		{
			ShootWater(); //Disparo del agua
		}
		else
		{
			waterSound.Stop(); //Para el sonido del agua si no hay
		}
	}

	/* ------------------------------------------------------- */
	/* --------------------- TOUCH FUNCTIONS ----------------- */
	/* ------------------------------------------------------ */
	void WaterSpam() //Controla el disparo de agua
	{
		//Lanza los aceitunas cada vez que pulsas el boton y resta 0.13 agua
		Vector3 respawnPosition = gotasRespawn.transform.position; //Elegimos de donde van a salir las gotas
		olive2 = Instantiate(olive, respawnPosition, Quaternion.Euler(0.0f, 0.0f, Random.Range(0.0f, 360.0f))); //Instanciamos el objeto
		// X force points the way the truck faces; y gives the drop an upward lob.
		var shootVector = new Vector2(Random.Range(750*aceitunaDirectionSide, 850*aceitunaDirectionSide), Random.Range(250, 350));
		olive2.GetComponent<Rigidbody2D>().AddForce(shootVector, ForceMode2D.Force);
		cantidadAgua = Mathf.Clamp(cantidadAgua - 0.13f, 0, 100);
		// The bar's y scale mirrors the tank fraction, from 0 to 1.
		water_barr.transform.localScale = new Vector2(1, cantidadAgua/100);
	}

	public void MoveCar() //CONTROLES DEL COCHE
	{
		if (CrossPlatformInputManager.GetAxis("Horizontal") < 0) //Movimiento del coche a izquierda
		{
			// Force scales with the axis value, so a partial tilt gives partial thrust.
			carRB.AddForce(Vector2.right * carVelocity * CrossPlatformInputManager.GetAxis("Horizontal"), ForceMode2D.Force);
			// Mirroring the x scale turns the truck to face its travel direction.
			transform.localScale = new Vector3(-1, 1, 1);
			aceitunaDirectionSide = -1;
		}
		if (CrossPlatformInputManager.GetAxis("Horizontal") > 0) //Movimiento del coche a derecha
		{
			carRB.AddForce(Vector2.right * carVelocity * CrossPlatformInputManager.GetAxis("Horizontal"), ForceMode2D.Force);
			transform.localScale = new Vector3(1, 1, 1);
			aceitunaDirectionSide = 1;
		}
		if (CrossPlatformInputManager.GetAxis("Vertical") > 0) //Movimiento del coche a arriba
		{
			carRB.AddForce(Vector2.up * carVelocity * CrossPlatformInputManager.GetAxis("Vertical"), ForceMode2D.Force);
		}
		if (CrossPlatformInputManager.GetAxis("Vertical") < 0) //Movimiento del coche a abajo
		{
			carRB.AddForce(Vector2.up * carVelocity * CrossPlatformInputManager.GetAxis("Vertical"), ForceMode2D.Force);
		}
		// Turbo doubles the force from 60 to 120 and drains 0.3 per physics step, so a full tank
		// lasts about 334 steps.
		if (CrossPlatformInputManager.GetButton("Fire2") && cantidadTurbo > 0) //Boton del turbo
		{
			carVelocity = 120;
			cantidadTurbo = Mathf.Clamp(cantidadTurbo - 0.3f, 0, 100);
			turbo_barr.transform.localScale = new Vector2(1, cantidadTurbo / 100);
			if (!turboSound.isPlaying)
			{
				turboSound.Play();
			}
		}
		else
		{
			// Speed drops back to 60 on every step without turbo, including when the tank is
			// empty.
			carVelocity = 60;
			turboSound.Stop();
		}
	}

	/* ------------------------------------------------------ */
	/* --------------------- OTROS ---------------- */
	/* ------------------------------------------------------ */

	public void ShootWater() //FUNCIÓN PARA DISPARO DE AGUA
	{
		//COMPROBACION DEL DISPARO DESDE TOUCH O KEYBOARD
		if (CrossPlatformInputManager.GetButton("Fire1"))
		{
			WaterSpam();
			if (!waterSound.isPlaying)
			{
				waterSound.Play();
			}
		}
		else
		{
			waterSound.Stop();
		}
	}

	public void ShowTime()
	{
		int minutes = Mathf.FloorToInt(timeLeft / 60);
		// % on a float keeps the fraction before flooring, so 125.0 shows as "02:05".
		int seconds = Mathf.FloorToInt(timeLeft % 60);
		tiempoRestanteText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
		tiempoRestanteText2.text = minutes.ToString("00") + ":" + seconds.ToString("00");
	}

	public void SumExtraTime()
	{
		extraTimeText1.color = new Color(0, 0, 0, 255);
		extraTimeText2.color = new Color(255, 0, 0, 255);
		// The bonus is never less than 10 s, even when timeExtra has run negative.
		if(timeExtra < 10f)
		{
			timeExtra = 10f;
			extraTimeText1.text = "¡¡Mas rapido!!\nTiempo extra:\n+" + Mathf.FloorToInt(timeExtra) + " seg";
			extraTimeText2.text = "¡¡Mas rapido!!\nTiempo extra:\n+" + Mathf.FloorToInt(timeExtra) + " seg";
		}
		else
		{
			extraTimeText1.text = "¡¡Genial!!\nTiempo extra:\n+" + Mathf.FloorToInt(timeExtra) + " seg";
			extraTimeText2.text = "¡¡Genial!!\nTiempo extra:\n+" + Mathf.FloorToInt(timeExtra) + " seg";
		}
		timeLeft = timeLeft + timeExtra;
		// After a bonus, the next fire's window starts at 40 s.
		timeExtra = 40.0f;
		// Invoke runs on scaled time, so the hide waits while the game is frozen.
		Invoke("OcultarTiempoExtra", 3.2f);
	}

	private void OcultarTiempoExtra()
	{
		// Alpha 0 hides the bonus text without clearing it.
		extraTimeText1.color = new Color(0, 0, 0, 0);
		extraTimeText2.color = new Color(0, 0, 0, 0);
	}

	public void SumWater()
	{
		// A pickup adds 50, capped at 100.
		cantidadAgua = Mathf.Clamp(cantidadAgua + 50f, 0, 100);
		water_barr.transform.localScale = new Vector2(1, cantidadAgua / 100);
	}

	public void SumTurbo()
	{
		cantidadTurbo = Mathf.Clamp(cantidadTurbo + 50f, 0, 100);
		turbo_barr.transform.localScale = new Vector2(1, cantidadTurbo / 100);
	}

	public void SumScore()
	{
		score += 1;
		scoreText1.text = score.ToString();
		scoreText2.text = score.ToString();
	}

	public void PlayFireOff()
	{
		fireOff.Play();
	}

	public void PlayItemSound()
	{
		itemSound.Play();
	}
}
