/*
 * Turns a design's JSON text into a Unity object hierarchy. Serializable classes mirror the JSON
 * (design, cabinets, parts, holes and curves), and the MonoBehaviour *_Data classes hold copies of
 * those fields so they can be attached to objects. Load parses the text and builds one Wardrobe
 * per model under a root named 柜柜. Plank walks the part tree, classifying each part with
 * GetPartType and building it with RalmeRel and PartAdjustment. Load then fills the RalmeRelClass
 * component on the main camera with the root, the parsed data, the mesh renderers and the door
 * transforms, and calls CAD_Class.Draw last.
 */
using ZALBEREX;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace RALMEREL
{
    [Serializable]
    public class GG_JSON
    {
        public String room;
        public GG_Model[] models;
    }

    [Serializable]
    public class GG_Model
    {
        public String anchor;
        public String axis;
        public float width;
        public float height;
        public float depth;
        public Children[] children;
    }

    [Serializable]
    public class Children{
        public String partName;
        public String anchor;
        public String axis;
        /// <summary>
        /// Defaults to an empty string, so a missing key leaves "" rather than null.
        /// </summary>
        public String curveString = "";
        public String openway;
        public String texDir;
        public String texImg;
        public String textureId;
        public String colorId;
        /// <summary>
        /// Kept as text here; the placement code takes its thickness from RalmeRel.GetMin instead.
        /// </summary>
        public String plankThick;
        public String matCode;
        public String rotateEdge;
        public float width;
        public float height;
        public float depth;
        public float wrackRotate;
        public float rotateAngle;
        public Children[] children;
        public Holes[] holes;
        public Holes[] sholes;
        public LastCurve lastCurve;
        public string handleType;
        public string style;
        

    }

    [Serializable]
    public class Holes 
    {
        public String type;
        public string holeType;
        public float deep;
        public float diameter;
        public int side;
        public Center center;
        public Center ocenter;
        public Holes sideData;
    }


    [Serializable]
    public class Holes_Data : MonoBehaviour
    {
        public String type;
        public string holeType;
        public float deep;
        public float diameter;
        public int side;
        public Center center;
        public Center ocenter;
        public Holes sideData;

        /// <summary>
        /// Copies each field. center, ocenter and sideData are class instances, so the copy shares
        /// them with the source.
        /// </summary>
        public void setData(Holes holes)
        {
            this.type = holes.type;
            this.holeType = holes.holeType;
            this.deep = holes.deep;
            this.diameter = holes.diameter;
            this.center = holes.center;
            this.ocenter = holes.ocenter;
            this.sideData = holes.sideData;
            this.side = holes.side;
        }
    }

    [Serializable]
    public class Center
    {
        public float x; 
        public float y;
    }

    [Serializable]
    public class TextureStyle
    {
        public TextureMethod textureMethod;

        public enum TextureMethod { None, ID, Public, Door, Image };

        public TextureStyle() 
        {
            // A new style starts as None until something sets its method.
            textureMethod = TextureMethod.None;
        }
    }

    [Serializable]
    public class Children_Data : MonoBehaviour
    {

        public String partName;
        public String anchor;
        public String axis;
        public String curveString = "";
        public String openway;
        public String texDir;
        public String texImg;
        public String textureId;
        public String colorId;
        public string plankThick;
        public string matCode;
        public string rotateEdge;
        public float width;
        public float height;
        public float depth;
        public float wrackRotate;
        public float rotateAngle;

        public Children[] children;
        public LastCurve lastCurve;

        public string handleType;
        public string style;
        
        /// <summary>
        /// Each component gets its own style, starting at None; setData leaves it alone.
        /// </summary>
        public TextureStyle TextureStyle = new TextureStyle();


        public Holes[] holes;
        public Holes[] sholes;

        /// <summary>
        /// setData does not copy curveString, which keeps its current value. The arrays and
        /// lastCurve are shared by reference with the source object.
        /// </summary>
        public void setData(Children Child)
        {
            this.partName = Child.partName;
            this.anchor = Child.anchor;
            this.axis = Child.axis;
            this.width = Child.width;
            this.height = Child.height;
            this.depth = Child.depth;
            this.openway = Child.openway;
            this.texDir = Child.texDir;
            this.texImg = Child.texImg;
            this.textureId = Child.textureId;
            this.colorId = Child.colorId;
            this.plankThick = Child.plankThick;
            this.matCode = Child.matCode;
            this.rotateAngle = Child.rotateAngle;
            this.rotateEdge = Child.rotateEdge;
            this.wrackRotate = Child.wrackRotate;
            this.lastCurve = Child.lastCurve;
            this.handleType = Child.handleType;
            this.style = Child.style;

            this.children = Child.children;
            this.holes = Child.holes;
            this.sholes = Child.sholes;
        }
    }

    [Serializable]
    public class GG_Model_Data : MonoBehaviour
    {
        public String anchor;
        public String axis;
        public float width;
        public float height;
        public float depth;
        public Children[] children;

        /// <summary>
        /// The children array is shared, not cloned.
        /// </summary>
        public void setData(GG_Model model)
        {
            this.anchor = model.anchor;
            this.axis = model.axis;
            this.width = model.width;
            this.height = model.height;
            this.depth = model.depth;
            this.children = model.children;
        }
    }

    [Serializable]
    public class LastCurve
    {
        /// <summary>
        /// Both lists start empty, so a missing key gives an empty list. A "none" value becomes
        /// null through ProcessJSON, which is why GetPartType checks vertex for null.
        /// </summary>
        public List<CurveData> vertex = new List<CurveData>();
        public List<List<CurveData>> extras = new List<List<CurveData>>();
    }

    [Serializable]
    public class CurveData
    {
        public float x;
        public float y;
        public float b;
    }



    public class RalmeRelModel
    {
        /// <summary>
        /// Set by Load, which also writes cabTime on it after the hierarchy is built.
        /// </summary>
        public CommandLine cmdLine;

        /// <summary>
        /// Deserializes a design; the JSON is first passed through ProcessJSON, so the quoted token
        /// none reads as null.
        /// </summary>
        public GG_JSON LoadJSON(String json_data)
        {
            return JsonConvert.DeserializeObject<GG_JSON>(ProcessJSON(json_data));
        }

        /// <summary>
        /// json_data is the design's JSON text, handed straight to LoadJSON.
        /// </summary>
        public void Load(string json_data, CommandLine commandLine)
        {
            cmdLine = commandLine;

            // Both CAD_Class and RalmeRelClass are read from Camera.main, so a main camera carrying
            // both components must exist before Load runs.
            CAD_Class CAD = Camera.main.GetComponent<CAD_Class>();

            GG_JSON Datas = LoadJSON(json_data);
            RalmeRelClass ggc = Camera.main.GetComponent<RalmeRelClass>();
            RalmeRel gg = new RalmeRel();
			// The parsed design is stored on the RalmeRelClass component so other components can
			// reach it at runtime.
			ggc.json数据 = Datas;
            // All cabinets are parented under this one root, which is then handed to
            // RalmeRelClass.GG_Model.
            GameObject GG_Model = new GameObject("柜柜");

            // Datas.models must be non-null, and each model needs a non-null children array and an
            // anchor with at least three comma-separated numbers.
            foreach (GG_Model model in Datas.models)
            {
                //生成柜体
                GameObject wardrobe = Wardrobe(model);
                // The anchor is doubled, with x and z negated: a converted anchor of (1, 2, 3)
                // becomes (-2, 4, -6). This overwrites the local position set inside Wardrobe.
                // Because the new root sits at the origin, attaching the wardrobe to it afterwards
                // keeps this position.
                Vector3 postion = gg.LocalPostion(model.anchor);
                postion.x = -postion.x * 2;
                postion.y = postion.y * 2;
                postion.z = -postion.z * 2;

                wardrobe.transform.position = postion;
                wardrobe.transform.parent = GG_Model.transform;
            }

            ggc.GG_Model = GG_Model;
            // GetMeshes also appends each SingleDoor transform to RalmeRelClass.柜柜门. That list is
            // added to but never cleared here, so calling Load again adds more entries.
            ggc.Meshes = GetMeshes(GG_Model.transform);
            commandLine.cabTime = commandLine.TimeCalculate();
            // Draw runs only after the root, the meshes and the doors have been stored.
            CAD.Draw();
        }

        /// <summary>
        /// Flattens nodes named Drawer or WLineBottom: their children are lifted to the grandparent
        /// and the node is left empty. Plank calls this after building a node's children.
        /// </summary>
        private void AddExtra(Transform parent)
        {
            if (parent.name == "Drawer" || parent.name == "WLineBottom")
            {
                // Each move shrinks the child list, so the first child is moved until none is left.
                while (parent.childCount > 0)
                {
                    // Changing Transform.parent keeps the child's world position.
                    parent.GetChild(0).parent = parent.parent;
                }
            }
        }

        private GameObject Wardrobe(GG_Model model)
        {
            // For example, "1.5,0,2" gives (1.5, 0, 2). Any parts after the third are ignored, and
            // fewer than three makes the indexing throw.
            string[] anchor = model.anchor.Split(',');
            string postionX = anchor[0];
            string postiony = anchor[1];
            string postionz = anchor[2];
            // Parsed with the invariant culture, so a dot is the decimal separator on every machine.
            float x = float.Parse(postionX, CultureInfo.InvariantCulture);
            float y = float.Parse(postiony, CultureInfo.InvariantCulture);
            float z = float.Parse(postionz, CultureInfo.InvariantCulture);

            Vector3 anchorValue = new Vector3(x, y, z);
            GameObject Wardrobe = new GameObject("Wardrobe");
            Wardrobe.AddComponent<GG_Model_Data>().setData(model);

            Wardrobe.transform.localPosition = anchorValue;

            // Each part is built under the wardrobe through Plank, which recurses into nested
            // children.
            foreach (Children Child in model.children)
            {
                Plank(Child, Wardrobe);
            }
            return Wardrobe;
        }

        public Quaternion CameraAngle()
        {
            // Turns a camera half a turn about Y.
            return Quaternion.Euler(0, 180, 0);
        }

        public Vector3 Centroid(Transform root,float camera_distance = 10)
        {
            Vector3 vector3 = AbsoluteCentroid(root);
            // The camera point is the centroid pushed along z by camera_distance, which defaults
            // to 10.
            vector3 = new Vector3(vector3.x, vector3.y, vector3.z + camera_distance);
            return vector3;
        }

        /// <summary>
        /// Adds each direct child's world position plus the recursive result for any child that has
        /// children, then divides by the child count plus one. For example, two leaf children at x
        /// 2 and 4 give 6 / 3 = 2. A node with no children returns zero.
        /// </summary>
        public Vector3 AbsoluteCentroid(Transform root)
        {
            Vector3 vector3 = Vector3.zero;
            if (root.childCount > 0)
            {
                foreach (Transform transform in root)
                {
                    vector3 += transform.transform.position;
                    if (transform.childCount > 0) { vector3 += AbsoluteCentroid(transform); }
                }
                vector3 /= root.childCount + 1;
            }
            return vector3;
        }

        /// <summary>
        /// Starts at the root's children, so those objects themselves are not checked for a
        /// renderer; only their descendants are.
        /// </summary>
        private MeshRenderer[] GetMeshes(Transform root)
        {
            List<MeshRenderer> mesh = new List<MeshRenderer>();
            foreach (Transform child in root.transform)
            {
                setMeshes(child, mesh);
            }
            return mesh.ToArray();
        }

        private void setMeshes(Transform node, List<MeshRenderer> meshes)
        {
            RalmeRelClass gg = Camera.main.GetComponent<RalmeRelClass>();
            foreach (Transform child in node.transform)
            {
                // A node named Front Face or Side Face is skipped together with everything beneath
                // it.
                if (child.name != "Front Face" && child.name != "Side Face")
                {
                    // A SingleDoor is recorded whether or not it has a renderer, and the walk
                    // still continues into its children.
                    if (child.gameObject.name == "SingleDoor")
                    {
                        gg.柜柜门.Add(child);
                    }
                    if (haveMeshRenderer(child))
                    {
                        meshes.Add(child.GetComponent<MeshRenderer>());
                    }
                    setMeshes(child.transform, meshes);
                }
            }
        }

        private bool haveMeshRenderer(Transform node)
        {
            // Part Hole objects are left out of the renderer list, but setMeshes still visits
            // their children.
            if (node.gameObject.name == "Part Hole")
            {
                return false;
            }
            else if (node.GetComponent<MeshRenderer>())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds one part under Parent, then builds its children under the new node. Ignore (and
        /// any other type not listed) produces no node, so that part's children are not built.
        /// </summary>
        void Plank(Children Child, GameObject Parent)
        {
            GameObject node = null;

            RalmeRel gg = new RalmeRel();
            PartAdjustment adjust = new PartAdjustment();

            DefineType Type = GetPartType(Child, Parent);
            switch (Type.partType)
            {
                case PartType.Parent:
                    node = gg.AddEmptyGameObject(Child.partName);
                    gg.SetParent(Child, node, Parent);
                    break;

                case PartType.Plank:
                    node = gg.BoxGeometry(Child, Parent);
                    // SetEdgeAngle adjusts the position BoxGeometry set, so it must run after it.
                    if (Child.rotateEdge != null)
                    {
                        adjust.SetEdgeAngle(node, Parent, Child);
                    }
                    break;

                case PartType.CurvePlank:
                    node = gg.CurveGeometry(Child, Parent);
                    // LastCurve replaces the position and rotation CurveGeometry gave the part.
                    adjust.LastCurve(node, Parent, Child);
                    break;

                case PartType.Door:
                    node = gg.BoxGeometry(Child, Parent );
                    break;
            }

            // Children are built before AddExtra runs, so the Drawer and WLineBottom nodes have
            // something to lift.
            if (node != null && Child.children != null)
            {
                foreach (Children child in Child.children)
                {
                    Plank(child, node);
                }
                AddExtra(node.transform);
            }
        }

        DefineType GetPartType(Children Child, GameObject parent)
        {
            // Writes the default name back into the data, so later code sees "NoName".
            if (Child.partName == null) { Child.partName = "NoName"; }

            //忽略没有参数的节点
            if (Child.anchor == null || Child.axis == null)
            {
                // Ignore stops the part from being built, which also skips its children.
                return new DefineType() { partType = PartType.Ignore };
            }

            string partName = Child.partName;
            string parentName = parent.name;
            DefineType type = new DefineType();

            //曲线红酒杯架
            bool isCurvePlank = Child.lastCurve != null && Child.lastCurve.vertex != null && Child.lastCurve.vertex.Count > 0 && partName != "Door";

            //柜门//编号树处理
            if (partName == "SingleDoor")
            {
                bool isUpperSingleDoor = false;//是否上门
                // A door keeps its children only if some child name contains 平 or 门. Otherwise its
                // children are cleared, so only the door box is built. A missing children array
                // counts as empty, and a child without a name as one without 平 or 门.
                foreach (Children ch in Child.children ?? new Children[0])
                {
                    string cName = ch.partName ?? "";
                    isUpperSingleDoor = (cName.Contains("平") || cName.Contains("门"));
                    if (isUpperSingleDoor)
                    {
                        break;
                    }
                }
                if (!isUpperSingleDoor)
                {
                    Child.children = new Children[0];
                }

                // No return follows, so the checks below still apply. A door with curve data
                // becomes a curve part, and a door that kept its children becomes Parent.
                type.partType = PartType.Door;
            }
            else if (partName == "Handle")
            {
                // A Handle is always a plank, even with curve data. Plank still builds any
                // children under it.
                type.partType = PartType.Plank;
                return type;
            }
            //曲线板件
            if (isCurvePlank)
            {
                //红酒架特殊处理    
                if (parentName == "WineRack")
                {
                    type.partType = PartType.Plank;
                }
                else
                {
                    type.partType = PartType.CurvePlank;
                }
                return type;
            }

            //父节点
            if (Child.children != null && Child.children.Length != 0)
            {
                // Any part with a non-empty children array is built as an empty parent object, and
                // this replaces a Door classification as well.
                type.partType = PartType.Parent;
            }
            //叶子节点
            else
            {
                // A leaf keeps what was set above: Door for a SingleDoor, otherwise the default
                // Plank.
                return type;
            }
            return type;
        }

        public class DefineType
        {
            public PartType partType;
            public DoorType doorType;
            public GameObject dependPart;

            public DefineType()
            {
                // A new instance defaults to Plank and DoorType.None.
                partType = PartType.Plank;
                doorType = DoorType.None;
            }
        }

        public enum DoorType
        {
            板式门, 玻璃门, 吸塑门, None

        }

        //磨具类型
        public enum PartType
        {
            Parent, Plank, CurvePlank, Door, Flume, Ignore

        }

        private string ProcessJSON(String jsonData)
        {
            // Every quoted token none becomes null, so "x":"none" reads as a missing value.
            return jsonData.Replace("\"none\"","null");
        }
    }
}
