/*
 * Tests gameplay MonoBehaviours by building small scenes of plain GameObjects in code, running
 * frames with Step and checking positions, active flags and renderer state. Object pools are
 * modelled as parent transforms whose inactive children count as free, so a test marks a child
 * active to show it is in use. Colours are read back through MaterialPropertyBlock.
 */
using System;
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;
using Xunit;

public class GameplayTests : SceneTest
{
    /// <summary>
    /// Creates a named child under parent, active by default. Pass false to make a free pool entry.
    /// </summary>
    static GameObject Child(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Reads _Color from the renderer's property block. In the stub, a colour that was never set
    /// comes back as all zeros.
    /// </summary>
    static Color ColourOf(MeshRenderer mr)
    {
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        mr.GetPropertyBlock(block);
        return block.GetColor("_Color");
    }

    [Fact]
    public void MeteorFallsThenHidesAndTakesACrystalAndAnExplosion()
    {
        Transform crystals = new GameObject("Crystals").transform;
        // C0 is active, so C1 is the first free crystal and C2 must stay unused.
        Child("C0", crystals);
        GameObject crystal = Child("C1", crystals, false), spare = Child("C2", crystals, false);
        crystal.transform.position = new Vector3(0, 7, 0);
        GameObject boom = Child("E0", new GameObject("Explosions").transform, false);
        GameObject holder = new GameObject("Holder");
        GameObject go = Child("Meteor", holder.transform);
        go.transform.position = new Vector3(3, 2, 1);
        go.AddComponent<TrailRenderer>();
        MeteorController meteor = go.AddComponent<MeteorController>();
        meteor.freeCrystals = crystals;
        meteor.freeExplose = boom.transform.parent;
        meteor.Speed = 60;
        // At Speed 60, one frame lowers the meteor from y 2 to 1.
        Step();
        Assert.Equal(1f, go.transform.position.y, 3);
        // Once the meteor's holder is switched off, the free crystal is turned on at the meteor's
        // x and z, keeping its own y of 7. The explosion sits where the meteor ended.
        StepUntil(() => !holder.activeSelf);
        Assert.True(crystal.activeSelf && !spare.activeSelf && boom.activeSelf);
        Assert.Equal(new Vector3(3, 7, 1), crystal.transform.position);
        Assert.Equal(go.transform.position, boom.transform.position);
    }

    [Fact]
    public void LaserTurnsOffOncePlayerIsMoreThan100UnitsPast()
    {
        Transform player = new GameObject("Player").AddComponent<PlayerController>().transform;
        GameObject laser = new GameObject("Laser");
        laser.transform.position = new Vector3(5, 0, 0);
        laser.AddComponent<LaserController>();
        // The laser is at x 5. A player at 105 is exactly 100 past it and keeps it on, while 105.5
        // is beyond the limit and turns it off.
        player.position = new Vector3(105, 0, 0);
        Step();
        Assert.True(laser.activeSelf);
        player.position = new Vector3(105.5f, 0, 0);
        Step();
        Assert.False(laser.activeSelf);
    }

    [Fact]
    public void SpawnLongPointTakesAFreeLineUntilNoneIsLeft()
    {
        Transform root = new GameObject("LongPoints").AddComponent<LongPointManager>().transform;
        Child("L0", root).AddComponent<LineRenderer>();
        // L0 is active, so L1 is the only free line.
        GameObject free = Child("L1", root, false);
        free.AddComponent<LineRenderer>();
        Step();
        Vector3[] points = { new Vector3(1, 2, 3), new Vector3(4, 5, 6) };
        LineRenderer line = LongPointManager.Instance.SpawnLongPoint(2, points);
        Assert.Same(free.GetComponent<LineRenderer>(), line);
        Assert.True(free.activeSelf);
        Assert.Equal(2, line.positionCount);
        Assert.Equal(points[1], line.GetPosition(1));
        // With both lines in use, a second spawn returns null.
        Assert.Null(LongPointManager.Instance.SpawnLongPoint(1, points));
    }

    /// <summary>
    /// Builds a GPUInstancingTest that places the given number of prefab copies within radius 2. It
    /// runs on the next Step.
    /// </summary>
    static GPUInstancingTest Spawner(GameObject prefab, int instances)
    {
        GPUInstancingTest s = new GameObject("Spawner").AddComponent<GPUInstancingTest>();
        s.prefab = prefab.transform;
        s.instances = instances;
        s.radius = 2f;
        return s;
    }

    [Fact]
    public void GPUInstancingCopiesPrefabInASphereWithRandomColours()
    {
        GameObject cube = new GameObject("Cube");
        cube.AddComponent<MeshRenderer>();
        GameObject group = new GameObject("Group");
        Child("Part", group.transform).AddComponent<MeshRenderer>();
        GPUInstancingTest cubes = Spawner(cube, 10), groups = Spawner(group, 1);
        Step();
        Assert.Equal(10, cubes.transform.childCount);
        HashSet<float> reds = new HashSet<float>();
        foreach (Transform t in cubes.transform)
        {
            // The small tolerance allows for float error at the radius-2 limit. Ten distinct red
            // values show that each copy got its own colour.
            Assert.True(t.position.magnitude <= 2.0001f);
            reds.Add(ColourOf(t.GetComponent<MeshRenderer>()).r);
        }
        // For a prefab with a nested renderer, the colour reaches the child's child with alpha 1.
        Assert.Equal(1f, ColourOf(groups.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>()).a);
        Assert.Equal(10, reds.Count);
    }

    [Fact]
    public void GlobalDataKeepsOneObjectPerName()
    {
        // A unique name keeps objects from other tests from matching. The second object with the
        // same name is destroyed, which Unity's null equality detects, while the name with a
        // suffix is kept.
        string name = "Global-" + Guid.NewGuid().ToString("N");
        GameObject first = new GameObject(name), second = new GameObject(name), other = new GameObject(name + "b");
        first.AddComponent<GlobalData>();
        second.AddComponent<GlobalData>();
        other.AddComponent<GlobalData>();
        Assert.True(first && second == null && other);
    }

    [Fact]
    public void GlobalKeyReadsKeysFromTheGameKeyPrefab()
    {
        GameKey prefab = new GameObject("GameKey").AddComponent<GameKey>();
        prefab.key = "k";
        prefab.midiKey = "m";
        // GlobalKey reads its keys from the prefab registered under GameKey.
        EngineHost.RegisterAsset("GameKey", prefab.gameObject);
        Assert.Equal("m", SingletonMono<GlobalKey>.Instance.GetMidiKey());
        Assert.Equal("k", SingletonMono<GlobalKey>.Instance.GetGlobalKey());
    }
}
