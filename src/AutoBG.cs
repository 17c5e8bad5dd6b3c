/*
 * Scales height by screen aspect; a 16:9 screen gives 1.
 */
using UnityEngine;

public class AutoBG : MonoBehaviour
{

    void Start()
    {
        transform.localScale = new Vector3(1f,0.5625f/((float)Screen.width/Screen.height),1);
		}

    void Update()
    {

    }
}
