/*
 * Plays a sprite-sheet animation by stepping the main texture's offset across a grid of tiles at a
 * fixed rate. Start sizes one tile from the grid, can give the renderer its own material copy, and
 * launches a coroutine that advances index once per tick. Loop wraps the index or sets complete,
 * and on completion Kill destroys the material and the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimatedTexture : MonoBehaviour 
{
    public Vector2 tilemap = new Vector2(1, 1);
    public bool newMaterialInstance = true;
    public bool loop = true;
    public float animFPS = 60;

    [System.NonSerialized] public bool complete = false;
    [System.NonSerialized] public int index = 0;
    [System.NonSerialized] public Vector2 tileSize;
    public int startingFrame = 0;
	// Use this for initialization
	public virtual void Start () 
    {
        index = startingFrame;
        // tilemap.x is the column count and tilemap.y the row count, so a 4 by 2 sheet gives tiles
        // 0.25 wide and 0.5 tall.
        tileSize = new Vector2(1.0f / tilemap.x, 1.0f / tilemap.y);
        renderer.material.SetTextureScale("_MainTex", tileSize);
        ChangeMaterial(renderer.material, newMaterialInstance);
        StartCoroutine(AnimateTiles());
	}
	
	// Update is called once per frame
	public virtual void Update () 
    {	
	}

    public virtual IEnumerator AnimateTiles() 
    {
        while(true) 
        {
            index++;
            Loop();

            if (complete)
            {
                Kill();
            }

            // Frames run left to right, then top to bottom: on a 4 by 2 sheet index 5 gives column
            // 1, row 1.
            int uIndex = (int)(index % tilemap.x);
            int vIndex = (int)(index / tilemap.x);

            // V is measured from the bottom, so row 0 sits at 1 - tileSize.y; for index 5 on a 4
            // by 2 sheet the offset is (0.25, 0).
            Vector2 offset = new Vector2(uIndex * tileSize.x, 1.0f - tileSize.y - vIndex * tileSize.y);

            renderer.material.SetTextureOffset("_MainTex", offset);
            // At the default 60 FPS each frame holds for about 0.0167 seconds.
            yield return new WaitForSeconds(1 / animFPS);
        }
    }

    public virtual void Loop()
    {
        // With 8 tiles and looping on, index 8 wraps back to 0.
        if(index >= tilemap.y * tilemap.x)
            if(loop)
                index = (int)(index % (tilemap.y * tilemap.x));
            else
                complete = true;
    }

    public virtual void ChangeMaterial(Material newMaterial, bool newInstance)
    {
        if (newInstance)
        {
            if (renderer.sharedMaterial != null)
                Destroy(renderer.sharedMaterial);
            renderer.sharedMaterial = new Material(newMaterial);
        }
        else
            renderer.sharedMaterial = newMaterial;
        // The scale is set again because the renderer may now hold a different material.
        renderer.sharedMaterial.SetTextureScale("_MainTex", tileSize);
    }

    public virtual void Kill()
    {
        if (renderer.sharedMaterial != null)
            Destroy(renderer.sharedMaterial);
        Destroy(transform.gameObject);
    }
}
