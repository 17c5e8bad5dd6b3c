/*
 * Tests of the planet's defences. Weapon starts a scene at the level that places a defence, quiets
 * auto-fire and finds the defence by its clone name. Hit drops a still craft on a point and
 * reports, after two steps, whether it was destroyed. Tanks turn and shoot, the cloud lets crafts
 * through only where its mask has been cleared, and the speed cloud halves a craft's speed once.
 */
using UnityEngine;
using Xunit;

public class DefenceTests
{
    static GameObject Weapon(int level, string name)
    {
        Scene.Start(level);
        Scene.Quiet();
        return Scene.Planet.transform.Find(name + "(Clone)").gameObject;
    }

    /// <summary>A craft put there: true when it is destroyed.</summary>
    static bool Hit(Vector2 at)
    {
        // The craft has speed 0, so within the two steps only something at that point can remove
        // it.
        GameObject craft = Scene.Craft(at);
        Player.Step();
        Player.Step();
        return craft == null;
    }

    /// <summary>
    /// Each defence must destroy as many crafts as its hit points, and 1.1 s later it is gone only
    /// where breaks is true. LightShield2 lets the first craft survive, so the test waits five
    /// seconds before counting.
    /// </summary>
    [Theory]
    [InlineData(1, "Tank", 30, true)]
    [InlineData(2, "LaserTank", 40, true)]
    [InlineData(3, "LightShield", 100, true)]
    [InlineData(4, "LineStone", 80, true)]
    [InlineData(5, "Moon", 120, false)]
    [InlineData(7, "LightShield2", 120, false)]
    public void DefencesDestroyCraftsAndBreakOnlyAfterTheirHitPoints(int level, string name, int hitPoints, bool breaks)
    {
        GameObject weapon = Weapon(level, name);
        Collider2D body = weapon.GetComponent<Collider2D>();
        if (name == "LightShield2")
        {
            Assert.False(Hit(body.bounds.center));
            Player.Run(5);
        }
        for (int i = 0; i < hitPoints; i++) Assert.True(Hit(body.bounds.center));
        Player.Run(1.1f);
        Assert.Equal(breaks, weapon == null);
    }

    [Theory]
    [InlineData(1, "Tank")]
    [InlineData(2, "LaserTank")]
    public void TanksTurnToACraftInRangeAndShootIt(int level, string name)
    {
        GameObject tank = Weapon(level, name);
        Transform comp = tank.transform.Find("comp");
        // The craft sits one unit right of the turret. After 0.6 s the turret's right axis must
        // point at it, unless it has already been shot.
        GameObject craft = Scene.Craft(comp.position + Vector3.right);
        Player.Run(0.6f);
        if (craft != null)
            Assert.True(Vector2.Distance(comp.rotation * Vector3.right, (craft.transform.position - comp.position).normalized) < 0.05f);
        Player.Run(1.5f);
        Assert.True(craft == null);
        Assert.True(tank != null);
    }

    [Fact]
    public void CloudStopsCraftsWhereItIsOpaqueAndTheyPunchAWayThrough()
    {
        GameObject cloud = Weapon(6, "WeaponCloud");
        Texture2D mask = cloud.GetComponent<SpriteRenderer>().material.GetTexture("_Mask");
        Transform planet = Scene.Planet.transform;
        GameObject plain = new GameObject("plain");
        plain.AddComponent<CircleCollider2D>().isTrigger = true;
        plain.AddComponent<Rigidbody2D>();
        plain.transform.position = cloud.transform.position;
        // A trigger body with no AirCraft sitting in the cloud must not throw.
        Assert.DoesNotContain("Exception", Scene.Log(Player.Step));
        Object.Destroy(plain);
        for (int sent = 1; sent <= 40; sent++)
        {
            // Crafts start 3.5 units out along the planet's x axis at speed 2. The test steps
            // until each comes within 1.5 of the centre or is destroyed.
            AirCraft craft = Scene.Craft(planet.TransformPoint(new Vector3(3.5f, 0))).GetComponent<AirCraft>();
            craft.SetSpeed(2);
            while (craft != null && Vector2.Distance(craft.transform.position, planet.position) > 1.5f) Player.Step();
            if (craft != null)
            {
                // Reaching the planet on the first or second try fails the test: the early crafts
                // must be stopped while they clear the way.
                Assert.True(sent > 2);
                return;
            }
            // Cloud-local position times 100 gives mask pixels from the centre; adding 256 indexes
            // the texture, so local (0, 0) is pixel (256, 256).
            Vector2 stop = cloud.transform.InverseTransformPoint(craft.transform.position) * 100;
            // DrawCenter clears a circle 320 px across; a craft put at the first opaque point that its
            // ColliderObj covers still moves one frame's path before it is destroyed.
            Assert.True(stop.magnitude > 320 / 2 - craft.speed * Time.deltaTime * 100);
            // Where the craft stopped, the mask must now be transparent.
            Assert.Equal(0, mask.GetPixel((int)stop.x + 256, (int)stop.y + 256).a);
        }
        Assert.Fail("no craft got through");
    }

    [Fact]
    public void SpeedCloudHalvesACraftsSpeedOnce()
    {
        Weapon(8, "SpeedDown");
        AirCraft craft = Scene.Craft(Scene.At(2, 0)).GetComponent<AirCraft>();
        // Speed 1 becomes 0.5 and stays there for half a second inside the cloud, and the craft
        // survives.
        craft.SetSpeed(1);
        Player.Run(0.5f);
        Assert.Equal(0.5f, craft.speed);
        Assert.True(craft != null);
    }
}
