using UnityEngine;

public class Column : MonoBehaviour {

    /// <summary>
    /// Empty body: a bird entering a column changes nothing.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        //If the colliding gameobject is a Bird then:
        if(other.GetComponent<bird>() != null && this.tag == "Untagged")
        {
        }
    }
}
