/*
 * Every frame, casts a 1-unit ray rightward from each Amm-tagged object against layer; when the
 * first hit isn't the bullet itself, it plays the bullet's effect and destroys it.
 */
using UnityEngine;

public class Control_Amm : MonoBehaviour
{
    public LayerMask layer;
    private RaycastHit2D[] rayHitBuffer = new RaycastHit2D[2];

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        GameObject[] objAmm = GameObject.FindGameObjectsWithTag("Amm");

        foreach (var item in objAmm)
        {
            if (Physics2D.RaycastNonAlloc(item.transform.position, Vector2.right, rayHitBuffer, 1f, layer) > 0 &&
            rayHitBuffer[0].transform != item.transform)
            {
                item.GetComponent<ScrAmm>().Effect();
                Destroy(item);
            }
        }

    }
}
