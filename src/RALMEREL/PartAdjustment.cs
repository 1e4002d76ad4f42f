/*
 * Sets the orientation and placement of cabinet parts after they are built. Each method forms a
 * key from the parent's axis (read through RalmeRel.ParentAxis) and the child's axis, both
 * lower-cased and joined with a dot, such as "x.-z". LastCurve places curved planks starting from
 * their anchor. SetHandle parents a handle and places it from the door's size and opening side.
 * SetEdgeAngle tilts a plank that is already positioned. Each method writes a Euler rotation and
 * overwrites localPosition.
 */
using System;
using UnityEngine;

namespace RALMEREL
{
    public class PartAdjustment
    {

        /// <summary>
        /// Starts from the doubled anchor with x and z negated, then the switch on the axis pair
        /// picks the rotation and adds offsets of width, height, depth or plank thickness. A pair
        /// with no case leaves the rotation at zero and the part at the mirrored anchor.
        /// </summary>
        public void LastCurve(GameObject part, GameObject parent, Children json_data)
        {
            RalmeRel gg = new RalmeRel();
            
            //公共参数
            string axis = json_data.axis;
            string modelAxis = gg.ParentAxis(parent).ToLower() + "." + axis.ToLower();
            string anchor = json_data.anchor;
            // Sizes and anchors are doubled, matching the factor of 2 applied in
            // RalmeRelModel.Load.
            float width = json_data.width * 2;
            float height = json_data.height * 2;
            float depth = json_data.depth * 2;
            float rotateX = 0;
            float rotateY = 0;
            float rotateZ = 0;
            float plankThick = gg.GetMin(json_data, 2);


            // The anchor is doubled and mirrored in x and z, the same mapping Load applies to
            // wardrobe positions.
            Vector3 localPos = gg.LocalPostion(anchor)*2;
            float localPosx = -localPos.x;
            float localPosy = localPos.y;
            float localPosz = -localPos.z;

            // Only the "-z.-y" case reads this; it keeps the part's current z instead of the
            // anchor's z.
            Vector3 nowPos = part.transform.localPosition;

            // Scale is reset to 1 so that the offsets below, which are already in doubled units,
            // are not scaled a second time.
            part.transform.localScale = new Vector3(1, 1, 1); //当前缩放

            switch (modelAxis)
            {
                case "x.-x":
                    rotateY = 90; 
                    localPosx -= plankThick; 
                    break;
                case "x.-y":
                    rotateX = 90; 
                    localPosy += plankThick; 
                    break;
                case "x.-z":
                    rotateX = 180; 
                    localPosy += height; 
                    // Moves z by one and a half plank thicknesses; a thickness of 18 moves it by
                    // 27.
                    localPosz += (3 * plankThick) / 2; 
                    break;

                case "-x.-x":
                    rotateY = 90; 
                    rotateZ = 180; 
                    localPosx -= width; 
                    localPosy += height; 
                    localPosz += depth; 
                    break;
                case "-x.-y":
                    rotateX = -90; 
                    rotateY = 180; 
                    localPosx -= width; 
                    // Here only half a plank thickness is removed from y, unlike the
                    // full-thickness offsets in the "x." cases.
                    localPosy -= plankThick / 2; 
                    break;
                case "-x.-z":
                    rotateZ = 180; 
                    localPosx -= width; 
                    localPosy += height; 
                    localPosz -= plankThick / 2; 
                    break;

                case "y.-x":
                    rotateY = 90; 
                    rotateZ = 90; 
                    localPosy += height; 
                    localPosx -= plankThick; 
                    break;
                case "y.y":
                    rotateX = 90; 
                    break;
                case "y.-y":
                    rotateX = 90; 
                    rotateY = 90; 
                    localPosx -= width; 
                    break;
                case "y.z":
                    rotateZ = 90; 
                    localPosy += height; 
                    break;
                case "y.-z":
                    rotateZ = 90; 
                    localPosy += height; 
                    break;

                case "z.-x":
                    rotateY = -90; 
                    rotateZ = 180; 
                    localPosy += height; 
                    localPosz += plankThick; 
                    break;
                case "z.y":
                    rotateX = 90; 
                    rotateZ = -90; 
                    localPosx -= width; 
                    break;
                case "z.-y":
                    rotateX = 90; 
                    rotateZ = -90; 
                    // Unlike "z.y", this pair also raises y by twice the plank thickness.
                    localPosy += plankThick * 2; 

                    localPosx -= width;
                    break;
                case "z.z":
                    rotateX = 180; 
                    rotateY = 180; 
                    localPosy += height; 
                    localPosx -= width; 
                    break;

                case "-z.-y":
                    rotateX = 90; 
                    rotateZ = 90; 
                    localPosy += plankThick; 
                    // This case replaces z instead of adding to it, using the part's current z
                    // plus the doubled depth.
                    localPosz = nowPos.z + depth;
                    break;

                default:
                    break;

            }

            // The rotation is set first and the position second; both are local to the part's
            // parent.
            part.transform.localRotation = Quaternion.Euler(new Vector3(rotateX, rotateY, rotateZ));
            part.transform.localPosition = new Vector3(localPosx, localPosy, localPosz);
        }

