/*
 * Each frame, shows every object in btns when at least one non-null object in menu is active, and
 * hides them all otherwise.
 */
using UnityEngine;
public class ShowHide : MonoBehaviour {
  public GameObject[] menu,btns;
 
    bool b;
    int i;
    private void Update()
    {
        // The flag is reset each frame, so the buttons hide as soon as no menu is active.
        b = false;
        foreach (GameObject g in menu)
        {
          
            if (g != null)
            {
                if (g.activeSelf)
                {
                    b = true;
                }
            }
           

        }
        foreach (var item in btns)
        {
            item.SetActive(b);
        }
    }
   
}
