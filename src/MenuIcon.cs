using UnityEngine;

public class MenuIcon : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        float aspectW = (float)Screen.width / Screen.height;
        var pos = this.transform.localPosition;
        pos.x = aspectW * 125f;
        this.transform.localPosition = pos;
    }
}
