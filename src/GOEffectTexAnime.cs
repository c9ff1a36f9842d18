/*
 * Cycles the renderer's main texture through tex, advancing one entry every frameTime seconds and
 * wrapping back to the first.
 */
using UnityEngine;

public class GOEffectTexAnime : MonoBehaviour
{
    public Texture[] tex;
    public float frameTime = 0.15F;

    private Material mat;

    private float time = 0;
    private int animeC = 0;

    void Start()
    {
        // Using .material gives this renderer its own material instance, so other objects sharing
        // the material keep their texture.
        mat = gameObject.GetComponent<Renderer>().material;
        mat.mainTexture = tex[0];
        // Entry 0 is shown at start, so the next index is 1, or 0 when tex holds a single texture.
        animeC = 1 % tex.GetLength(0);
    }

    void Update()
    {
        time += Time.deltaTime;

        if (time >= frameTime)
        {
            time = 0;
            mat.mainTexture = tex[animeC];
            animeC++;
            if (animeC >= tex.GetLength(0))
            {
                animeC = 0;
            }
        }
    }
}
