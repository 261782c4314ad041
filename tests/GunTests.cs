/*
 * Tests each gun's firing, ammo text, reload timing, switching order, the ammo shared by Deagle,
 * Uzi2 and Shotgun2, and bullet damage and lifetime. The constructor aims the mouse at world point
 * (0, 4), (540-300)/60 = 4 above the player, by AimAt's mapping. The text reads loaded/reserve, or
 * a message when the magazine is empty. Going by the comment on the Uzi's rate, 50 frames make 1
 * s, so a frame is 0.02 s.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GunTests : LevelTest
{
    public GunTests()
    {
        // Straight up nothing stands within a bullet's reach.
        Play("mouse=400,540");
    }

    [Fact]
    public void GunsFireAsTheirAssetsSay()
    {
        Assert.Contains("[sound] pistol_shot", Heard(() => Play("Fire")));
        Assert.Equal(1, Count("Bullet(Clone)"));
        Assert.Equal("6/14", Ammo.text);
        // Twenty more frames of Fire add no bullet: the pistol does not fire while held, and its
        // first bullet is still flying.
        Play("Fire frames=20");
        Assert.Equal(1, Count("Bullet(Clone)"));

        // Held, the automatic Uzi fires every 0.1 s, at worst a frame late: 9 or 10 shots in 1 s.
        SwitchGuns(1);
        Play("Fire frames=50");
        // The loaded count before the slash, taken from 30, gives the shots fired.
        Assert.InRange(30 - int.Parse(Ammo.text.Split('/')[0]), 9, 10);

        // A second switch reaches the shotgun, whose single Fire adds five bullets and spends one
        // round.
        SwitchGuns(1);
        int before = Count("Bullet(Clone)");
        Play("Fire");
        Assert.Equal(before + 5, Count("Bullet(Clone)"));
        Assert.Equal("5/12", Ammo.text);
    }

    [Fact]
    public void EmptyMagazineAsksForAReloadOrSaysNoAmmoLeft()
    {
        AmmoDataGuns data = Find<GunScript>("Pistol").data;
        // With one round loaded, the shot empties the magazine and the text turns red.
        data.Ammo = 1;
        Play("Fire");
        Assert.Equal("Press [R] to reload.", Ammo.text);
        Assert.Equal(Color.red, Ammo.color);

        // With no reserve either, the next Fire shows No ammo left and adds no bullet.
        data.AmmoSupplies = 0;
        Play("");
        Play("Fire");
        Assert.Equal("No ammo left.", Ammo.text);
        Assert.Equal(1, Count("Bullet(Clone)"));
    }

    [Fact]
    public void ReloadDrawsFromTheReserveAfterTheGunsOwnReloadTime()
    {
        SwitchGuns(2);
        Play("Fire");
        Play("Reload");
        // Counting the Reload frame, the shotgun is still reloading after 84 frames and done by
        // 86.
        Play("frames=83");
        Assert.Equal("Reloading...", Ammo.text);
        Play("frames=2");
        Assert.Equal("6/11", Ammo.text);

        // A full magazine ignores Reload.
        Play("Reload");
        Assert.Equal("6/11", Ammo.text);

        // A reserve too small to fill the magazine goes in whole.
        AmmoDataGuns data = Find<GunScript>("Shotgun").data;
        // With 2 loaded and 3 in reserve, all 3 go in, giving 5/0.
        data.Ammo = 2;
        data.AmmoSupplies = 3;
        Play("");
        Play("Reload frames=90");
        Assert.Equal("5/0", Ammo.text);

        // A reload cut short by putting the gun away leaves it ready to fire again.
        data.AmmoSupplies = 3;
        Play("");
        Play("Reload");
        // Six switches go round all six guns back to the shotgun, and its shot takes 5 to 4 with
        // the reserve of 3 untouched.
        SwitchGuns(6);
        Play("Fire");
        Assert.Equal("4/3", Ammo.text);
    }

    [Fact]
    public void SwitchGunCyclesThroughTheGunsAndWraps()
    {
        Transform holder = GameObject.Find("Gun").transform;
        // Starting from the pistol, each switch leaves only the next gun active and named by
        // AimControl; the sixth wraps to index 0.
        foreach (string gun in new[] { "Uzi", "Shotgun", "Deagle", "Uzi2", "Shotgun2", "Pistol" })
        {
            SwitchGuns(1);
            Assert.Equal(new[] { gun }, holder.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
            Assert.Equal(gun, holder.GetComponent<AimControl>().ActiveGun);
        }
        Assert.Equal(0, holder.GetComponent<WeaponSwitching>().data.GunIndex);
    }

    [Fact]
    public void SharedAmmoDataGunsSpendARoundAShotAndRefillOnReload()
    {
        // Three switches reach the Deagle; each pass fires one shot, reloads, then switches on to
        // Uzi2 and Shotgun2.
        SwitchGuns(3);
        AmmoData ammo = Find<Pistol>("Deagle").data;
        foreach (var (loaded, max, reloadFrames, pellets) in new (Func<int>, int, int, int)[]
        {
            (() => ammo.DeagleAmmo, 7, 30, 1),
            (() => ammo.UziAmmo, 30, 35, 1),
            (() => ammo.SGAmmo, 6, 85, 5),
        })
        {
            int before = Count("Bullet(Clone)");
            Play("Fire");
            Assert.Equal(before + pellets, Count("Bullet(Clone)"));
            // One shot from full, as 6/7 for the Deagle.
            Assert.Equal($"{max - 1}/{max}", Ammo.text);
            Play("Reload");
            // The Reload frame plus reloadFrames-1 frames leave the magazine one short; one more
            // frame fills it.
            Play($"frames={reloadFrames - 1}");
            Assert.Equal(max - 1, loaded());
            Play("");
            Assert.Equal(max, loaded());
            SwitchGuns(1);
        }
    }

    [Fact]
    public void BulletTakesItsDamageLessArmourAndGoesOrExpires()
    {
        SmallSlime slime = Find<SmallSlime>("Slime");
        // At armour 25, one bullet aimed at world point (5, 0) leaves the slime at 22.5 and is
        // gone by the hit.
        slime.ArmorModifier = 25;
        Play("mouse=700,300");
        Play("Fire");
        Play("frames=60");
        Assert.Equal(22.5f, slime.CurrentHealth);
        Assert.Equal(0, Count("Bullet(Clone)"));

        Play("mouse=400,540");
        Play("Fire");
        // A bullet at nothing lives 75 frames counting the Fire frame, 1.5 s, and is gone 2 frames
        // later.
        Play("frames=74");
        Assert.Equal(1, Count("Bullet(Clone)"));
        Play("frames=2");
        Assert.Equal(0, Count("Bullet(Clone)"));

        // The player dashing after its own bullet passes through it.
        Play("Vertical=1 Dash=1");
        Play("Vertical=1 Fire frames=10");
        Assert.Equal(1, Count("Bullet(Clone)"));
    }
}
