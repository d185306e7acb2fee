using UnityEngine;

/// <summary>
/// Draws a box with ten buttons, Modello 1 to Modello 10, at x 20 and y = 40 + 30 × (n − 1). Button
/// 10 sits at y 310 and ends at 330, inside the 340-high box that starts at y 10. OnGUI can run
/// several times per frame, but GUI.Button returns true only on the event that completes the click,
/// so one click spawns one model. Each click first destroys every object tagged Finish, then
/// instantiates the chosen prefab at the origin with no rotation, tags it Finish and adds Rotate.
/// Destroy takes effect at the end of the frame, and the search runs before the new object is
/// tagged, so the new model survives its own click. Any other scene object tagged Finish is also
/// removed by a click. Rotate is added at run time, so the prefabs do not need it; a prefab that
/// already carries Rotate gets a second one and spins at double speed.
/// </summary>
public class GUIController : MonoBehaviour
{
    /// <summary>
    /// Button n uses element n − 1, so this array needs at least ten entries. With fewer, clicking
    /// a button past the end throws IndexOutOfRangeException, and an empty slot makes Instantiate
    /// throw.
    /// </summary>
    public GameObject[] ListaPrefInst;
    /// <summary>
    /// Scratch result of the Finish search, overwritten on every click and read only inside that
    /// click.
    /// </summary>
    GameObject[] ListPrefab;

    void Start ()
    {

    }

    void Update ()
    {

    }

