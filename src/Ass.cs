/*
 * Holds a value on an object pinned to the building planet's surface, and merges touching objects:
 * the smaller value is absorbed, and a level-0 object whose total passes its threshold is replaced
 * by the next-level prefab carrying the sum.
 */
using UnityEngine;

public class Ass : MonoBehaviour {
    int assValue;
    public int level;


    public void AddAssValue(int value)
    {
        assValue += value;

        // Only level 0 can upgrade, at a threshold of 100. Example: 60 plus 50 gives 110, so a
        // level-1 copy is spawned and handed all 110.
        if (level<1&& assValue > 100 * level+ 100)
        {
            GameObject A = Instantiate(AirCraftManager.GetAss(level+1));
            A.transform.parent = transform.parent;
            Ass ass = A.GetComponent<Ass>();
            ass.level = level+1;
            ass.AddAssValue(assValue);
            Destroy(gameObject);
        }
    }

    public int GetAss()
    {
        return assValue;
    }

    void Start () {		
	}
	void Update () {
        PosAndRotaAdjust();
    }
    void PosAndRotaAdjust()
    {
        transform.localPosition = ((Vector2)transform.localPosition).normalized 
            * PlanetManager.buildingScr.R;

        // The point 2*position-parent is the parent mirrored through this object, so it faces
        // outward.
        TransformExtend.LookAt2D(transform, 2.0f*transform.position-transform.parent.position);
        transform.Rotate(Vector3.forward, -90.0f);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.name == "aritificialSatellite")//卫星不会相撞
        {
            return;
        }
        
        Ass A = collision.gameObject.GetComponent<Ass>();

        if (A.GetAss() < assValue)
        {
            return;
        }
        if (A.GetAss() == assValue)
        {
            // On equal values, the object with the lower sibling index survives and absorbs the
            // other.
            if (transform.GetSiblingIndex()<collision.transform.GetSiblingIndex())
            {
                return;
            }
        }

        A.AddAssValue(assValue);
        Destroy(gameObject);
    }
}
