// SHELL: signatures only, to be replaced by the area's real stand-in code.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class WWW
	{
		public WWW(string a0, WWWForm a1) { }
		public WWW(string a0) { }
		public string error { get; set; }
		public string text { get; set; }
		public Texture2D texture { get; set; }
	}

	public class WWWForm
	{
		public WWWForm() { }
		public void AddBinaryData(string a0, byte[] a1, string a2, string a3) { }
		public void AddField(string a0, int a1) { }
		public void AddField(string a0, string a1) { }
	}
}
