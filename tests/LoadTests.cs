using System.Globalization;
using System.IO;
using System.Linq;
using RALMEREL;
using UnityEngine;
using Xunit;
using ZALBEREX;

// The scene and the stand-in's physics are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoadTests
{
    internal static bool Close(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return d.x * d.x + d.y * d.y + d.z * d.z < 1e-8;
    }

    internal static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Close(expected, actual), $"expected ({expected.x}, {expected.y}, {expected.z}), got ({actual.x}, {actual.y}, {actual.z})");
    }

    [Fact]
    public void LoadBuildsEachPartByItsTypeAndDrawsIt()
    {
        GameObject camera = Player.Scene();
        PlayerPrefs.SetFloat("pixels", 0.2f);
        CAD_Geometry.FilePath = Path.GetTempFileName();
        RalmeRelClass of = camera.GetComponent<RalmeRelClass>();

        // Anchors read the same where the decimal separator is a comma.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        new RalmeRelModel().Load(File.ReadAllText("data/design.json"), camera.GetComponent<CommandLine>());
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Assert.Equal(2, of.json数据.models.Length);
        Assert.Null(of.json数据.models[1].children[6].openway);
        Assert.Equal("柜柜", of.GG_Model.name);
        // The part without anchor is left out, the Drawer's planks lifted into the cabinet, and the
        // doors without 门 children (one has none, one a nameless child) built alone.
        Assert.Equal(new[] { "LeftSide", "RightSide", "Shelf", "DrawerFront", "DrawerBottom", "门板", "Handle",
                             "LeftSide", "RightSide", "Shelf", "Crown", "Rack", "Tray", "SingleDoor", "SingleDoor" },
                     of.Meshes.Select(mesh => mesh.name));
        Assert.Equal(new[] { "SingleDoor", "SingleDoor", "SingleDoor" }, of.柜柜门.Select(door => door.name));
        Transform[] parts = of.Meshes.Select(mesh => mesh.transform).ToArray();
        Near(new Vector3(-1.164f, 0, 0), parts[1].localPosition);
        Assert.Equal("Wardrobe", parts[4].parent.name);
        Near(new Vector3(-0.036f, 0.14f, -0.036f), parts[4].localPosition);
        Assert.Equal(24, parts[4].GetComponent<MeshFilter>().mesh.vertices.Length);

        // The curved plank follows its outline and arc (lowest point at 0.3, 0), then LastCurve places it.
        Vector3[] crown = parts[10].GetComponent<MeshFilter>().mesh.vertices;
        Assert.Contains(crown, v => Close(v, new Vector3(-0.6f, 0, 0)));
        Assert.Equal(0, crown.Min(v => v.y), 4);
        Assert.Equal(0.7f, crown.Max(v => v.y), 4);
        Near(new Vector3(-1.2f, 2.3f, 0), parts[10].localPosition);
        Near(new Vector3(0, -1, 0), parts[10].localRotation * new Vector3(0, 1, 0));
        // The WineRack's curved child is a box; the tilted plank turns on its edge.
        Assert.Equal(24, parts[11].GetComponent<MeshFilter>().mesh.vertices.Length);
        Near(new Vector3(-0.036f, 0.418f, -0.1f), parts[12].localPosition);
        Near(Quaternion.Euler(0, 0, 10) * new Vector3(1, 0, 0), parts[12].localRotation * new Vector3(1, 0, 0));

        Object.Destroy(camera);
    }
}