        /// <summary>
        /// Both Child.openway and the axis strings must be non-null, since each is lower-cased.
        /// Assigning the parent first makes the local values set at the end relative to that
        /// parent.
        /// </summary>
        public void SetHandle(Transform handle,Transform parent, Children Child)
        {
            handle.parent = parent;
            string modelAxis = new RalmeRel().ParentAxis(parent.gameObject).ToLower() + "." + Child.axis.ToLower();
            string openWay = Child.openway.ToLower();
            float width = Child.width * 2;
            float height = Child.height * 2;
            float depth = Child.depth * 2;
            // distance and scale are percentages passed to Percent, and pinScale is the handle's
            // uniform scale.
            float distance = 15;
            float scale = 100;
            float pinScale = 0.25f;
            float rotateX = 0;
            float rotateY = 0;
            float rotateZ = 0;
            // The offsets are percentages of the door size via Percent. For example, with width
            // 200 and distance 15 the offset is 30, so x = -170.
            float x = -width + Percent(distance, width);
            float y = height / 2;
            // By default z is the depth plus 100% of the depth; a doubled depth of 20 gives 40.
            float z = depth + Percent(scale, depth);

            // For the "x.x" pair the handle is always turned -90 degrees about Y, whatever the
            // opening side.
            if (modelAxis == "x.x") { rotateY = -90; }

            switch (openWay)
            {
                case "right":
                    if (modelAxis == "x.x")
                    {
                        // With width 200 and depth 20, x becomes -400 and z becomes 17.
                        x = -width - Percent(scale, width);
                        z = depth - Percent(distance, depth);
                    }
                    else
                    {
                        // Moves the handle to 15% of the width from the origin; width 200 gives x
                        // = -30.
                        x = -Percent(distance,width);
                    }
                    break;
                case "left":
                    if (modelAxis == "x.x")
                    {
                        x = -width - Percent(scale, width);
                        // For a left-opening door on "x.x", z is 15% of the depth, so depth 20
                        // gives 3.
                        z = Percent(distance, depth);
                    }
                    // A left-opening door on any other axis pair, or any other openway value,
                    // keeps the default x, y and z.
                    break;
                default:
                    break;
            }

            handle.localScale = new Vector3(pinScale, pinScale, pinScale);
            handle.transform.localRotation = Quaternion.Euler(new Vector3(rotateX, rotateY, rotateZ));
            handle.localPosition = new Vector3(x, y, z);
        }

        /// <summary>
        /// Works from the part's current local position, so it must run after the part has been
        /// placed. When rotateAngle is 0 nothing changes; otherwise the rotation is replaced, not
        /// added to.
        /// </summary>
        public void SetEdgeAngle(GameObject part, GameObject parent, Children jsonData)
        {
            //公共参数
            RalmeRel gg = new RalmeRel();
            string modelAxis = gg.ParentAxis(parent).ToLower() + "." + jsonData.axis.ToLower();

            if (jsonData.rotateAngle != 0)
            {
                float rotateAngle = jsonData.rotateAngle;//旋转角度
                string rotateEdge = jsonData.rotateEdge;//旋转方向
                float rotateX = 0;
                float rotateY = 0;
                float rotateZ = 0;
                float plankThick = gg.GetMin(jsonData, 2);
    
                Vector3 localPos = part.transform.localPosition;
                float localPosx = localPos.x; 
                float localPosy = localPos.y; 
                float localPosz = localPos.z;

                // rotateEdge is compared as given, with no lower-casing, unlike the axis key.
                switch (rotateEdge)
                {
                    case "right":

                        switch (modelAxis)
                        {
                            // On the "-x" pairs a right edge tilts about X and lowers the part by
                            // one plank thickness.
                            case "-x.y":
                                rotateX = rotateAngle;
                                localPosy -= plankThick;
                                break;
                            case "-x.-y":
                                rotateX = rotateAngle;
                                localPosy -= plankThick;
                                break;

                            case "z.y":
                                rotateZ = rotateAngle;
                                localPosy += plankThick / 2;//前右
                                break;
                            case "z.-y":
                                rotateZ = rotateAngle;
                                localPosy += plankThick / 2;//前左
                                // An axis pair not listed under "right" leaves all angles at zero,
                                // which resets the part's rotation while its position stays the
                                // same.
                                break;
                        }

                        break;
                    case "left":
                        if(modelAxis == "-x.y" || modelAxis == "-x.-y")
                        {
                            rotateX = -rotateAngle;
                            // With width 300, y drops by 600. The z offset uses half the raw depth
                            // plus one and a half thicknesses: depth 40 and thickness 18 add 47.
                            localPosy -= jsonData.width * 2; //宽
                            localPosz += jsonData.depth / 2 + (3 * plankThick) / 2;
                        }
                        break;
                    // "auto" tilts about Z only on the "-x" pairs; for any other pair the rotation
                    // is reset to zero.
                    case "auto":
                        if(modelAxis == "-x.y" || modelAxis == "-x.-y")
                        {
                            rotateZ = rotateAngle;
                        }                       
                        break;
                    default:
                        // Any other non-null edge value tilts about Z, whatever the axis pair.
                        rotateZ = rotateAngle;
                        break;
                }

                part.transform.localRotation = Quaternion.Euler(new Vector3(rotateX, rotateY, rotateZ));
                part.transform.localPosition = new Vector3(localPosx, localPosy, localPosz);
            }
        }

        private float Percent(float a,float b)
        {
            // This returns a percent of b. For example, Percent(15, 200) = 30.
            return (a * b)/100;
        }

    }
}
