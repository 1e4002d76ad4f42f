/*
 * Builds and inspects point GameObjects for a mesh profile in Unity. DrawVertice places one point
 * per distinct mesh vertex, and DrawAllPoints fills each recorded link between two points with
 * evenly spaced extra points, storing them as a Series on that link's MyPointsData. Every point
 * carries a CAD_Profile whose setProfile must run before CheckPoint, because it sets the target
 * that the line-of-sight test aims at. The Linecast and Raycast helpers report what a point hits
 * on the way, and SplitList turns runs of live objects into Start/End markers and world-space
 * Lines3D segments.
 */
using ClipperLib;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;



namespace ZALBEREX// Modify profile by changing models positions.
{

    /// <summary>
    /// All methods are static and read scene state through Transforms, Physics and Camera.main.
    /// </summary>
    public static class CAD_Geometry
    {
        public static string FilePath;
        public static string ErrFilePath;
        public static string DirPath;

        /*--------------------------- Profiling ----------------------------*/

        public static Vector3 Centroid(Transform root)
        {
            // Accumulates each direct child's world position, plus AbsoluteCentroid of that child
            // when it has children of its own; a root with no children returns the zero vector and
            // never touches the camera.
            Vector3 centroid = new Vector3(0, 0, 0);
            int counts = root.childCount;
            if (counts > 0)
            {
                foreach (Transform T in root)
                {
                    centroid += T.position;
                    if (T.childCount > 0)
                        centroid += new RALMEREL.RalmeRelModel().AbsoluteCentroid(T);
                }
                // Divides by the direct child count plus one, while deeper levels are added as
                // already-averaged world vectors (AbsoluteCentroid). Example: two leaf children at
                // (2,0,0) and (4,0,0) give (6,0,0)/3 = (2,0,0).
                centroid /= (counts + 1);
                // The result is half of camera minus average on x and z, with y forced to 0:
                // camera at (10,5,4) and average (2,0,0) give (5 - 1, 0, 0 + 2) = (4,0,2).
                Vector3 cameraPoint = Camera.main.transform.position;
                centroid = new Vector3(cameraPoint.x / 2 - centroid.x / 2, 0, -centroid.z / 2 + cameraPoint.z / 2);
            }
            return centroid;

        }
        /// <summary>
        /// Expects a MeshFilter on plank and returns the new point transforms in the order each
        /// vertex first appears in the shared mesh.
        /// </summary>
        public static List<Transform> DrawVertice(Transform plank)
        {
            MeshFilter meshFilter = plank.GetComponent<MeshFilter>();
            Mesh mesh = meshFilter.sharedMesh;
            List<Vector3> vertxList = new List<Vector3>();
            List<Transform> vertices = new List<Transform>();
            foreach (Vector3 V in mesh.vertices)
            {
                // Contains compares with Vector3.Equals, exact per component, so only exactly
                // equal vertices are merged, and the scan makes the loop quadratic in vertex
                // count.
                if (!vertxList.Contains(V))// Eliminate repetition in model
                {
                    GameObject iPoint = new GameObject("vertex");
                    // The parent is set before localPosition so V is read in the plank's local
                    // space, the same space as the mesh vertices.
                    iPoint.transform.parent = plank;
                    iPoint.transform.localPosition = V;
                    vertxList.Add(V);
                    vertices.Add(iPoint.transform);
                    // Marked as not extra, which separates mesh vertices from the filler points
                    // made by DrawAllPoints.
                    iPoint.AddComponent<CAD_Profile>().setProfile(V, false);
                }
            }
            return vertices;
        }
        /// <summary>
        /// Relies on myPointsDatas already holding links; vertices without a CAD_Profile are
        /// skipped, and all created transforms come back in one flat list across every vertex and
        /// link.
        /// </summary>
        public static List<Transform> DrawAllPoints(List<Transform> CurPoints)
        {
            List<Transform> allPoints = new List<Transform>();
            foreach (var vertex in CurPoints)
            {
                CAD_Profile scr_Profile = vertex.GetComponent<CAD_Profile>();
                if (scr_Profile)
                {
                    List<MyPointsData> pointsData = scr_Profile.myPointsDatas;
                    // The step is read once per vertex; it is both the spacing of new points and
                    // the amount start advances each pass.
                    float pixels = PlayerPrefs.GetFloat("pixels");
                    string tag = "extra";
                    foreach (MyPointsData mpd in pointsData)
                    {
                        Transform targetPoint = mpd.LookingPoint;

                        // getAxis returns "" when x and y of the difference are both zero, so that
                        // case takes the default z branch below.
                        string axis = getAxis(mpd.difference);
                        float start = 0, end = 0;
                        Vector3 point = Vector3.zero;

                        // Ordering the pair along the axis makes start the lower coordinate, so
                        // the loop always walks upwards.
                        Transform[] points = AlignPoints(vertex, targetPoint, axis);
                        Transform startPoint = points[0];
                        Transform endPoint = points[1];
                        switch (axis)
                        {
                            case "x":
                                point.x = pixels;
                                start = startPoint.transform.localPosition.x;
                                end = endPoint.transform.localPosition.x;
                                break;
                            case "y":
                                point.y = pixels;
                                start = startPoint.transform.localPosition.y;
                                end = endPoint.transform.localPosition.y;
                                break;
                            default:
                                point.z = pixels;
                                start = startPoint.transform.localPosition.z;
                                end = endPoint.transform.localPosition.z;
                                break;
                        }
                        // The first new point sits one step past the lower endpoint, not on it.
                        Vector3 localPosition = startPoint.transform.localPosition + point;

                        List<GameObject> Data = new List<GameObject>();
                        // With pixels 0.5 on x, start 1 and end 2.2 run the loop for start 1, 1.5
                        // and 2, creating points at local x 1.5, 2 and 2.5, so the last point can
                        // land past end.
                        while (start < end)
                        {
                            GameObject Vertex = new GameObject(tag);
                            // New points become siblings of the vertex, so the local position
                            // copied from startPoint is interpreted in the vertex's parent space.
                            Vertex.transform.parent = vertex.parent;
                            Vertex.transform.localPosition = localPosition;
                            Vertex.AddComponent<CAD_Profile>().setProfile(localPosition, true);
                            Data.Add(Vertex);
                            localPosition += point;
                            start += pixels;
                            allPoints.Add(Vertex.transform);
                        }
                        // A Series is appended even when the loop ran zero times, so each call
                        // adds one entry per link.
                        Series series = new Series();
                        series.Data = Data;
                        mpd.Series.Add(series);
                    }
                }

            }
            return allPoints;
        }

