using UnityEngine;

public class CarControllerMenu : MonoBehaviour {
	public GameObject olive;
	private GameObject olive2;

	private int aceitunaDirectionSide = 1;
	/// <summary>
	/// 1 is left, 2 right, 3 up and 4 down; any other value applies no force.
	/// </summary>
	public int direccion = 2;
	private bool turbo = false, agua = true;
	private float carVelocity = 60f; //Velocidad del coche

	public Rigidbody2D carRB; //Componente del coche

	public GameObject gotasRespawn;
	public AudioSource waterSound; //Sonido del agua
	public AudioSource turboSound; //Sonido del turbo

	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		// Direction and water reroll every 2 s starting at 2 s. Turbo rerolls every 3 s starting
		// at 1 s.
		InvokeRepeating("CambiarDireccion", 2f, 2f);
		InvokeRepeating("CambiarAgua", 2f, 2f);
		InvokeRepeating("CambiarTurbo", 1f, 3f);
	}
	
	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate()
	{
		MoveCar(); //Movimiento del coche

		// There is no water tank here; the spray runs whenever agua is set.
		ShootWater();
	}

	/* ------------------------------------------------------- */
	/* --------------------- TOUCH FUNCTIONS ----------------- */
	/* ------------------------------------------------------ */
	void WaterSpam() //Controla el disparo de agua
	{
		Vector3 respawnPosition = gotasRespawn.transform.position; //Elegimos de donde van a salir las gotas
		olive2 = Instantiate(olive, respawnPosition, Quaternion.Euler(0.0f, 0.0f, Random.Range(0.0f, 360.0f))); //Instanciamos el objeto
		// These forces are much smaller than in gameplay, to suit the truck scaled to 0.3.
		var shootVector = new Vector2(Random.Range(220*aceitunaDirectionSide, 260*aceitunaDirectionSide), Random.Range(125, 135));
		olive2.GetComponent<Rigidbody2D>().AddForce(shootVector, ForceMode2D.Force);
	}

	public void MoveCar() //CONTROLES DEL COCHE
	{
		if (direccion == 1) //Movimiento del coche a izquierda
		{
			carRB.AddForce(Vector2.left * carVelocity, ForceMode2D.Force);
			transform.localScale = new Vector3(-0.3f, 0.3f, 0.3f);
			aceitunaDirectionSide = -1;
		}
		else if (direccion == 2) //Movimiento del coche a derecha
		{
			carRB.AddForce(Vector2.right * carVelocity, ForceMode2D.Force);
			transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			aceitunaDirectionSide = 1;
		}
		else if (direccion == 3) //Movimiento del coche a arriba
		{
			carRB.AddForce(Vector2.up * carVelocity, ForceMode2D.Force);
		}
		else if (direccion == 4) //Movimiento del coche a abajo
		{
			carRB.AddForce(Vector2.down * carVelocity, ForceMode2D.Force);
		}
		if (turbo) //Boton del turbo
		{
			// Menu speeds are 6 and 12. The 60 initializer only holds until the first physics
			// step.
			carVelocity = 12;
			if (!turboSound.isPlaying)
			{
				turboSound.Play();
			}
		}
		else
		{
			carVelocity = 6;
			turboSound.Stop();
		}
	}

	/* ------------------------------------------------------ */
	/* --------------------- OTROS ---------------- */
	/* ------------------------------------------------------ */

	public void ShootWater() //FUNCIÓN PARA DISPARO DE AGUA
	{
		if (agua)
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

	void CambiarDireccion()
	{
		// The int Random.Range excludes its max, so the result is 1 to 4.
		direccion = Random.Range(1, 5);
	}

	void CambiarAgua()
	{
		// Random.Range gives 1 to 9, so water is on 5 times in 9.
		if (Random.Range(1, 10) > 4)
		{
			agua = true;
		}
		else
		{
			agua = false;
		}
	}

	void CambiarTurbo()
	{
		// Turbo is on 3 times in 9.
		if (Random.Range(1, 10) > 6)
		{
			turbo = true;
		}
		else
		{
			turbo = false;
		}
	}
}
