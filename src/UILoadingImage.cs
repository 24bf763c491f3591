/*
 * Persistent single-instance loading screen with a background image and a progress bar.
 * ShowLoadingImage loads the sprite listed for the requested type from Resources. It uses
 * defaultLoadingImage when no entry matches or the load returns nothing, then resets progress to
 * zero and activates the object. HideLoadingImage unloads the last loaded sprite and deactivates
 * the object. Later copies destroy themselves in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILoadingImage : MonoBehaviour
{
    public enum UILoadingBackgroundImage
    {
        MainMenu,
        TutorialToCiudad,
        CiudadToAcademia,
        AcademiaToPrision,
        BosqueToFabrica,
        CiudadToCatacumbas,
        CiudadToRecicladora,
        PrisionToFabrica,
        RecicladoraToLaboratorio,
    }

    [System.Serializable]
    public class UILoadingImageData
    {
        public UILoadingBackgroundImage imageType;
        public string resourcePath;
    }
    /// <summary>
    /// Scanned in order and the first matching entry wins; later duplicates of a type are ignored.
    /// </summary>
    public List<UILoadingImageData> loadingImageList = new List<UILoadingImageData>();

    public UnityEngine.UI.Image loadingImage;
    public Sprite defaultLoadingImage;

    public UnityEngine.UI.Image loadingBar;
    
    private float progress;
    /// <summary>
    /// Holds only the latest sprite loaded; a failed load or the default image leaves it unchanged.
    /// </summary>
    private Object loadedResource;
    
    private static UILoadingImage smInstance = null;
    public static UILoadingImage Instance
    {
        get { return smInstance; }
    }

    protected void Awake()
    {
        if (smInstance != null)
        {
            DestroyObject(gameObject);
            return;
        }
        
        smInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowLoadingImage(UILoadingBackgroundImage backgroundImage)
    {
        UpdateImage(backgroundImage);
        UpdateProgress(0.0f);
        GameObjectUtils.SafeSetActive(gameObject, true);
    }

    public void HideLoadingImage()
    {
        if(loadedResource)
        {
            Resources.UnloadAsset(loadedResource);
        }
        GameObjectUtils.SafeSetActive(gameObject, false);
    }

    private void UpdateImage(UILoadingBackgroundImage backgroundImage)
    {
        if (loadingImage)
        {
            Sprite sprite = null;
            bool imageFound = false;
            string resourcePath = null;

            for (int i = 0; i < loadingImageList.Count && !imageFound; ++i)
            {
                UILoadingImageData img = loadingImageList[i];
                if (img.imageType == backgroundImage)
                {
                    imageFound = true;
                    resourcePath = img.resourcePath;
                }
            }

            if (imageFound)
            {
                sprite = Resources.Load<Sprite>(resourcePath);
                if (sprite)
                {
                    loadedResource = sprite;
                }
            }

            if (sprite)
            {
                loadingImage.sprite = sprite;
            }
            else
            {
                loadingImage.sprite = defaultLoadingImage;
            }
        }
    }

    public void UpdateProgress(float newVal)
    {
        progress = newVal;
        if(loadingBar)
        {
            RectTransform barRect = loadingBar.rectTransform;

            // The offset is half the bar's width times progress. Example: width 400 at progress
            // 0.5 gives x scale 0.5 and a shift of 100. With a centred pivot this keeps the left
            // edge at the anchor point for any progress.
            float width = barRect.sizeDelta.x * 0.5f;
            float offset = width * progress;
            
            barRect.localScale = new Vector3(progress, 1, 1);
            barRect.anchoredPosition = new Vector3(offset, 0, 0);
        }
    }
}
