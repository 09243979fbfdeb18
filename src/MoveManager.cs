/*
 * Asset holding named move control styles, each with move controls and somersault time intervals;
 * it is loaded from a fixed asset path, and its styles are looked up by name or listed by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveManager : ScriptableObject
{
	// Create Member for Script Use.
	[System.Serializable]
	public class MoveControlStyles
	{	
		public string moveStyleName;
		public float[] somerSaultTimeIntervals;
		public MoveWayPointSystemControl.MoveControls[] moveControls;
		
		public MoveControlStyles(string _moveStyleName, float _angleSensivity, MoveWayPointSystemControl.MoveControls[] _moveControls, float[] _somerSaultTimeIntervals)
		{
			moveStyleName = _moveStyleName;
			moveControls = _moveControls;
			somerSaultTimeIntervals = _somerSaultTimeIntervals;
		}
	}
	
	public const string moveManagerAssetPath = "Assets/-MoveManager.asset";
	
	public List<MoveControlStyles> moveControlStyleses = new List<MoveControlStyles>();
	
	public static MoveManager GetMoveManager(){
		
		return Resources.LoadAssetAtPath(moveManagerAssetPath, typeof(MoveManager)) as MoveManager;
	}

	public int GetMoveStyleIdByName(string moveStyleName)
	{
		for (int i = 0; i < moveControlStyleses.Count; i++) 
		{
			// The first match wins, so duplicate names resolve to the lower index; -1 means not
			// found.
			if(moveControlStyleses[i].moveStyleName == moveStyleName)
				return i;
		}
		
		return -1;
	}
	
	public string[] GetMoveStyles()
	{
		string []moveStylesNames = new string[moveControlStyleses.Count];
		
		for (int i = 0; i < moveControlStyleses.Count; i++) 
		{
			// Names keep list order, so for unique names position i matches the id
			// GetMoveStyleIdByName returns.
			moveStylesNames[i] = moveControlStyleses[i].moveStyleName;
		}
		
		return moveStylesNames;
	}
}
