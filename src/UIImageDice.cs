using UnityEngine;
using UnityEngine.UI;

public class UIImageDice : MonoBehaviour
{
    public int point;
    public Sprite[] faces;

    // Update is called once per frame
    void Update()
    {
        // Faces 1 to 6; a die read on no face (0) leaves the image as it is.
        if (point > 0 && point <= faces.Length)
        {
            GetComponent<Image>().sprite = faces[point - 1];
        }
    }
}
