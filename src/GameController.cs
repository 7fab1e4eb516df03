using UnityEngine;

public class GameController : MonoBehaviour {
	public GameObject[] casas;
	public GameObject fuego;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void EncenderCasa() //Llamamos a la funcion para elegir casa
	{
		// The next fire appears 1.5 s after one is put out.
		Invoke("EncenderCasa2", 1.5f);
	}

	public void EncenderCasa2() //Elige casa aleatoria
	{
		// casas must hold at least 30 houses; the index runs from 0 to 29.
		int casa_quemada = Random.Range(0, 30);
		Instantiate(fuego, casas[casa_quemada].transform.position, Quaternion.identity, casas[casa_quemada].transform);
	}

	
}
