using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class GameviewSelector : MonoBehaviour
{
	public GameviewSelector()
	{
	}

	public virtual void Main()
	{
	}

}
