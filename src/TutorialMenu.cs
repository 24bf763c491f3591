/*
 * Tutorial canvas of one TutorialType that swaps its background sprite to match the player's
 * current input device. While enabled, setCorrectGraphic polls the last input type and calls
 * ReplaceSprite only when the source changes; disabling stops the polling.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TutorialMenu : UICanvas {

    private const string xbox = "XBox 360 Controller";
    private const string ps4 = "PlayStation 4 Controller";
    private const string pc = "Keyboard";

    public Image youAreHereImage;
    public Image backgroundImage;
    public Sprite pcImg;
    public Sprite ps4Img;
    public Sprite xbox360Img;
    [SerializeField]
    private TutorialType _TutorialType;
    string currentSource;

    public bool canReplaceBGImageForInput = true;

    public TutorialType Type {
        get { return _TutorialType; }
    }

    void Awake() {
        // Puts the canvas on a fixed sorting layer with a high order so it draws over the level.
        GetComponent<Canvas>().sortingLayerName ="FG-Lv-11";
        GetComponent<Canvas>().sortingOrder = 100;
    }

    void OnEnable() {
        // Clearing the source forces the first poll after enabling to set a sprite.
        currentSource = string.Empty;
            // The background is always the first child's Image, replacing any inspector value.
            backgroundImage = gameObject.transform.GetChild(0).GetComponent<Image>();
            if (canReplaceBGImageForInput) {
                StartCoroutine("setCorrectGraphic");
            }
    }

    void OnDisable() {
        StopAllCoroutines();
    }

    public void SetYouAreHereImage(float xPos = 0, float yPos = 0) {
        if (youAreHereImage != null) {

            Vector3 newPos = new Vector3(xPos, yPos, 0);

            // Sets the world position of the rect, at z 0, rather than an anchored position.
            youAreHereImage.rectTransform.position = newPos;
        }
    }

    private IEnumerator setCorrectGraphic() {
        while (true) {
            if (RandallInputManager.Instance.CharacterActions.LastInputType == InControl.BindingSourceType.DeviceBindingSource) {
                // Device input is identified by the active device's name, which ReplaceSprite
                // matches against the constants above.
                if (currentSource != RandallInputManager.Instance.ActiveDevice.Name) {
                    currentSource = RandallInputManager.Instance.ActiveDevice.Name;
                    ReplaceSprite(currentSource);
                }
            }
            else if ( RandallInputManager.Instance.CharacterActions.LastInputType == InControl.BindingSourceType.KeyBindingSource) {
                if (currentSource != pc) {
                    currentSource = pc;
                    ReplaceSprite(currentSource);
                }
            }

            // WaitForSeconds uses scaled time and would not finish while paused, so at timeScale 0
            // the poll runs every frame instead.
            if (Time.timeScale == 0) {
                yield return new WaitForEndOfFrame();
            }
            else {
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    private void ReplaceSprite(string strDevice) {
        switch (strDevice) {
            case pc:
                backgroundImage.sprite = pcImg;
                break;
            case ps4:
                backgroundImage.sprite = ps4Img;
                break;
            case "None":
                break;
            // The Xbox name and any unknown name fall back to the Xbox image, logging the name;
            // "None" leaves the sprite as it is.
            case xbox:
            default:
                Debug.LogError(strDevice);
                backgroundImage.sprite = xbox360Img;
                break;
        }
    }

}
