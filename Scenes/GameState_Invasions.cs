/*
 * Builds the Invaders round in canvas units. The ship, the enemy holder and the Content reference
 * sit under one Content object, while the four walls hang straight from the canvas. Bullets and
 * the ten enemies are prefabs made with Engine.Prefab. Every enemy gets the single enemy-bullet
 * prefab, and the ship gets the player one. The ending panel is built after the countdown, and the
 * manager is wired only once everything exists.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Level 4, Invaders: the Content reference, ten enemy prefabs, the ship, both bullets and the
/// walls, in canvas units.
/// </summary>
public static class GameState_Invasions
{
    public static void Create()
    {
        var round = new Round();
        GameManager_Invasions manager = round.Manager<GameManager_Invasions>("Invaders_BGM");
        GameObject content = Obj("Content", round.canvas);
        // Registers Content under the round's LocalReference by the name "Content", so scripts
        // holding that reference can reach it.
        Add<Reference_Transform>(content, "localReference", round.reference, "referenceName", "Content");
        Transform enemies = Obj("Enemies", content.transform).transform;

        GameObject playerBullet = Bullet("PlayerBullet");
        Add<Invaders_Bullet_Player>(playerBullet, "reference", round.reference, "speed", 300f);
        GameObject enemyBullet = Bullet("EnemyBullet");
        // The two bullet speeds have opposite signs, so the two kinds travel in opposite
        // directions, the enemy's at half the speed.
        Add<Invaders_Bullet_Enemy>(enemyBullet, "reference", round.reference, "speed", -150f);

        var prefabs = new Invaders_Enemy[10];
        for (int i = 0; i < prefabs.Length; i++)
        {
            GameObject enemy = Engine.Prefab(Obj("Enemy" + i));
            // Each enemy is tagged Enemy and has a 24 by 24 trigger collider. Hits therefore come
            // through trigger events, not through physical contact.
            enemy.tag = "Enemy";
            Add<Image>(enemy, "sprite", Blank("Enemy" + i));
            Add<BoxCollider>(enemy, "isTrigger", true, "size", new Vector3(24, 24, 1));
            Animator anim = Add<Animator>(enemy);
            Add<AudioSource>(enemy);
            Add<SoundUnit>(enemy, "clips", new[] { Clip("Enemy_Shoot", 0.3f), Clip("Enemy_Death", 0.5f) });
            prefabs[i] = Add<Invaders_Enemy>(enemy, "reference", round.reference, "bulletPrefab", enemyBullet, "anim", anim);
        }

        GameObject player = Obj("Player", content.transform, 0, -190);
        player.tag = "Player";
        Add<BoxCollider>(player, "size", new Vector3(24, 16, 1));
        Image body = Picture("Body", player.transform);
        Add<AudioSource>(player);
        Add<SoundUnit>(player, "clips", new[] { Clip("Player_Shoot", 0.3f), Clip("Player_Death", 1f) });
        // idleSprite is the body's own blank picture. Switching back from deathSprite therefore
        // restores exactly what the ship started with.
        Invaders_Player ship = Add<Invaders_Player>(player, "reference", round.reference, "bulletPrefab", playerBullet,
            "deathSprite", Blank("Player_Death"), "idleSprite", body.sprite, "imageBody", body);

        // Top and bottom sit at y ±235 and are 10 thick, so their inner faces are at ±230. The
        // sides at x ±420 leave ±415 free, and the 900-wide top and bottom run past them to ±450.
        Wall("Wall_Top", 0, 235, 900, 10, round.canvas);
        Wall("Wall_Bottom", 0, -235, 900, 10, round.canvas);
        Wall("Wall_Left", -420, 0, 10, 480, round.canvas);
        Wall("Wall_Right", 420, 0, 10, 480, round.canvas);

        round.CountDown();
        // Level 4 is the last round, so its next scene is the menu.
        EndingPanelController ending = round.End(4, "MenuState");

        Engine.Set(manager, "prefab_Enemies", prefabs);
        Engine.Set(manager, "enemiesTrans", (RectTransform)enemies);
        Engine.Set(manager, "endingPanel", ending);
        Engine.Set(manager, "player", ship);
    }

    static GameObject Bullet(string name)
    {
        GameObject bullet = Engine.Prefab(Obj(name));
        Add<Image>(bullet, "sprite", Blank(name));
        // A 4 by 10 trigger box, tall and narrow like the bullet's path.
        Add<BoxCollider>(bullet, "isTrigger", true, "size", new Vector3(4, 10, 1));
        return bullet;
    }

    static void Wall(string name, float x, float y, float width, float height, Transform canvas)
    {
        GameObject wall = Obj(name, canvas, x, y);
        // Walls share the Ground&Wall tag with the floor and walls of the Pac round, and their
        // colliders are solid, not triggers.
        wall.tag = "Ground&Wall";
        Add<BoxCollider>(wall, "size", new Vector3(width, height, 1));
    }
}
