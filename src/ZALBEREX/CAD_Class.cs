/*
 * Turns each child of ggc.GG_Model into one page of 2D line segments, writes all pages to a JSON
 * file and then quits the application. Draw starts the AlignCabinets coroutine, which handles one
 * child per frame. For each child it makes a temporary vertex object for every distinct mesh
 * vertex, links vertex pairs that CAD_Geometry.IsLooking accepts, gathers 3D lines from the
 * resulting Series and projects them to 2D. It then destroys the temporary objects and the child
 * itself. Awake must run before Draw, because it fetches the sibling components that AlignCabinets
 * uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZALBEREX;
using Newtonsoft.Json;
using System.IO;
using RALMEREL;

namespace ZALBEREX
{
public class CAD_Class : MonoBehaviour {

	[Header("Run-time only")]
	public bool draw=false;
	public bool check =false;
	public bool removeExtra = false;
	[HideInInspector]
	public Transform CADTarget;
	private RalmeRelClass ggc;
	public JsonData _jsonData;
	CommandLine CommandLine;
	/// <summary>
	/// Camera.main must exist and have a child. RalmeRelClass and CommandLine must sit on this same
	/// GameObject.
	/// </summary>
	void Awake(){
		CADTarget = Camera.main.transform.GetChild(0);
		ggc = GetComponent<RalmeRelClass>();
		CommandLine = GetComponent<CommandLine>();
	}
	public void Draw(){
		StartCoroutine(AlignCabinets());
	}
	/// <summary>
	/// JsonUtility writes only serializable public fields. The wait lets the current frame finish
	/// before Application.Quit is called.
	/// </summary>
	public  IEnumerator SaveIntoJson(JsonData jsData){
		string path = CAD_Geometry.FilePath;
		print(path);
		string jsonData = JsonUtility.ToJson(jsData);
		File.WriteAllText(path, jsonData);
		yield return new WaitForEndOfFrame();
		Application.Quit();
	}
	public IEnumerator AlignCabinets(){
		// Removes the model from view while its children are processed.
		ggc.GG_Model.SetActive(false);
		JsonData jsData = new JsonData();
		// Children are copied into a list first because each one is later detached from the model,
		// which would shift the indices of GetChild.
		List<Transform> allWbs = new List<Transform>();
		for (int k= 0; k < ggc.GG_Model.transform.childCount; k++) {
			allWbs.Add(ggc.GG_Model.transform.GetChild(k));
		}
		for (int i = 0; i < allWbs.Count; i++) {
			Pages page = new Pages(i);
			Transform wb = allWbs [i];
			List<List<Transform>> allVtxs = new List<List<Transform>> ();
			MeshRenderer[] allPlanks = wb.GetComponentsInChildren<MeshRenderer> (true);
			// Cabinet_Time is taken before any plank work; TimeElapsed is overwritten after each
			// plank, so it ends as the reading after the last plank.
			page.Data.Cabinet_Time = CommandLine.TimeCalculate();

			wb.parent = null;
		
			wb.position = CAD_Geometry.Centroid (wb);
			foreach (MeshRenderer go in allPlanks) {
				List<Lines3D> lines3Ds = new List<Lines3D>();
				List<Transform> vtxList = GetVertices (go.transform);
				if (vtxList.Count == 0) {
					Debug.LogError (go.transform.name);
				}
				allVtxs.Add (vtxList);
				// Every ordered pair with j != k is tested, so n vertices give n(n-1) checks; 8
				// cube corners give 56.
				for(int j=0; j<vtxList.Count; j++){
					Transform start = vtxList [j];
					CAD_Profile pSt = start.GetComponent<CAD_Profile> ();
					for (int k = 0; k < vtxList.Count; k++) {
						if (j != k) {
							Transform end = vtxList [k];
							Vector3 myDifference = CAD_Geometry.getDifference (start, end);
							if (CAD_Geometry.IsLooking (start, end, myDifference)) {
								MyPointsData pSE = new MyPointsData (end , myDifference);
								pSt.myPointsDatas.Add (pSE);
							}
						}
					}
				}
				List<Transform> preAllVtxs = CAD_Geometry.DrawAllPoints(vtxList);
				foreach (Transform preVtx in preAllVtxs) {
					preVtx.GetComponent<CAD_Profile>().CheckPoint();
				}
				// allVtxs also holds the vertex lists of earlier planks of this cabinet, not only
				// the current one.
				foreach(List<Transform> allVtx in allVtxs){
					foreach (Transform vtx in allVtx) {
						CAD_Profile pr = vtx.GetComponent<CAD_Profile>();
						foreach(MyPointsData myDat in pr.myPointsDatas){
							foreach (Series mySrs in myDat.Series) {
								lines3Ds.AddRange(CAD_Geometry.SplitList(mySrs.Data , this));
							}
						}
					}
				}
				// Lists from earlier planks hold objects that were already destroyed; Unity's
				// boolean check on a destroyed object is false, so those are skipped.
				foreach(List<Transform> allVtx in allVtxs){
					for (int j = 0; j < allVtx.Count; j++) {
						Transform vtx = allVtx [j];
						CAD_Profile pr = vtx.GetComponent<CAD_Profile>();
						foreach(MyPointsData myDat in pr.myPointsDatas){
							foreach (Series mySrs in myDat.Series) {
								List < GameObject > DtList = mySrs.Data;
								for (int i1 = 0; i1 < DtList.Count; i1++) {
									GameObject DT = DtList [i1];
									if (DT) {
										Destroy (DT);
									}
								}
							}
						}
						if (vtx) {
							Destroy (vtx.gameObject);
						}
					}
				}
				// Each 3D endpoint is reduced to 2D by V3ToV25 and stored as a two-element float
				// array that JsonUtility can serialize.
				foreach (Lines3D line in lines3Ds) {
					Vector2 v1= CAD_Geometry.V3ToV25(line.start);
					Vector2 v2= CAD_Geometry.V3ToV25(line.end);
					Points pn = new Points();
					pn.start = new float[]{v1.x,v1.y};
					pn.end = new float[]{v2.x,v2.y};
					page.Data.Points.Add (pn);
				}
				// Points collects lines across all planks of the page, so this is a running total.
				page.Data.TotalPoints = page.Data.Points.Count;
				for (int j = 0; j < preAllVtxs.Count; j++) {
					if (preAllVtxs[j]) {
						Destroy (preAllVtxs[j].gameObject);
					}
				}
				for (int k = 0; k < vtxList.Count; k++) {
					if (vtxList[k]) {
						Destroy (vtxList[k].gameObject);
					}
				}
				page.Data.TimeElapsed = CommandLine.TimeCalculate();
			}
			// Yielding here gives one cabinet per frame, and objects destroyed earlier are removed
			// before the next cabinet starts.
			yield return new WaitForEndOfFrame();
			jsData.Pages.Add(page);
			Destroy (wb.gameObject);

		}
		StartCoroutine (SaveIntoJson(jsData));
	}
	/// <summary>
	/// Removes duplicates by exact Vector3 equality through List.Contains, so a 24-vertex cube mesh
	/// gives 8 vertex objects. Each object is parented to the plank at the local position of its
	/// vertex. An empty result is only logged by the caller.
	/// </summary>
	List<Transform> GetVertices(Transform plank){
		Mesh plankMesh = plank.GetComponent<MeshFilter> ().sharedMesh;
		List < Vector3 > vertxList = new List<Vector3> ();
		List < Transform > vertices = new List<Transform> ();
		foreach (Vector3 v in plankMesh.vertices) {
			if (!vertxList.Contains (v)) {
				GameObject MyJoint = new GameObject ("vertex");
				MyJoint.transform.parent = plank;
				MyJoint.transform.localPosition = v;
				vertxList.Add (v);
				vertices.Add (MyJoint.transform);
				MyJoint.AddComponent<CAD_Profile>().setProfile(v , false);
			}
		}
		return vertices;
	}
	/// <summary>
	/// This component is passed into CAD_Geometry.SplitList; this method lets code holding that
	/// reference start coroutines on it.
	/// </summary>
	public void _StartCoroutine(IEnumerator iEnumerator){
		StartCoroutine (iEnumerator);
	}
}
}
