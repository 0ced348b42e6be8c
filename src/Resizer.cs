/*
 * Remembers each button's starting position in Awake and moves its x by the ratio of the screen
 * aspect to the w:h reference. For example, a 16:9 screen with a 4:3 reference multiplies x by
 * 1.333.
 */
using UnityEngine;

public class Resizer : MonoBehaviour
{
    public GameObject[] btn;
    public float w = 4, h = 3;
    float k = 1;
    Vector3[] vbtn;
    float cw, ch, ck;
    public void ResizeGUI()
    {
        k = w / h;
        cw = Screen.width;
        ch = Screen.height;
        ck = cw / ch;
        for (int i = 0; i < btn.Length; i++)
        {
            btn[i].transform.position = new Vector3(vbtn[i].x * ck / k, vbtn[i].y, vbtn[i].z);
        }
    }
    public void Awake()
    {
        // The positions must be saved before ResizeGUI runs, since each resize starts from them
        // and not from the current position.
        vbtn = new Vector3[btn.Length];
        for (int i = 0; i < btn.Length; i++)
        {
            vbtn[i] = btn[i].transform.position;
        }
       
            ResizeGUI();
    }
    public void Update()
    {
        // Pressing U runs the resize again from the saved positions.
        if (Input.GetKeyDown(KeyCode.U))
        {
            ResizeGUI();
        }
    }
}
