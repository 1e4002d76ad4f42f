/*
 * Defines the serializable classes used by the CAD export. JsonData holds Pages, each Page holds
 * Data, and Data holds Points; this is the tree that SaveIntoJson writes. Series groups
 * GameObjects that AlignCabinets reads and destroys. The Lines and Data component classes hold
 * scene references and positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZALBEREX
{
	[System.Serializable]
	public class JsonData{
		/// <summary>
		/// Lists are created in constructors or initializers, so AlignCabinets can Add to them
		/// without null checks.
		/// </summary>
		public List<Pages> Pages;
		public JsonData(){
			Pages = new List<Pages>();
		}
	}
	[System.Serializable]
	public class Pages{
		public int page;
		public Data Data;

		public Pages(int page){
			this.page = page;
			Data = new Data();
		}
	}
	[System.Serializable]
	public class Data{
		public int TotalPoints;
		public float TimeElapsed;
		public float Cabinet_Time;
		public List<Points> Points = new List<Points>(); 
	}
	[System.Serializable]
	public class Points{
		/// <summary>
		/// Each array holds two entries, x then y, taken from the projected Vector2.
		/// </summary>
		public float[] start;
		public float[] end;
	}

	[System.Serializable]
	public class Series{
		public List<GameObject> Data = new List<GameObject>();
	}

	[System.Serializable]
	public class TestList{
		public List<GameObject> list = new List<GameObject>();
	}


	[System.Serializable]
	public class Lines2D{
		public Vector2 start;
		public Vector2 end;
	}

	[System.Serializable]
	public class Lines2DData : MonoBehaviour{
		
		
		public Transform joint;
		public Transform hittedAt;
		public Vector3 _3D_Position;
		public void setData(Transform joint , Transform hittedAt , Vector3 _3D_Position){
			this.joint = joint;
			this.hittedAt = hittedAt;
			this._3D_Position = _3D_Position;
		}
	}
	[System.Serializable]
	public class Lines3D{
		public Vector3 start;
		public Vector3 end;
	}

	[System.Serializable]
	public class Lines3DData : MonoBehaviour{

		public Transform joint;
		public Transform _2D_Start;
		public Transform _2D_End;

		public void setData(Transform joint){
			this.joint = joint;
		}
	}
}
