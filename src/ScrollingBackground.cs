using UnityEngine;

public class ScrollingBackGround : MonoBehaviour
{
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Moves by speed units per second along x. A negative speed scrolls left.
        transform.Translate(new Vector2(speed, 0) * Time.deltaTime);
    }
}