    // Definisco che cosa succede con il GUI
    void OnGUI ()
    {
        // Creo un Box che conterrà i pulsanti
        GUI.Box (new Rect (10, 10, 100, 340), "Modelli");

        // Istanzio il prefab denominato Modello1 dall'array messo nell'inspector
        if (GUI.Button (new Rect (20, 40, 80, 20), "Modello 1")) {

            // Ricavo tutti i gameobject che hanno come tag Finish
            ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

            // Li distruggo
            for (int i = 0; i < ListPrefab.Length; i++) {

                // Distruggo il prefab istanziato in scena
                Destroy (ListPrefab [i]);
            }

            // Istanzio un altro prefab
            GameObject nuovo = Instantiate (ListaPrefInst [0], new Vector3 (0, 0, 0), Quaternion.identity);

            // gameObject ritorna la console del gameobject a cui è agganciato lo script
            nuovo.gameObject.tag = "Finish";

            // Aggancio uno script
            nuovo.AddComponent<Rotate> ();

        }

        // Istanzio il prefab denominato Modello2 dall'array messo nell'inspector
        if (GUI.Button (new Rect (20, 70, 80, 20), "Modello 2")) {

            // Ricavo tutti i gameobject che hanno come tag Finish
            ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

            // Li distruggo
            for (int i = 0; i < ListPrefab.Length; i++) {

                // Distruggo il prefab istanziato in scena
                Destroy (ListPrefab [i]);
            }

            // Istanzio un altro prefab
            GameObject nuovo = Instantiate (ListaPrefInst [1], new Vector3 (0, 0, 0), Quaternion.identity);

            // gameObject ritorna la console del gameobject a cui è agganciato lo script
            nuovo.gameObject.tag = "Finish";

            // Aggancio uno script
            nuovo.AddComponent<Rotate> ();

        }

        // Istanzio il prefab denominato Modello3 dall'array messo nell'inspector
        if (GUI.Button (new Rect (20, 100, 80, 20), "Modello 3")) {

            // Ricavo tutti i gameobject che hanno come tag Finish
            ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

            // Li distruggo
            for (int i = 0; i < ListPrefab.Length; i++) {

                // Distruggo il prefab istanziato in scena
                Destroy (ListPrefab [i]);
            }

            // Istanzio un altro prefab
            GameObject nuovo = Instantiate (ListaPrefInst [2], new Vector3 (0, 0, 0), Quaternion.identity);

            // gameObject ritorna la console del gameobject a cui è agganciato lo script
            nuovo.gameObject.tag = "Finish";

            // Aggancio uno script
            nuovo.AddComponent<Rotate> ();

        }

        // Istanzio il prefab denominato Modello4 dall'array messo nell'inspector
        if (GUI.Button (new Rect (20, 130, 80, 20), "Modello 4")) {

            // Ricavo tutti i gameobject che hanno come tag Finish
            ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

            // Li distruggo
            for (int i = 0; i < ListPrefab.Length; i++) {

                // Distruggo il prefab istanziato in scena
                Destroy (ListPrefab [i]);
            }

            // Istanzio un altro prefab
            GameObject nuovo = Instantiate (ListaPrefInst [3], new Vector3 (0, 0, 0), Quaternion.identity);

            // gameObject ritorna la console del gameobject a cui è agganciato lo script
            nuovo.gameObject.tag = "Finish";

            // Aggancio uno script
            nuovo.AddComponent<Rotate> ();

        }

        // Istanzio il prefab denominato Modello5 dall'array messo nell'inspector
        if (GUI.Button (new Rect (20, 160, 80, 20), "Modello 5")) {

            // Ricavo tutti i gameobject che hanno come tag Finish
            ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

            // Li distruggo
            for (int i = 0; i < ListPrefab.Length; i++) {

                // Distruggo il prefab istanziato in scena
                Destroy (ListPrefab [i]);
            }

            // Istanzio un altro prefab
            GameObject nuovo = Instantiate (ListaPrefInst [4], new Vector3 (0, 0, 0), Quaternion.identity);

            // gameObject ritorna la console del gameobject a cui è agganciato lo script
            nuovo.gameObject.tag = "Finish";

            // Aggancio uno script
            nuovo.AddComponent<Rotate> ();

        }

        // Istanzio il prefab denominato Modello6 dall'array messo nell'inspector
        if (GUI.Button (new Rect (20, 190, 80, 20), "Modello 6")) {

            // Ricavo tutti i gameobject che hanno come tag Finish
            ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

            // Li distruggo
            for (int i = 0; i < ListPrefab.Length; i++) {

                // Distruggo il prefab istanziato in scena
                Destroy (ListPrefab [i]);
            }

            // Istanzio un altro prefab
            GameObject nuovo = Instantiate (ListaPrefInst [5], new Vector3 (0, 0, 0), Quaternion.identity);

            // gameObject ritorna la console del gameobject a cui è agganciato lo script
            nuovo.gameObject.tag = "Finish";

            // Aggancio uno script
            nuovo.AddComponent<Rotate> ();

        }

        // Istanzio il prefab denominato Modello7 dall'array messo nell'inspector
        if (GUI.Button (new Rect (20, 220, 80, 20), "Modello 7")) {

            // Ricavo tutti i gameobject che hanno come tag Finish
            ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

            // Li distruggo
            for (int i = 0; i < ListPrefab.Length; i++) {

                // Distruggo il prefab istanziato in scena
                Destroy (ListPrefab [i]);
            }

            // Istanzio un altro prefab
            GameObject nuovo = Instantiate (ListaPrefInst [6], new Vector3 (0, 0, 0), Quaternion.identity);

            // gameObject ritorna la console del gameobject a cui è agganciato lo script
            nuovo.gameObject.tag = "Finish";

            // Aggancio uno script
            nuovo.AddComponent<Rotate> ();

        }

        // Istanzio il prefab denominato Modello8 dall'array messo nell'inspector
        if (GUI.Button (new Rect (20, 250, 80, 20), "Modello 8")) {

            // Ricavo tutti i gameobject che hanno come tag Finish
            ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

            // Li distruggo
            for (int i = 0; i < ListPrefab.Length; i++) {

                // Distruggo il prefab istanziato in scena
                Destroy (ListPrefab [i]);
            }

            // Istanzio un altro prefab
            GameObject nuovo = Instantiate (ListaPrefInst [7], new Vector3 (0, 0, 0), Quaternion.identity);

            // gameObject ritorna la console del gameobject a cui è agganciato lo script
            nuovo.gameObject.tag = "Finish";

            // Aggancio uno script
            nuovo.AddComponent<Rotate> ();

        }

        // Istanzio il prefab denominato Modello9 dall'array messo nell'inspector
        if (GUI.Button (new Rect (20, 280, 80, 20), "Modello 9")) {

            // Ricavo tutti i gameobject che hanno come tag Finish
            ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

            // Li distruggo
            for (int i = 0; i < ListPrefab.Length; i++) {

                // Distruggo il prefab istanziato in scena
                Destroy (ListPrefab [i]);
            }

            // Istanzio un altro prefab
            GameObject nuovo = Instantiate (ListaPrefInst [8], new Vector3 (0, 0, 0), Quaternion.identity);

            // gameObject ritorna la console del gameobject a cui è agganciato lo script
            nuovo.gameObject.tag = "Finish";

            // Aggancio uno script
            nuovo.AddComponent<Rotate> ();

        }

        // Istanzio il prefab denominato Modello10 dall'array messo nell'inspector
        if (GUI.Button (new Rect (20, 310, 80, 20), "Modello 10")) {

            // Ricavo tutti i gameobject che hanno come tag Finish
            ListPrefab = GameObject.FindGameObjectsWithTag ("Finish");

            // Li distruggo
            for (int i = 0; i < ListPrefab.Length; i++) {

                // Distruggo il prefab istanziato in scena
                Destroy (ListPrefab [i]);
            }

            // Istanzio un altro prefab
            GameObject nuovo = Instantiate (ListaPrefInst [9], new Vector3 (0, 0, 0), Quaternion.identity);

            // gameObject ritorna la console del gameobject a cui è agganciato lo script
            nuovo.gameObject.tag = "Finish";

            // Aggancio uno script
            nuovo.AddComponent<Rotate> ();

        }
    }
}
