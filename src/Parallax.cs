/*
 * Scrolls the material's texture horizontally at a constant rate; with start 0 and speed 0.5, the
 * x offset reaches 2 after 4 seconds of game time.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    public float start;
    public float speed = 0.5f;
    Vector2 offset = new Vector2(0f, 0f);

    void Update()
    {
        offset.x = start+ Time.time * speed;
        GetComponent<Renderer>().material.mainTextureOffset = offset;
    }
}
