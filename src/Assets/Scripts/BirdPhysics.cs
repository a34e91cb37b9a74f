/*
 * Moves the bird by its own velocity vector each frame and then keeps its RectTransform inside the
 * canvas; BirdBehavior writes velocity and applies forces through rb.
 */
using UnityEngine;

public class BirdPhysics : MonoBehaviour
{
    public Vector3 velocity;
    public RectTransform canvasRectTransform;
    private RectTransform objectRectTransform;

    public Rigidbody2D rb;
    public Animator anim;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        objectRectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        transform.position += velocity * Time.deltaTime;
        ClampPosition();
    }

    void ClampPosition()
    {
        Vector2 canvasSize = canvasRectTransform.sizeDelta;
        Vector2 objectSize = objectRectTransform.sizeDelta;
        Vector2 objectPosition = objectRectTransform.anchoredPosition;

        // The bounds treat anchoredPosition as the object's centre relative to the canvas centre;
        // for an 800x600 canvas and a 100x50 object, x stays within -350..350 and y within
        // -275..275.
        float minX = -canvasSize.x / 2 + objectSize.x / 2;
        float maxX = canvasSize.x / 2 - objectSize.x / 2;
        float minY = -canvasSize.y / 2 + objectSize.y / 2;
        float maxY = canvasSize.y / 2 - objectSize.y / 2;

        objectPosition.x = Mathf.Clamp(objectPosition.x, minX, maxX);
        objectPosition.y = Mathf.Clamp(objectPosition.y, minY, maxY);

        objectRectTransform.anchoredPosition = objectPosition;
    }
}
