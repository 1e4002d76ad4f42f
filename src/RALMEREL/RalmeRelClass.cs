/*
 * A component on the main camera that exposes the loaded design at runtime: the root object, the
 * parsed JSON, the collected mesh renderers and the door transforms, plus a public entry point for
 * starting coroutines.
 */
using UnityEngine;
using System.Collections;
using RALMEREL;
using System.Collections.Generic;

namespace RALMEREL
{

    [AddComponentMenu("柜柜/柜柜对象")]
    public class RalmeRelClass : MonoBehaviour
    {
        [Header("只读变量。这些变量可以在运行时使用")]
        public GameObject GG_Model;
        public GG_JSON json数据;
        public MeshRenderer[] Meshes;
        public List<Transform> 柜柜门;

        public void _StartCoroutine(IEnumerator iEnumerator)
        {
            StartCoroutine(iEnumerator);
        }
        
    }
}
