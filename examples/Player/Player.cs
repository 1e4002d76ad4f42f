using RALMEREL;
using UnityEngine;
using ZALBEREX;

/// <summary>
/// The scene's part: builds what the scene holds, sends it Start, and ends when the player quits.
/// </summary>
public static class Player
{
    static int Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scene().SendMessage("Start");
        return quit ? 0 : 1;
    }

    /// <summary>
    /// The main camera, its sight target HENRY, and the program's components on the camera.
    /// </summary>
    public static GameObject Scene()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 2, 10);
        camera.transform.rotation = new RalmeRelModel().CameraAngle();
        GameObject henry = new GameObject("HENRY");
        henry.transform.parent = camera.transform;
        henry.transform.position = camera.transform.position;
        henry.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
        camera.AddComponent<RalmeRelClass>();
        camera.AddComponent<CommandLine>();
        camera.AddComponent<CAD_Class>();
        return camera;
    }
}
