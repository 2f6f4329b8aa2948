/*
 * A persistent object that fades the screen between scenes. Awake keeps the first instance alive
 * across loads. A later copy, arriving with a newly loaded scene, asks that instance to fade in
 * and then destroys itself. GoToLevel saves, shows the loading text, fades to opaque and then
 * loads the scene. LevelFadeIn fades from opaque to clear.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelTransition : MonoBehaviour 
{
	public GUITexture fadeTex;
	public float fadeTime = 1f;
    public Transform loadingTex;
    [System.NonSerialized] public static LevelTransition current;
    [System.NonSerialized] public bool loading;

    public virtual void Awake()
    {
        //there can only be 1 level transition
        if (current != null && current != this)
        {
            // The surviving instance does not run Start again, so the copy from the new scene is
            // what triggers the fade-in.
            current.LevelInit();
            Destroy(gameObject);
        }

        else
        {
            DontDestroyOnLoad(this.gameObject);
            current = this;
        }
    
    }

	public virtual void Start () 
	{
        LevelInit();
        loading = false;
	}

    public virtual void LevelInit()
    {
        StartCoroutine(LevelFadeIn());
    }

    //same as go to level but now the screen starts covered and fades in
    public virtual IEnumerator LevelFadeIn()
    {
        // (0.5, 0.5) is the centre of the screen in viewport coordinates, where the GUITexture is
        // placed.
        GUITexture screenObj = (GUITexture) Instantiate(fadeTex, new Vector3(0.5f, 0.5f, 0), Quaternion.identity);
        yield return StartCoroutine(ScreenFade.use.Alpha(screenObj, 1.0f, 0f, fadeTime));
        Destroy(screenObj.gameObject);
    }
    
	public virtual IEnumerator GoToLevel(string levelName)
	{
        SaveSystem.current.SaveGameInfo();

        GUITexture screenObj = (GUITexture) Instantiate(fadeTex, new Vector3(0.5f, 0.5f, 0), Quaternion.identity);
        DisplayLoadingText();
		// Yielding on the nested coroutine holds the scene load until the fade to opaque has
		// finished.
		yield return StartCoroutine(ScreenFade.use.Alpha(screenObj, 0, 1, fadeTime));
		Application.LoadLevel(levelName);
	}

    public virtual void DisplayLoadingText()
    {
        Instantiate(loadingTex);
        print("loading");
    }
}
