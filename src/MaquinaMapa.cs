/*
 * Map terminal. Every fixed update it checks whether the player overlaps it and shows the input
 * prompt while they do. A Jab press opens the map tutorial with the you-are-here marker, takes
 * control from the player and kills every enemy. The procesando coroutine then waits for the
 * tutorial panel to close before handing control back. While _processingAction is set, the overlap
 * check and prompt updates are skipped.
 */
using UnityEngine;
using System.Collections;

public class MaquinaMapa : MonoBehaviour
{
    public TutorialType MostrarMapa;

    private bool randallInside;
    private bool _processingAction;

    public GameObject InputSprite;

    public float YouAreHere_xPos;
    public float YouAreHere_yPos;

    void FixedUpdate()
    {
        if (!_processingAction)
        {

            // With no player controller, randallInside keeps its previous value.
            if (EncounterController.Instance.ThePlayerController != null)
            {
                if (EncounterController.Instance.ObjectsColliding(gameObject, EncounterController.Instance.ThePlayerController.gameObject))
                {
                    randallInside = true;
                }
                else
                {
                    randallInside = false;
                }
            }
            if (randallInside == true)
            {
                InputSprite.SetActive(true);
                if (RandallInputManager.Instance.CharacterActions.Jab.WasPressed)
                {
                    if (!_processingAction)
                    {
                        _processingAction = true;
                        processAction(EncounterController.Instance.ThePlayerController);
                    }
                }
            }
            else
            {
                InputSprite.SetActive(false);
            }
        }
    }

    public void processAction(randallCharacterController randallCC)
    {
        if (RandallGame.Instance == null)
        {
            // para que el jugador se mueva
            _processingAction = false;
            return;
        }

        // Only works while the player is on the ground; otherwise the press is dropped and can be
        // retried.
        if (!randallCC.isGrounded)
        {
            _processingAction = false;
            return;
        }

        if (randallCC != null)
        {
            if (!randallCC.ThisIsAnEnemy)
            {
                randallCC.PLAYERCONTROLLED = false;
                randallCC.IObj.GetInputFromDevice = false;
                randallCC.IObj.ResetController();

                // Both controlled and ordinary enemies are killed through their
                // EnemyStateControllerBase before the map is shown.
                for (int i = 0; i < EncounterController.Instance.ControlledEnemyCollection.Count; i++)
                {
                    EncounterController.Instance.ControlledEnemyCollection[i].GetComponent<EnemyStateControllerBase>().Die();
                }

                for (int i = 0; i < EncounterController.Instance.enemyCollection.Count; i++)
                {
                    EncounterController.Instance.enemyCollection[i].GetComponent<EnemyStateControllerBase>().Die();
                }
                // The x and y set in the inspector position the you-are-here image.
                TutorialFrame.Instance.ShowTutorial(MostrarMapa, true, YouAreHere_xPos, YouAreHere_yPos);
                StartCoroutine("procesando");
            }
            else
                _processingAction = false;
        }
    }

    IEnumerator procesando()
    {
        // mientras no desaparezca el panel....
        while (true)
        {
            // TutorialFrame clears IsShowingTutorial in HideTutorial, which its accept key calls.
            if (!TutorialFrame.Instance.IsShowingTutorial)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        // se hace esto para que randall/enemigos vuelvan a hacer animaciones y demas...
        randallCharacterController randallCC = EncounterController.Instance.ThePlayerController;
        // The controller is reset before input is reconnected, so no stale button state carries
        // over.
        randallCC.IObj.ResetController();
        randallCC.IObj.GetInputFromDevice = true;
        randallCC.PLAYERCONTROLLED = true;
        // para que el jugador se mueva
        _processingAction = false;
    }
}
