/*
 * Animates a map drawn line by line. Each cycle shows a random number of the Objetos one after
 * another, each placed one step lower, then waits, hides them all and pauses before the next
 * cycle. Time per line is counted in fixed updates, and the time between cycles in seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapaAnimado : MonoBehaviour
{

    public List<GameObject> Objetos;
    public int minObjetos;
    private int maxObjetos;
    public float SecondsDelayObjetos;
    
    public int blinkTime;

    public int framesToShowNextLine = 22;
    public int framesToBlink = 12;

    public float azulVertical = -0.3f;

	// Use this for initialization
	void Start ()
    {
        maxObjetos = Objetos.Count;

        StartCoroutine("cicloObjetos");
    }

    IEnumerator cicloObjetos()
    {
        while (true)
        {
            int _currentLetrasCount = 0;
            // The integer Random.Range excludes maxObjetos, so the count runs from minObjetos to
            // Objetos.Count minus one.
            int _currentTotLetras = UnityEngine.Random.Range(minObjetos, maxObjetos);
            int _framesToShow = 0;
            int _framesToBlink = 0;

            float yPos = 0;
            int indexes = 0;

            // The first element shown is the one whose index equals the chosen count, wrapping to
            // 0 past the end. With 5 objects and a count of 3, indices 3, 4 and 0 are shown at y
            // 0, -0.3 and -0.6.
            for (int _currentElement = _currentTotLetras; ; )
            {
                if (_currentElement >= maxObjetos)
                {
                    _currentElement = 0;
                }

                GameObject obj = Objetos[_currentElement];
                Vector3 pos = obj.transform.localPosition;
                pos.y = yPos;
                obj.transform.localPosition = pos;

                obj.SetActive(true);

                // se le muestra cada fixedUpdate
                while (true)
                {
                    // Each line stays alone for framesToShowNextLine fixed updates, 22 by default,
                    // before the next one appears.
                    if (_framesToShow >= framesToShowNextLine)
                    {
                        _framesToShow = 0;
                        _currentElement += 1;
                        yPos += azulVertical;
                        indexes++;
                        break;
                    }
                    yield return new WaitForFixedUpdate();
                    ++_framesToShow;
                }

                // despues de ver las letras por X cantidad de tiempo procedemos a limpiar
                if (indexes >= _currentTotLetras)
                {
                    break;
                }
            }
            
            yield return new WaitForSeconds(1.8f);
            for (int i = 0; i < Objetos.Count; ++i)
            {
                Objetos[i].SetActive(false);
            }
            yield return new WaitForSeconds(SecondsDelayObjetos);

        }
    }

}
