using UnityEngine;

public class Fuego : MonoBehaviour {
	public GameObject barr2;
	private GameObject gameController, playerCar;

	private bool apagado;
	/// <summary>
	/// At 0.5 per drop, 200 drop hits put the fire out.
	/// </summary>
	private float cantidadFuego = 100;

	// Use this for initialization
	void Start () {
		apagado = false;

		gameController = GameObject.FindGameObjectWithTag("GameController");
		// This needs objects tagged GameController and Player carrying those components.
		playerCar = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Agua"))
		{
			Destroy(other.gameObject, 0.3f); //Destroi la gota de agua
			cantidadFuego = Mathf.Clamp(cantidadFuego - 0.5f, 0, 100);
			barr2.transform.localScale = new Vector2(cantidadFuego / 100, 1);
			// apagado makes the reward run once, even if more drops hit during the 0.3 s before
			// destruction.
			if (cantidadFuego == 0f && !apagado)
			{
				apagado = true;
				gameController.GetComponent<GameController>().EncenderCasa(); //Crea una nueva casa ardiendo
				playerCar.GetComponent<CarController>().SumExtraTime(); //Suma tiempo extra
				playerCar.GetComponent<CarController>().SumScore(); //Suma puntuacion
				playerCar.GetComponent<CarController>().PlayFireOff(); //Sonido de apagar fuego
				Destroy(this.gameObject, 0.3f); //Destroi este objeto
			}
		}
		
	}
}
