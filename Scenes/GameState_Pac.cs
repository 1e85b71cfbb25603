/*
 * Builds the Pac round in world units rather than canvas units. A floor boxed in by four walls
 * holds the player, five dots on the line towards the goal, and two ghosts that chase the player
 * with NavMeshAgents. Every thing is a tagged BoxCollider made by Thing. The manager gets three
 * parallel arrays: the dots, the targets (player then ghosts) and one anchor per target. A camera
 * renders the board to a 256 by 144 texture.
 */
using System.Linq;
using UnityEngine;
using static Build;

/// <summary>
/// Level 3, Pac: a walled floor, the player, a row of dots towards the goal, two ghosts, their
/// anchors, and a camera that renders to a texture.
/// </summary>
public static class GameState_Pac
{
    public static void Create()
    {
        var round = new Round();
        GameManager_Pacman manager = round.Manager<GameManager_Pacman>("Pac_BGM");

        // The floor is 1 thick and centred at y -0.5, so its top is at y 0. The walls, centred at
        // 0.5 and 1 high, span y 0 to 1, and objects placed at y 0.5 sit on the floor.
        Solid("Ground", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
        Solid("Wall_North", new Vector3(0, 0.5f, 10), new Vector3(20, 1, 1));
        Solid("Wall_South", new Vector3(0, 0.5f, -10), new Vector3(20, 1, 1));
        Solid("Wall_East", new Vector3(10, 0.5f, 0), new Vector3(1, 1, 20));
        Solid("Wall_West", new Vector3(-10, 0.5f, 0), new Vector3(1, 1, 20));

        // The only solid, non-trigger mover. Together with the Rigidbody below, it lets the walls
        // physically stop the player.
        GameObject player = Thing("Player", new Vector3(-6, 0.5f, 0), "Player", new Vector3(0.8f, 0.8f, 0.8f), false);
        Add<Rigidbody>(player);
        Add<AudioSource>(player);
        Add<SoundUnit>(player, "clips", new[] { Clip("Pac_Pickup", 0.3f), Clip("Pac_Goal", 1f), Clip("Pac_Hit", 1f) });
        Pacman_Controller controller = Add<Pacman_Controller>(player);

        GameObject dots = Obj("Dots");
        // x = -4 + 2i gives dots at -4, -2, 0, 2 and 4. They lie between the player at -6 and the
        // goal at 7 on the z 0 line, and each is a small PlayerItem trigger.
        GameObject[] dotObjects = Enumerable.Range(0, 5).Select(i => Thing("Dot", new Vector3(-4 + 2 * i, 0.5f, 0), "PlayerItem", new Vector3(0.5f, 0.5f, 0.5f), true, dots.transform)).ToArray();
        foreach (GameObject dot in dotObjects) Add<Pacman_Dot>(dot);
        Add<GameObjectStorage>(dots, "storedGameObjects", dotObjects);
        Thing("Goal", new Vector3(7, 0.5f, 0), "PlayerGoal", Vector3.one, true);

        GameObject[] ghosts = { Ghost(round, player, new Vector3(-6, 0.5f, 9)), Ghost(round, player, new Vector3(6, 0.5f, 9)) };
        // The order is the player, then the two ghosts. anchors[i] belongs to targets[i], and the
        // manager receives both arrays in that order.
        Transform[] targets = new[] { player }.Concat(ghosts).Select(o => o.transform).ToArray();
        Transform[] anchors = targets.Select((o, i) => Obj("Anchor" + i).transform).ToArray();
        // Anchors copy their target's position once, when the scene is built, so they record where
        // each one started.
        for (int i = 0; i < anchors.Length; i++) anchors[i].position = targets[i].position;

        GameObject camera = Obj("Camera");
        camera.transform.position = new Vector3(0, 15, -10);
        // A 256 by 144 target with a 24-bit depth buffer; the camera sits 15 up and 10 back, over
        // the board.
        Add<Camera>(camera, "targetTexture", new RenderTexture(256, 144, 24));
        Add<RenderTextureFix>(camera);

        round.CountDown();
        EndingPanelController ending = round.End(3, "GameState_Invasions");

        Engine.Set(controller, "endingPanelController", ending);
        // Both the player's controller and each ghost's controller are handed the same ending
        // panel.
        foreach (GameObject ghost in ghosts) Engine.Set(ghost.GetComponent<Pac_Ghost_Controller>(), "endingPanelController", ending);
        Engine.Set(manager, "dots", dotObjects.Select(d => d.GetComponent<Pacman_Dot>()).ToArray());
        Engine.Set(manager, "targetObjects", targets);
        Engine.Set(manager, "targetAnchors", anchors);
    }

    static void Solid(string name, Vector3 position, Vector3 size) => Thing(name, position, "Ground&Wall", size, false);

    static GameObject Thing(string name, Vector3 position, string tag, Vector3 size, bool isTrigger, Transform parent = null)
    {
        GameObject go = Obj(name, parent);
        go.tag = tag;
        // Set as a world position after parenting, which replaces the local zero Obj gave. A dot
        // under Dots therefore still lands at the coordinates given.
        go.transform.position = position;
        Add<BoxCollider>(go, "size", size, "isTrigger", isTrigger);
        return go;
    }

    static GameObject Ghost(Round round, GameObject player, Vector3 position)
    {
        GameObject ghost = Thing("Ghost", position, "Enemy", new Vector3(0.8f, 0.8f, 0.8f), true);
        // A NavMeshAgent speed of 1 unit per second.
        Add<UnityEngine.AI.NavMeshAgent>(ghost, "speed", 1f);
        GameObject model = Obj("GhostModel", ghost.transform);
        // Only the child model is scaled up, so the 0.8 trigger box on the ghost itself keeps its
        // size.
        model.transform.localScale = new Vector3(4.5f, 4.5f, 4.5f);
        Add<Pac_Ghost_Controller>(ghost, "reference", round.reference, "target", player.transform, "ghostModel", model.transform);
        return ghost;
    }
}