        /*------------------------- Positioning -----------------------------*/

        public static List<Lines3D> SplitList(List<GameObject> oldList, CAD_Class cc)
        {
            // Collects runs of consecutive live objects (Unity's bool test is false for null or
            // destroyed entries) as pairs of first and last object; Beggining holds the index
            // where the open run began, or -1 when none is open.
            List<List<GameObject>> SplitedLists = new List<List<GameObject>>();
            List<Lines3D> lines3Ds = new List<Lines3D>();
            // Starting at 0 rather than -1 treats index 0 as an open run even when that slot is
            // empty; the forward searches below then move it to the first live entry.
            int Beggining = 0;
            for (int i = 1; i < oldList.Count; i++)
            {
                if (oldList[i])
                {
                    // A live object at the last index closes the open run on itself.
                    if (i == oldList.Count - 1)
                    {
                        // When no run is open here, a lone live object at the end produces no
                        // pair.
                        if (Beggining >= 0 && Beggining != i)
                        {
                            if (oldList[Beggining] == null)
                            {
                                // Moves the run start forward to the first live entry, so a
                                // leading empty slot does not become the pair's first element.
                                for (int j = Beggining + 1; j < oldList.Count; j++)
                                {
                                    if (oldList[j] != null)
                                    {
                                        Beggining = j;
                                        break;
                                    }
                                }
                            }
                            if (oldList[Beggining] != null)
                            {
                                List<GameObject> SplitedList = new List<GameObject>();
                                SplitedList.Add(oldList[Beggining]);
                                SplitedList.Add(oldList[i]);
                                SplitedLists.Add(SplitedList);
                            }
                        }
                    }
                    else
                        if (Beggining < 0)
                        Beggining = i;
                }
                else
                  if (!oldList[i])
                {
                    // An empty slot at the last index closes the open run on the previous entry.
                    if (i == oldList.Count - 1)
                    {
                        if (Beggining >= 0 && Beggining != (i - 1))
                        {
                            if (oldList[Beggining] == null)
                            {
                                for (int j = Beggining + 1; j < oldList.Count; j++)
                                {
                                    if (oldList[j] != null)
                                    {
                                        Beggining = j;
                                        break;
                                    }
                                }
                            }
                            if (oldList[Beggining] != null)
                            {
                                List<GameObject> SplitedList = new List<GameObject>();
                                SplitedList.Add(oldList[Beggining]);
                                SplitedList.Add(oldList[i - 1]);
                                SplitedLists.Add(SplitedList);
                            }
                        }
                    }
                    else
                    if (oldList[i - 1] && Beggining < 0)
                        Beggining = (i - 1);

                    else
                        if (Beggining >= 0)
                    {

                        // An empty slot after an open run closes it at i - 1 and resets Beggining
                        // to -1 so the next live object opens a new run; [A,B,null,C,D] yields
                        // (A,B) here and (C,D) at the end.
                        if (oldList[Beggining] == null)
                        {
                            for (int j = Beggining + 1; j < oldList.Count; j++)
                            {
                                if (oldList[j] != null)
                                {
                                    Beggining = j;
                                    break;
                                }
                            }
                        }
                        if (oldList[Beggining] != null)
                        {
                            List<GameObject> SplitedList = new List<GameObject>();
                            SplitedList.Add(oldList[Beggining]);
                            SplitedList.Add(oldList[i - 1]);
                            Beggining = -1;
                            SplitedLists.Add(SplitedList);
                        }
                    }

                }
            }
            // Each surviving pair becomes a Lines3D, and unusable pairs are nulled out instead.
            int Limit = SplitedLists.Count;
            for (int i = 0; i < Limit; i++)
            {
                List<GameObject> MainList = SplitedLists[i];

                // [A,null,B] produces the pair (A,A) at i = 1 because Beggining is still 0, and it
                // is dropped here.
                if (MainList[0] == MainList[1])// To check for single line
                {
                    SplitedLists[i] = null;
                }
                else if (MainList[0] == null || MainList[1] == null)
                {
                    SplitedLists[i] = null;
                }
                else
                {
                    // The Start and End markers each get a Lines3DData pointing at the other
                    // marker.
                    GameObject gB = new GameObject("Start"); GameObject gE = new GameObject("End");

                    gB.AddComponent<Lines3DData>().setData(gE.transform); gE.AddComponent<Lines3DData>().setData(gB.transform);

                    // Same parent and same local position as the source objects put each marker at
                    // its source's world position.
                    gB.transform.parent = MainList[0].transform.parent; gE.transform.parent = MainList[1].transform.parent; // Updating the hierarchy

                    gB.transform.localPosition = MainList[0].transform.localPosition; gE.transform.localPosition = MainList[1].transform.localPosition;

                    Lines3D lines3D = new Lines3D();

                    // The segment stores world positions, read after the hierarchy has been
                    // updated.
                    lines3D.start = gB.transform.position; lines3D.end = gE.transform.position;

                    lines3Ds.Add(lines3D);


                }
            }
            SplitedLists.RemoveAll(item => item == null);

            // Only pairs that pass the checks yield a Lines3D, so the result can be shorter than
            // the number of runs found.
            return lines3Ds;
        }
        public static Vector2 V3ToV25(Vector3 point)// Convert the 3d point to a 2d point with 2.5D effect
        {
            // Camera controller calculations

            float CC_size = 100;
            // The screen size is fixed at 1180 by 840 rather than read from Screen, so the
            // centring below assumes that resolution.
            Vector2 ScreenSize = new Vector2(1180, 840);

            Vector2 newPoint = Camera.main.WorldToScreenPoint(point);
            // Dividing by CC_size and multiplying back cancels out, so the result is the screen
            // point minus half the screen size, with depth dropped: (590,420) maps to (0,0), and
            // (690,420) to (100,0).
            newPoint /= CC_size;
            newPoint = new Vector2((newPoint.x * CC_size) - ScreenSize.x / 2, (newPoint.y * CC_size) - ScreenSize.y / 2);
            return newPoint;
        }
        /// <summary>
        /// Returns the transform of the first collider on the segment from point to target, which
        /// is target only when nothing blocks it, or null when nothing is hit.
        /// </summary>
        public static Transform See(Transform point, Transform target)
        {
            Vector3 start = point.position;
            Vector3 finish = target.position;

            bool checkingPoint = Physics.Linecast(start, finish, out RaycastHit _Hit);
            if (checkingPoint)  // Draw Line
            {
                Debug.DrawLine(start, finish, Color.white);
                return _Hit.transform;
            }
            return null;
        }
        /// <summary>
        /// Succeeds on a name match, so any blocking object that shares the target's name also
        /// counts as seeing it.
        /// </summary>
        public static bool CanSee(Transform point, Transform target)
        {
            Vector3 start = point.position;
            Vector3 finish = target.position;

            bool checkingPoint = Physics.Linecast(start, finish, out RaycastHit _Hit);
            if (checkingPoint)  // Draw Line
            {
                Debug.DrawLine(start, finish, Color.white);
                // Expects point to carry a CAD_Profile; lookingAt is written only on a hit and
                // keeps its old value on a miss.
                point.GetComponent<CAD_Profile>().lookingAt = _Hit.transform; /// Give data
                return _Hit.transform.name == target.name;
            }
            return false;
        }
        /// <summary>
        /// Casts along point's forward direction up to distance, not towards target.
        /// </summary>
        public static RaycastHit HitPoint(Transform point, Transform target, float distance = 1000f)
        {
            RaycastHit _Hit;
            Ray ray = new Ray(point.position, point.TransformDirection(Vector3.forward));

            bool checkingPoint = Physics.Raycast(ray, out _Hit, distance);
            if (checkingPoint)  // Draw Line
            {
                Debug.DrawRay(ray.origin, ray.direction * distance, Color.red);
                return _Hit;
            }
            // On a miss this is the default RaycastHit, whose transform and collider are null, so
            // callers must check before use.
            return _Hit;
        }
        /// <summary>
        /// Reports the name of the first hit on the segment to target.
        /// </summary>
        public static string WatchingAt(Transform point, Transform target)
        {
            Vector3 start = point.position;
            Vector3 finish = target.position;

            bool checkingPoint = Physics.Linecast(start, finish, out RaycastHit _Hit);
            if (checkingPoint)
                return _Hit.transform.name;
            // A hit object that is itself named "Nothing" cannot be told apart from a miss.
            return "Nothing";
        }
        /// <summary>
        /// Does the same linecast and returns the same values as See.
        /// </summary>
        public static Transform DrawRay(Transform point, Transform target)
        {
            Vector3 start = point.position;
            Vector3 finish = target.position;

            bool checkingPoint = Physics.Linecast(start, finish, out RaycastHit _Hit);
            if (checkingPoint)  // Draw Line
            {
                Debug.DrawLine(start, finish, Color.white);
                return _Hit.transform;
            }
            return null;
        }
        /// <summary>
        /// Casts up to 1000 units along point.forward, and the debug line ends at the hit point
        /// rather than at full length.
        /// </summary>
        public static Transform DrawRayCast(Transform point, Transform target)
        {
            float distance = 1000;
            Ray ray = new Ray(point.position, point.forward);

            bool checkHit = Physics.Raycast(ray, out RaycastHit raycastHit, distance);
            if (checkHit)
            {
                Debug.DrawLine(ray.origin, raycastHit.point);
                return raycastHit.transform;
            }
            return null;
        }
        /// <summary>
        /// Orders the pair by local coordinate on the given axis, lower first; ties put end first,
        /// and any axis other than "x" or "y" compares z. The comparison only means something when
        /// both share a parent.
        /// </summary>
        public static Transform[] AlignPoints(Transform start, Transform end, string axis)
        {
            Transform[] points = new Transform[2];
            Vector3 dis = start.localPosition;
            Vector3 dis2 = end.localPosition;
            switch (axis)
            {
                case "x":
                    if (dis.x < dis2.x)
                    {
                        points[0] = start;
                        points[1] = end;
                    }
                    else
                    {
                        points[1] = start;
                        points[0] = end;
                    }
                    break;
                case "y":
                    if (dis.y < dis2.y)
                    {
                        points[0] = start;
                        points[1] = end;
                    }
                    else
                    {
                        points[1] = start;
                        points[0] = end;
                    }
                    break;
                default:
                    if (dis.z < dis2.z)
                    {
                        points[0] = start;
                        points[1] = end;
                    }
                    else
                    {
                        points[1] = start;
                        points[0] = end;
                    }
                    break;
            }
            return points;
        }
        /// <summary>
        /// Tests only x and y, so (2,5,0) gives "x", while (0,0,3) and the zero vector both give
        /// "", which callers treat as z.
        /// </summary>
        public static string getAxis(Vector3 point)
        {
            if (point.x != 0)
            {
                return "x";
            }
            else
            if (point.y != 0)
            {
                return "y";
            }
            else
                return "";
        }
        /// <summary>
        /// The result is start minus end in local coordinates, so it is only meaningful when both
        /// points share a parent.
        /// </summary>
        public static Vector3 getDifference(Transform start, Transform end)
        {
            Vector3 pos = start.transform.localPosition;
            Vector3 pos2 = end.transform.localPosition;

            Vector3 difference = pos - pos2;

            return difference;
        }
        /// <summary>
        /// True only for an unlinked pair whose difference lies on exactly one axis.
        /// </summary>
        public static bool IsLooking(Transform start, Transform end, Vector3 difference)
        {
            bool isLooking = false;
            if (!alreadyDrawn(start, end))
            {
                // (0,2,0) has two zeros, and 3 - 2 = 1 gives true; (1,1,0) has one zero and gives
                // false.
                isLooking = 3 - getZeros(difference) == 1;
            }
            return isLooking;
        }
        /// <summary>
        /// Counts components that are exactly zero, so a tiny float residue counts as non-zero.
        /// </summary>
        public static int getZeros(Vector3 point)
        {
            int zero = 0;
            if (point.x == 0)
            {
                zero++;
            }
            if (point.y == 0)
            {
                zero++;
            }
            if (point.z == 0)
            {
                zero++;
            }
            return zero;
        }
        /// <summary>
        /// Reports whether end already links back to start; an end without a CAD_Profile counts as
        /// already drawn, so IsLooking never links to it.
        /// </summary>
        static bool alreadyDrawn(Transform start, Transform end)
        {
            if (end.GetComponent<CAD_Profile>())
            {
                CAD_Profile scr_Profile = end.GetComponent<CAD_Profile>();
                bool alreadyLinked = false;
                foreach (MyPointsData mpd in scr_Profile.myPointsDatas)
                {
                    if (mpd.LookingPoint == start)
                    {
                        alreadyLinked = true;
                        break;
                    }
                }
                return alreadyLinked;
            }
            else
                return true;
        }
    }

