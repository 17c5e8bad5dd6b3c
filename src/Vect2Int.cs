/*
 * A pixel coordinate that WeaponCloud reuses in place.
 */
public class Vect2Int
{
    public int x;
    public int y;

    public Vect2Int(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
