// SHELL: signatures only, to be replaced by the area's real stand-in code.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ReflectionProbeUsage
	{
		None
	}

	public enum ShadowCastingMode
	{
		None
	}
}