    /// <summary>
    /// One link from a point to another point: the offset between them, the linked point, and the
    /// Series of filler points created along it.
    /// </summary>
    [System.Serializable]
    public class MyPointsData
    {
        public Vector3 difference;
        public Transform LookingPoint;
        public List<Series> Series;
        public MyPointsData(Transform LookingPoint, Vector3 difference)
        {
            this.LookingPoint = LookingPoint;
            this.difference = difference;
            Series = new List<Series>();
        }
    }
    /// <summary>
    /// Component placed on every generated point, holding its links and the target used for its
    /// line-of-sight test.
    /// </summary>
    public class CAD_Profile : MonoBehaviour
    {
        /// <summary>
        /// Stores the local position passed to setProfile.
        /// </summary>
        public Vector3 position;
        /// <summary>
        /// CheckPoint aims at this transform, so setProfile must run before CheckPoint.
        /// </summary>
        [HideInInspector] public Transform target;
        public List<MyPointsData> myPointsDatas = new List<MyPointsData>();
        /// <summary>
        /// Written by CanSee on a hit and by CheckPoint on every call.
        /// </summary>
        public Transform lookingAt;
        /// <summary>
        /// True for filler points made by DrawAllPoints, false for mesh vertices.
        /// </summary>
        public bool isExtra;

        public void setProfile(Vector3 position, bool isExtra)
        {
            this.position = position; this.isExtra = isExtra;
            // Requires a main camera with at least one child, since the target is that camera's
            // first child.
            this.target = Camera.main.transform.GetChild(0);
        }
        /// <summary>
        /// Appends to the given link directly, whether or not that link belongs to this component.
        /// </summary>
        public void AddSeries(Series series, MyPointsData pointsData)
        {
            pointsData.Series.Add(series);
        }
        public void CheckPoint()
        {
            // lookingAt is overwritten with the first hit, or null when the linecast hits nothing.
            lookingAt = CAD_Geometry.See(transform, target);
            if (!(lookingAt && lookingAt.name == "HENRY")) // Delete points whose line of sight does not reach the target
                Destroy(gameObject);
        }


    }
} // Profiles Class!!!!
