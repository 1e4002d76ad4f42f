/*
 * Tests calls that place a door handle, frame a group of objects for a camera and cast sight rays
 * between two transforms. Each test builds a small scene of new GameObjects, then checks
 * positions, rotations and ray hits against expected values through LoadTests.Near.
 */
using RALMEREL;
using UnityEngine;
using Xunit;
using ZALBEREX;

public class OfferedCallsTests
{
    [Fact]
    public void SetHandlePlacesTheHandleByTheDoorsAxisAndOpenway()
    {
        PartAdjustment adjust = new PartAdjustment();
        GameObject door = new GameObject("SingleDoor");
        // The door's own axis lives in a Children_Data component, apart from the Children passed
        // to SetHandle, and the second call changes it.
        door.AddComponent<Children_Data>().setData(new Children { axis = "z" });
        Transform handle = new GameObject("Handle").transform;

        adjust.SetHandle(handle, door.transform, new Children { axis = "z", openway = "right", width = 100, height = 40, depth = 10 });
        Assert.Same(door.transform, handle.parent);
        LoadTests.Near(new Vector3(-30, 40, 40), handle.localPosition);
        // The handle is expected at a quarter of unit scale and facing along +Z.
        LoadTests.Near(new Vector3(0.25f, 0.25f, 0.25f), handle.localScale);
        LoadTests.Near(new Vector3(0, 0, 1), handle.localRotation * Vector3.forward);

        // The stored axis becomes uppercase "X" while the call passes "x" and "Left", so the
        // second check covers mixed-case values on the other axis, with the handle facing -X.
        door.GetComponent<Children_Data>().axis = "X";
        adjust.SetHandle(handle, door.transform, new Children { axis = "x", openway = "Left", width = 100, height = 40, depth = 10 });
        LoadTests.Near(new Vector3(-400, 40, 3), handle.localPosition);
        LoadTests.Near(new Vector3(-1, 0, 0), handle.localRotation * Vector3.forward);
    }

    [Fact]
    public void FramingAveragesTheChildrenAndAddsTheCameraDistance()
    {
        RalmeRelModel model = new RalmeRelModel();
        Transform root = new GameObject("root").transform;
        foreach (float x in new[] { 2f, 4f })
        {
            GameObject child = new GameObject("child");
            child.transform.position = new Vector3(x, 0, 0);
            child.transform.parent = root;
        }

        LoadTests.Near(new Vector3(2, 0, 0), model.AbsoluteCentroid(root));
        // Centroid is expected to be AbsoluteCentroid moved 10 along z, and CameraAngle to look
        // back along -z.
        LoadTests.Near(new Vector3(2, 0, 10), model.Centroid(root));
        LoadTests.Near(new Vector3(0, 0, -1), model.CameraAngle() * Vector3.forward);

        // The drawing's framing blends a grandchild in world space, then goes halfway from the
        // camera at (0, 2, 10): (2 + 6/2 + 4) / 3 = 3 and 6/2 / 3 = 1.
        GameObject camera = Player.Scene();
        GameObject grandchild = new GameObject("grandchild");
        grandchild.transform.position = new Vector3(6, 0, 6);
        // Parenting under the first child puts the grandchild two levels below root.
        grandchild.transform.parent = root.GetChild(0);
        LoadTests.Near(new Vector3(-1.5f, 0, 4.5f), CAD_Geometry.Centroid(root));
        Object.Destroy(camera);
    }

    [Fact]
    public void SightQueriesFindTheFirstColliderOnTheWay()
    {
        Transform point = new GameObject("point").transform;
        point.position = new Vector3(100, 0, 0);
        // A 180° turn about y points the ray source's forward along -z, straight at the target 10
        // units away.
        point.rotation = Quaternion.Euler(0, 180, 0);
        point.gameObject.AddComponent<CAD_Profile>();
        Transform target = new GameObject("target").transform;
        target.position = new Vector3(100, 0, -10);

        // With no collider in the scene, every query reports nothing: null transforms, false and
        // the "Nothing" label.
        Assert.Null(CAD_Geometry.See(point, target));
        Assert.False(CAD_Geometry.CanSee(point, target));
        Assert.Equal("Nothing", CAD_Geometry.WatchingAt(point, target));
        Assert.Null(CAD_Geometry.DrawRay(point, target));
        Assert.Null(CAD_Geometry.DrawRayCast(point, target));
        Assert.Null(CAD_Geometry.HitPoint(point, target).transform);

        GameObject wall = new GameObject("wall");
        wall.transform.position = new Vector3(100, 0, -5);
        // A default BoxCollider is a 1-unit cube, so centred at z = -5 its near face is at z =
        // -4.5, giving the expected hit point and a distance of 4.5 from the point at z = 0.
        wall.AddComponent<BoxCollider>();
        Assert.Same(wall.transform, CAD_Geometry.See(point, target));
        Assert.False(CAD_Geometry.CanSee(point, target));
        Assert.Same(wall.transform, point.GetComponent<CAD_Profile>().lookingAt);
        // CanSee succeeds for the wall, the first collider on the ray, and fails for the target
        // behind it.
        Assert.True(CAD_Geometry.CanSee(point, wall.transform));
        Assert.Equal("wall", CAD_Geometry.WatchingAt(point, target));
        Assert.Same(wall.transform, CAD_Geometry.DrawRay(point, target));
        Assert.Same(wall.transform, CAD_Geometry.DrawRayCast(point, target));
        RaycastHit hit = CAD_Geometry.HitPoint(point, target);
        LoadTests.Near(new Vector3(100, 0, -4.5f), hit.point);
        Assert.Equal(4.5f, hit.distance, 4);
        Object.Destroy(wall);
    }
}
