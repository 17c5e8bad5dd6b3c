using UnityEngine;

public class StandardPoint : MonoBehaviour {

    public int id = 0;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    private void OnMouseEnter()
    {
        PlanetManager.buildingScr.NextStandardPoint(id);
    }

    private void OnMouseDown()
    {
        PlanetManager.buildingScr.PointEnter(id);
    }

    private void OnMouseUp()
    {
        PlanetManager.buildingScr.StandardPointCancel();
    }
}
