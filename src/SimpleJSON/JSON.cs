using System.Collections.Generic;  // Dictionary<> 레퍼런스를 사용하기 위해
using UnityEngine;                 // Vector3, JsonUtility 레퍼런스를 사용하기 위해

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>
        /// Forwards to JSONNode.Parse and only offers a shorter entry point.
        /// </summary>
        public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
    }
}
